/*
 * A level item that respawns an interacting player at a portal position. It uses its assigned
 * portal first, otherwise a portal found in the scene, and only logs an error if there is none. In
 * the editor it draws a box with a cross: green when a portal is assigned and red otherwise, plus
 * a line to that portal.
 */
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using DeadlyRun.Game.Players;
using UnityEngine;

public class Respwaner : LevelItem
{
	public RespawnPortal Portal;

	public override void Interact(PlayerController player)
	{
		if (Portal)
		{
			player.RespawnTo(Portal.transform.position);
		}
		else
		{
			// With no portal assigned, any portal in the scene is used, so on a level with several
			// portals the choice is not tied to this respawner.
			var defaultPortal = FindObjectOfType<RespawnPortal>();
			if (defaultPortal)
			{
				player.RespawnTo(defaultPortal.transform.position);
			}
			else
			{
				Debug.LogError(
						string.Format(
								"No RespawnPortal for {0} in level {1}. You won't respanw here, sorry. That's a bug.",
								gameObject.name, 
								GameSceneController.Instance.LoadedLevel));
			}
		}
	}

	public void OnDrawGizmos()
	{
		if (Portal)
		{
			Gizmos.color = Color.green;
		}
		else
		{
			Gizmos.color = Color.red;
		}

		// The box takes the object's world scale as its size.
		var blockSize = gameObject.transform.lossyScale;
		Gizmos.DrawWireCube(transform.position, blockSize);
		Gizmos.DrawLine(transform.position + new Vector3(-1, -1), transform.position + new Vector3(1, 1));
		Gizmos.DrawLine(transform.position + new Vector3(1, -1), transform.position + new Vector3(-1, 1));

		if (Portal)
		{
			Gizmos.DrawLine(transform.position, Portal.transform.position);
		}
	}
}
