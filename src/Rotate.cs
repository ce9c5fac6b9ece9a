using DeadlyRun.Core.Resources;
using UnityEngine;

public class Rotate : MonoBehaviour
{
	private Vector3 angle;
	
	private void Start ()
	{
		angle = transform.eulerAngles;
	}

	// Update is called once per frame
	void Update ()
	{
		// Turns about Y at 100 degrees per second, independent of frame rate.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
