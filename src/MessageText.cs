/*
 * Animates one floating on-screen message: on Start it pops from startScale up to full size,
 * drifts upward by tranpose, fades its CanvasGroup out near the end and destroys itself after
 * messageTime seconds. Kill cuts this short with a fade of the same length.
 */
using DeadlyRun.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageText : MonoBehaviour {
    [SerializeField]
    private Text text;

    [SerializeField]
    private Vector3 startScale = new Vector3(0.7f, 0.7f, 1);

    [SerializeField]
    [Range(0, 1)]
    private float fadeInFinishTime = 0.1f;

    [SerializeField]
    [Range(0, 1)]
    private float fadeOurStartTime = 0.9f;

    [SerializeField]
    private float tranpose = 5;

    [SerializeField]
    private float messageTime = 4;

    private void Start()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = startScale;

        // With the defaults, full size is reached after 4 * 0.1 = 0.4 s.
        transform.DOScale(Vector3.one, messageTime * fadeInFinishTime);

        transform.DOLocalMoveY(tranpose, messageTime)
            .SetEase(Ease.Linear);

        // With the defaults, the fade starts at 4 * 0.9 = 3.6 s and lasts 0.4 s, ending as Destroy
        // fires.
        GetComponent<CanvasGroup>().DoAlpha(0, (1 - fadeOurStartTime) * messageTime)
            .SetDelay(fadeOurStartTime * messageTime);

        Destroy(gameObject, messageTime);
    }

    public void SetText(string message)
    {
        text.text = message;
    }

    public void Kill()
    {
        GetComponent<CanvasGroup>().DoAlpha(0, (1 - fadeOurStartTime) * messageTime)
            .OnComplete(() => Destroy(gameObject));
    }
}
