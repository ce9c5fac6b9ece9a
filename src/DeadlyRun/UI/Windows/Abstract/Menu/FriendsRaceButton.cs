using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    /// <summary>
    /// The Next button's friends race panel: a guest waits for the host, a host alone is told more players are
    /// needed, and everyone sees the countdown to the start.
    /// </summary>
    public class FriendsRaceButton : MonoBehaviour
    {
        /// <summary>The countdown's length, the delay before the lobby's race starts.</summary>
        private const int CountdownSeconds = 3;

        [SerializeField, EditorAssigned] private GameObject waitForHost;
        [SerializeField, EditorAssigned] private GameObject notEnoughPlayers;
        [SerializeField, EditorAssigned] private Text countdown;

        public bool IsClient { get; set; }

        public bool NotEnoughtPlayers { get; set; }

        /// <summary>Shows the hint that IsClient and NotEnoughtPlayers call for, and no countdown.</summary>
        public void Show()
        {
            StopAllCoroutines();
            countdown.gameObject.SetActive(false);
            waitForHost.SetActive(IsClient);
            notEnoughPlayers.SetActive(!IsClient && NotEnoughtPlayers);
        }

        /// <summary>Counts the seconds down to the start in place of the hints.</summary>
        public void StartCountdown()
        {
            waitForHost.SetActive(false);
            notEnoughPlayers.SetActive(false);
            countdown.gameObject.SetActive(true);
            StartCoroutine(Count());
        }

        private IEnumerator Count()
        {
            for (var second = CountdownSeconds; second > 0; second--)
            {
                countdown.text = second.ToString();
                yield return new WaitForSeconds(1);
            }

            countdown.text = string.Empty;
        }
    }
}
