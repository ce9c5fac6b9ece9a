/*
 * Moves a sprite by part of a target's motion to give a parallax effect, and tiles it with one
 * clone. On Start the original makes a copy one sprite width to its right. The copy that is first
 * checks each frame whether its right edge has come onto the screen. When it has, the other copy
 * is moved one width to its right and the two swap roles. The component disables itself when no
 * target is set.
 */
using UnityEngine;

public class SimpleParallax : MonoBehaviour
{
	// Prev. instance
	SimpleParallax firstItem;
	// Next instance
	SimpleParallax secondItem;

	public Transform target;
	public float xSpeed;
	public float ySpeed;

	private Vector3 previousPosition;

	void Start ()
	{
		if (target == null)
		{
			enabled = false;
		}
		else
		{
			previousPosition = target.position;

			// The clone gets firstItem right after Instantiate, before its own Start runs, so only
			// the original makes a copy.
			if (firstItem == null)
			{
				firstItem = this;

				var newItem = Instantiate(gameObject, transform.position, Quaternion.identity);
				secondItem = newItem.GetComponent<SimpleParallax>();
				secondItem.firstItem = this;

				// Position the new instance to the right of the initial position
				secondItem.transform.Translate(GetComponent<Renderer>().bounds.size.x, 0, 0);
				// Parent the new instance to the same parent of the initial instance
				secondItem.transform.parent = transform.parent;
			}
		}
	}

	void Update ()
	{
		// Moves by the share of the target's motion not covered by the speed factor. Example: with
		// xSpeed 0.2 and a target step of 10, the layer moves 8 and lags behind by 2.
		var xTranslation = ((target.position.x - previousPosition.x) - (target.position.x - previousPosition.x)*xSpeed);
		transform.Translate(xTranslation, (target.position.y - previousPosition.y) - (target.position.y - previousPosition.y)*ySpeed, 0);
		previousPosition = target.position;

		if (firstItem == this)
		{
			var screenSpace = Camera.main.WorldToScreenPoint(GetComponent<Renderer>().bounds.max);
			// True when the right edge of the sprite's bounds is at or left of the screen's right
			// border.
			if (screenSpace.x <= Screen.width)
			{
				secondItem.transform.position = transform.position;

				// Sets the other copy one sprite width to the right, less this frame's
				// translation, and rounds x down to a whole unit.
				var floorXPos = Mathf.FloorToInt(secondItem.transform.position.x + GetComponent<Renderer>().bounds.size.x - xTranslation);
				secondItem.transform.position = new Vector3(floorXPos, secondItem.transform.position.y, secondItem.transform.position.z);
				var temp = secondItem;
				firstItem = secondItem;
				secondItem = this;
				temp.firstItem = temp;
				temp.secondItem = this;
			}
		}
	}
}
