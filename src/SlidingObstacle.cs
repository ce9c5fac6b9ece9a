/*
 * Lays out a sliding obstacle: the width is clamped to the ditch's minimum and passed to the
 * ditch. The slider is placed sliderOffset in from the left end and travels Width minus two
 * offsets over Time. Example: Width 6 and offset 0.8 put the slider at x -2.2 with a travel of
 * 4.4. The layout is applied once in Start, and again every frame while not playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SlidingObstacle : MonoBehaviour
{
	[SerializeField] private SlidingObstacleDitch ditch;
	[SerializeField] private DeadlyRun.UI.Game.Items.MovingItem slider;
	[SerializeField] private float sliderOffset = 0.8f;

	public float Width;
	public float Time;
	private float minWidth = 2.81f;

	private void Start()
	{
		minWidth = ditch.minWidth;
		Width = Mathf.Max(minWidth, Width);
		ditch.Width = Width;
		ditch.Update();

		var pos = slider.transform.localPosition;
		slider.transform.localPosition = new Vector3(-Width/2f + sliderOffset, pos.y, pos.z);
		slider.MovingOffset = new Vector2(Width - 2*sliderOffset, 0);
		slider.MovingDuration = Time;
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void Update()
	{
		// ExecuteInEditMode runs Update in the editor, and this check limits the relayout to edit
		// mode, so width edits show in the scene.
		if (!Application.isPlaying)
		{
			Width = Mathf.Max(minWidth, Width);
			ditch.Width = Width;
			ditch.Update();

			var pos = slider.transform.localPosition;
			slider.transform.localPosition = new Vector3(-Width / 2f + sliderOffset, pos.y, pos.z);
			slider.MovingOffset = new Vector2(Width - 2 * sliderOffset, 0);
			slider.MovingDuration = Time;
		}
	}
}
