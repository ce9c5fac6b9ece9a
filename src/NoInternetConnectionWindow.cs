/*
 * Listens to AppConfig internet status while alive and calls AppController.SoftReset when the
 * connection returns; disconnect events are ignored.
 */
using DeadlyRun;
using UnityEngine;

public class NoInternetConnectionWindow : MonoBehaviour
{
    void Start()
    {
        AppConfig.InternetStatusChanged += OnInternetStatusChanged;
    }

    void OnDestroy()
    {
        AppConfig.InternetStatusChanged -= OnInternetStatusChanged;
    }

    private void OnInternetStatusChanged(bool connected)
    {
        if (connected)
        {
            AppController.SoftReset();
        }
    }
}
