using UnityEngine;

public class SlidingObstacleDitch : MonoBehaviour
{
	[SerializeField] private SpriteRenderer leftPart;
	[SerializeField] private SpriteRenderer middlePart;
	[SerializeField] private SpriteRenderer rightPart;
	[SerializeField] private float correction = 1.0f;
	public float minWidth = 2.88f;

	public float Width;


	private void Start()
	{
		minWidth = leftPart.sprite.bounds.size.x*leftPart.transform.lossyScale.x +
					rightPart.sprite.bounds.size.x*rightPart.transform.lossyScale.x;
	}

	/// <summary>
	/// halfExtraWidth is half the width beyond the minimum. For example, minWidth 2.88 and Width 4.88 give
	/// 1, so the ends sit at -1 and +1.
	/// </summary>
	public void Update()
	{
		var realWidth = Mathf.Max(minWidth, Width);
		var halfExtraWidth = (realWidth - minWidth)/2;

		// Divides by the parent's world scale so the middle part stretches by the requested width.
		middlePart.transform.localScale = new Vector3(halfExtraWidth/correction/middlePart.transform.parent.lossyScale.x,
														middlePart.transform.localScale.y,
														middlePart.transform.localScale.z);

		leftPart.transform.localPosition = new Vector3(-halfExtraWidth, 0, 0);
		rightPart.transform.localPosition = new Vector3(halfExtraWidth, 0, 0);
	}
}
