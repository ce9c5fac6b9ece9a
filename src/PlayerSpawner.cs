/*
 * A networked spawn point that shows one of two spinners, picked at random in Awake. Activate and
 * SetNumber send Photon RPCs, so the change happens on every client. SetNumber is buffered so that
 * clients joining later also receive the place; Activate is not buffered. Place stays -1, and
 * IsNumberSetUp stays false, until a number arrives.
 */
using UnityEngine;

public class PlayerSpawner : Photon.MonoBehaviour
{
	public GameObject DirtLarge;
	public GameObject DirtSmall;

	public GameObject Spinner1;
	public GameObject Spinner2;

	public bool IsNumberSetUp { get { return Place != -1; } }

	public int Place { get; private set; } = -1;

	public bool IsActivated
	{
		get;
		set;
	}

	private GameObject activeSpinner;

	public void Awake()
	{
		// Each client picks its spinner on its own, so different clients can show different
		// spinners.
		if (Random.value > 0.5f)
		{
			Spinner1.SetActive(true);
			activeSpinner = Spinner1;
		}
		else
		{
			Spinner2.SetActive(true);
			activeSpinner = Spinner2;
		}
	}

	public void Activate()
	{
		photonView.RPC("ActivateInternal", PhotonTargets.All);
	}

	[PunRPC]
	private void ActivateInternal()
	{
		Debug.Log("Spawner activated");
		IsActivated = true;
		activeSpinner.SetActive(false);
		DirtLarge.SetActive(true);
		// About 30 % of activations hide the small dirt object.
		if (Random.value > 0.7f)
		{
			DirtSmall.SetActive(false);
		}
	}

	public void SetNumber(int place)
	{
		photonView.RPC("SetNumberInternal", PhotonTargets.AllBuffered, place);
	}

	[PunRPC]
	private void SetNumberInternal(int place)
	{
		Place = place;
	}
}
