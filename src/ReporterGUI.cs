/*
 * Forwards each OnGUI pass to the Reporter component on this object.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    private void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

	void OnGUI()
	{
		reporter.OnGUIDraw ();
	}
}
