/*
 * Pushes any 2D rigidbody that enters this trigger upward, tilted by a random angle, using the
 * force and range set in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    public class LotteryForce : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private int force = 1300;

        [SerializeField, EditorAssigned]
        private int range = 15;
        
        public static void PushBall(Rigidbody2D ball, float range, float force)
        {
            // Angle in degrees around the Z axis: range 15 gives a tilt between -15 and 15, which
            // rotates the up vector before the force is applied.
            var delta = Random.Range(-range, range);

            var quaternion = Quaternion.AngleAxis(delta, Vector3.forward);

            ball.AddForce(quaternion * Vector3.up * force);
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            PushBall(collision.gameObject.GetComponent<Rigidbody2D>(), range, force);
        }
    }
}
