using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// Counts down a second at a time on its label, ticking its CountdownSound when it has one; at zero it plays
    /// the run sound and hides itself.
    /// </summary>
    public class Countdown : MonoBehaviour
    {
        [SerializeField] private Text label;

        /// <summary>The seconds left.</summary>
        public int Seconds { get; set; }

        /// <summary>Starts over from the given seconds.</summary>
        public void StartCountdown(int seconds)
        {
            Seconds = seconds;
            StopAllCoroutines();
            StartCoroutine(Count());
        }

        private IEnumerator Count()
        {
            var sound = GetComponent<CountdownSound>();
            for (; Seconds > 0; Seconds--)
            {
                label.text = Seconds.ToString();
                sound?.PlayTick();
                yield return new WaitForSeconds(1);
            }

            sound?.PlayRun();
            gameObject.SetActive(false);
        }
    }
}
