using DeadlyRun.Game.Items.Weapons;
using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The warning of a weapon flying at a target: it follows the weapon, kept inside the border, and goes when the
    /// weapon or the target does.
    /// </summary>
    public class WarningSign : MonoBehaviour
    {
        private Transform target;
        private ITargetedWeapon weapon;
        private RectTransform border;

        public void SetParams(Transform target, ITargetedWeapon weapon, RectTransform border)
        {
            this.target = target;
            this.weapon = weapon;
            this.border = border;
            Update();
        }

        private void Update()
        {
            if (weapon == null)
            {
                return;
            }

            if (!target || !(weapon as Object))
            {
                Destroy(gameObject);
                return;
            }

            var at = weapon.transform.position;
            var centre = border.position;
            var half = Vector3.Scale(border.sizeDelta / 2, border.lossyScale);
            transform.position = new Vector3(
                Mathf.Clamp(at.x, centre.x - half.x, centre.x + half.x),
                Mathf.Clamp(at.y, centre.y - half.y, centre.y + half.y),
                transform.position.z);
        }
    }
}
