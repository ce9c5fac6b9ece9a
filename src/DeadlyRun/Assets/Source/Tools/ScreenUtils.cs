/*
 * Buckets the main camera's width-to-height aspect by descending thresholds. For example, 1.78
 * gives 16x9, 1.6 gives 16x10, and 1.33 gives 4x3. TallScreen means 3x2 or wider.
 */
using UnityEngine;

namespace DeadlyRun.Assets.Source.Tools
{
    public class ScreenUtils
    {
		public static AspectRatio AspectRatio
		{
			get
			{
				if (Camera.main.aspect >= 1.7f)
				{
					return AspectRatio._16x9;
				}
				else if (Camera.main.aspect >= 1.6f)
				{
					return AspectRatio._16x10;
				}
				else if (Camera.main.aspect >= 1.5f)
				{
					return AspectRatio._3x2;
				}
				else
				{
					return AspectRatio._4x3;
				}
			}
		}
		
		public static bool TallScreen
		{
			get
			{
				return Camera.main.aspect >= 1.5f;
			}
		}
    }    
}
