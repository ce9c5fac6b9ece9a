/*
 * A Photon MonoBehaviour marking a horizontal level border at its Y position; in the editor it
 * draws a colored line through its position along its right axis.
 */
using UnityEngine;

namespace DeadlyRun.Tools {

    public class LevelBorder : Photon.MonoBehaviour {
        public Color Color = Color.red;

        public float Y {
            get { return transform.position.y; }
        }

        public void OnDrawGizmos() {
            Gizmos.color = Color;

            // Rays of int.MaxValue length in both directions make the line look endless in the
            // scene view.
            Gizmos.DrawRay(transform.position, transform.right * int.MaxValue);
            Gizmos.DrawRay(transform.position, -transform.right * int.MaxValue);
        }
    }
}
