using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The window announcing an unlocked weapon: it takes the reward's view, grows it in, shows it a while and closes.
    /// </summary>
    public class WeaponUnlockPanel : Window
    {
        private const float GrowTime = 0.5f;

        [SerializeField, EditorAssigned]
        private Transform viewHolder;

        [SerializeField]
        private float showTime = 1.5f;

        /// <summary>
        /// Moves viewParent to the holder's centre, grows it from nothing and closes the window after showTime more;
        /// returns the seconds until it closes (0.5 + showTime).
        /// </summary>
        public float Init(GameObject viewParent)
        {
            var view = viewParent.transform;
            view.SetParent(viewHolder, false);
            view.localPosition = Vector3.zero;
            view.DOScale(Vector3.zero, GrowTime).From().SetEase(Ease.OutBack);

            var duration = GrowTime + showTime;
            DOVirtual.DelayedCall(duration, () =>
            {
                if (this)
                {
                    Close();
                }
            });
            return duration;
        }
    }
}
