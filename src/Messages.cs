/*
 * Keeps one active message: each Show fades out the previous one through Kill, then spawns a new
 * MessageText under this object.
 */
using Utils;
using UnityEngine;

public class Messages : SingletonMonoBehaviour<Messages> {
    [SerializeField]
    private GameObject MessageText;

    private MessageText previous;
    public void Show(string message)
    {
        if (previous != null)
            previous.Kill();

        var text = Instantiate(MessageText);
        text.transform.SetParent(transform);

        previous = text.GetComponent<MessageText>();
        previous.SetText(message);
    }
}
