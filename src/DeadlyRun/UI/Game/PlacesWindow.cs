using System;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Components;
using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The finish results: one PlaceEntry row per finished player, slid in as it comes.
    /// </summary>
    public class PlacesWindow : MonoBehaviour
    {
        [SerializeField] private PlaceEntry entryPrefab;
        [SerializeField] private Transform entries;

        /// <summary>
        /// Adds the player's row: the local player under the profile's name, the others under their object's.
        /// </summary>
        public void ShowAnimatedEntry(int place, PlayerController player, GameObject head, TimeSpan finishTime)
        {
            gameObject.SetActive(true);
            var entry = Instantiate(entryPrefab, entries);
            var isMine = player.IsControlledByLocalPlayer;
            entry.Init(place, isMine ? Profile.Data.DisplayName : player.name, player.User, finishTime, head, isMine);
            entry.ShowWithAnim();
        }
    }
}
