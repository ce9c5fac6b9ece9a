using DeadlyRun;
using UnityEngine;

public class ReloadCanvas : MonoBehaviour
{

    /// <summary>
    /// Starts hidden, so something else must activate it to show the reload button.
    /// </summary>
    public void Awake()
    {
        transform.gameObject.SetActive(false);
    }

    public void OnButtonClick()
    {
        AppController.SoftReset();
    }
}
