/*
 * Message window shown over a Facebook window; Ok restores that parent and closes this one.
 */
using DeadlyRun.UI.Windows.Store;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
	public class FacebookMessageWindow : Window
	{
		private FacebookWindow parentWindow;

		public void Init(FacebookWindow parentWindow, bool toCenter = false)
		{
			// Centering sets the anchored position to zero.
			if (toCenter)
			{
                ((RectTransform)transform).anchoredPosition = Vector2.zero;
			}
			this.parentWindow = parentWindow;
		}

		[UsedImplicitly]
		public virtual void Ok()
		{
			this.parentWindow.Restore();
			base.Close();
		}
	}
}
