/*
 * Shows stomach fullness as a liquid image and a surface edge once Subscribe connects it to a
 * player's Stomach. Each fullness change tweens the fill amount to count over capacity, moves the
 * edge to the matching height and shakes the content.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Sound;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class StomachIndicator : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Image liquid;

        [SerializeField, EditorAssigned]
        private Image liquidEdge;

        [SerializeField, EditorAssigned]
        private Transform content;

        private float minY;
        private float step;
        private Stomach stomach;

        public void Subscribe(PlayerController player)
        {
            stomach = player.Stomach;

            stomach.StomachFullnessChanged += OnStomachFullnessChanged;

            var rect = liquid.sprite.bounds;
            minY = rect.min.y;
            // The sprite height is split into Capacity equal steps: bounds -1 to 1 with capacity 4
            // give a step of 0.5, so count 2 puts the edge at -1 + 1 = 0.
            step = (rect.max.y - rect.min.y)/stomach.Capacity;
        }

        private void OnStomachFullnessChanged(int count)
        {
            var ease = Ease.OutCubic;

            // count is cast to float before dividing, so 2 of 4 fills half instead of truncating
            // to 0.
            var fill = (float)count/stomach.Capacity;

            DOTween.To(() => liquid.fillAmount, value => liquid.fillAmount = value, fill, 1f)
                .SetEase(ease);

            var newPosition = minY + step*count;

            var anchoredPosition = liquidEdge.GetComponent<RectTransform>().anchoredPosition;
            var x = anchoredPosition.x;

            liquidEdge.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, newPosition);
            DOTween.To(() => anchoredPosition.y, value => liquidEdge.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, value), newPosition, 1f)
                .SetEase(ease);

            // Completing the running shake first stops shakes from stacking when changes arrive
            // quickly.
            content.DOComplete();
            content.DOShakeRotation(1.2f, Vector3.forward*6, 5);
        }

        public void OnDestroy()
        {
            // stomach stays null if Subscribe never ran, so there is nothing to unsubscribe.
            if (stomach != null)
            {
                stomach.StomachFullnessChanged -= OnStomachFullnessChanged;
            }
        }
    }
}
