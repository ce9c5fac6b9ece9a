using DeadlyRun.Quests;
using DeadlyRun.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Quests
{
    /// <summary>
    /// A short pop-up about a quest's progress: it drops in from above, stays a while, and goes back up and away.
    /// </summary>
    public class QuestPopUpWindow : MonoBehaviour
    {
        private const float SlideTime = 0.5f;
        private const float Height = 300f;

        [SerializeField] private Text description;
        [SerializeField] private Text progress;
        [SerializeField] private float showTime = 3f;

        /// <summary>Puts the pop-up under the parent and shows the quest.</summary>
        public void Init(Quest quest, Transform parent)
        {
            transform.SetParent(parent, false);
            description.SetLocalizedText(quest.Description);
            progress.text = quest.Progress + "/" + quest.Goal;
            var y = transform.localPosition.y;
            transform.DOLocalMoveY(y + Height, SlideTime).From();
            transform.DOLocalMoveY(y + Height, SlideTime)
                .SetDelay(SlideTime + showTime)
                .OnComplete(() => Destroy(gameObject));
        }
    }
}
