/*
 * Holds two per-level public values: a starting player count and a flag for not showing the place.
 */
using UnityEngine;

public class LevelSpecificParams : MonoBehaviour
{
	public int TotalPlayersAtStart = 0;
	public bool ShouldNotShowPlace = false;
}
