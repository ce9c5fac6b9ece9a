using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The pop-up of a big reward (a ticket or a weapon): the reward's view flies into it while it fades in. A click
    /// on the background closes it.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class RewardPanel : Window
    {
        [SerializeField, EditorAssigned]
        private Transform viewHolder;

        [SerializeField, EditorAssigned]
        private Text title;

        [SerializeField, EditorAssigned]
        private Text bottomLabel;

        /// <summary>
        /// Titles the panel with the reward type's name and shows the bottom text. After the delay, over the duration,
        /// viewParent moves from where it is to the holder along moveCurve and scales to scale along scaleCurve, and
        /// the panel fades in along fadeCurve.
        /// </summary>
        public void Init(GameObject viewParent, RewardType type, float animationDuration, float delay, float scale,
            AnimationCurve moveCurve, AnimationCurve scaleCurve, AnimationCurve fadeCurve, string bottomText)
        {
            title.SetLocalizedText(type.ToString());
            bottomLabel.text = bottomText;

            var view = viewParent.transform;
            view.SetParent(viewHolder, true);
            view.DOMove(viewHolder.position, animationDuration).SetDelay(delay).SetEase(moveCurve);
            view.DOScale(new Vector3(scale, scale), animationDuration).SetDelay(delay).SetEase(scaleCurve);

            var group = GetComponent<CanvasGroup>();
            group.alpha = 0;
            group.DoAlpha(1f, animationDuration).SetDelay(delay).SetEase(fadeCurve);
        }

        public override void OnOutsideClick()
        {
            Close();
        }
    }
}
