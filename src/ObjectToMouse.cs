/*
 * Each frame, moves the object to the mouse position in world space at a fixed z of 25.
 */
using UnityEngine;

public class ObjectToMouse : MonoBehaviour
{
	private void Update()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = 25;
		transform.position = mousePos;
	}
}
