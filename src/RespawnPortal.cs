/*
 * Empty marker component; respawners move players to its transform's position.
 */
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Items;
using UnityEngine;

public class RespawnPortal : MonoBehaviour
{
}
