using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
    /// <summary>
    /// Moves from where it is on its first update by MovingOffset and back, MovingDuration seconds each way,
    /// reading both live.
    /// </summary>
    public class MovingItem : MonoBehaviour
    {
        public Vector2 MovingOffset;
        public float MovingDuration = 1f;

        private Vector3 origin;
        private float startTime = -1f;

        private void Update()
        {
            // Taken here rather than in Start, after every Start (SlidingObstacle's places it) has run.
            if (startTime < 0f)
            {
                origin = transform.localPosition;
                startTime = Time.time;
            }

            var leg = (Time.time - startTime) / MovingDuration % 2f;
            transform.localPosition = origin + (Vector3)MovingOffset * Mathf.Min(leg, 2f - leg);
        }
    }
}
