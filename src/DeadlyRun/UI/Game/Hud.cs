using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// One HUD panel of the race screen: Show fades it in, Hide fades it out and then deactivates it.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class Hud : MonoBehaviour
    {
        private const float FadeTime = 0.3f;

        [SerializeField] private HudType hudType;

        public HudType HudType => hudType;

        public void Show()
        {
            gameObject.SetActive(true);
            var group = GetComponent<CanvasGroup>();
            group.DOKill();
            group.DOFade(1, FadeTime);
        }

        /// <summary>Instant deactivates the panel at once, without the fade.</summary>
        public void Hide(bool instant)
        {
            var group = GetComponent<CanvasGroup>();
            group.DOKill();
            if (instant)
            {
                group.alpha = 0;
                gameObject.SetActive(false);
            }
            else
            {
                group.DOFade(0, FadeTime).OnComplete(() => gameObject.SetActive(false));
            }
        }
    }
}
