using DeadlyRun;
using DeadlyRun.PlayFabIntegration;
using UnityEngine;

public class ReloadCanvas : MonoBehaviour
{

    /// <summary>
    /// Starts hidden; a failed log-in to the back end shows it with its reload button.
    /// </summary>
    public void Awake()
    {
        PlayFabManager.LogInFailed += Show;
        transform.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        PlayFabManager.LogInFailed -= Show;
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    public void OnButtonClick()
    {
        AppController.SoftReset();
    }
}
