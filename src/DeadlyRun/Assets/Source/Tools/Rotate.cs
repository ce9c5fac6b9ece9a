/*
 * Spins the object about its Z axis by Speed degrees each frame.
 */
using UnityEngine;

namespace DeadlyRun.Assets.Source.Tools
{
	public class Rotate : MonoBehaviour
	{
		public float Speed=0.01f;
		void Update ()
		{
			transform.Rotate(Vector3.forward*Speed);
		}
	}
}
