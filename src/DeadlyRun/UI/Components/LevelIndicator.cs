/*
 * Shows the player's level, experience text, a progress bar and the rewards for the next level,
 * all read from Profile.Level. Start hooks Init to Profile.OnLoadComplete and also runs it once.
 * Init caches the level bounds and subscribes OnExpChanged, so later experience changes arrive as
 * events. OnExpChanged either animates the bar within the current level, or plays a level-up
 * sequence that fills the bar, resets it, shows the new level and rebuilds the rewards panel.
 */
using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class LevelIndicator : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Slider progressBar;

        [SerializeField, EditorAssigned]
        private Text levelText;

        [SerializeField, EditorAssigned]
        private Image levelLogo;

        /// <summary>
        /// Cached from the last ExpInfo; OnExpChanged compares each incoming level against it to
        /// detect a level-up.
        /// </summary>
        private int level;
        /// <summary>
        /// Lower and upper experience bounds of the current level; the bar and the text measure
        /// progress between them.
        /// </summary>
        private int prevLevelValue;
        private int nextLevelValue;
        private int expValue;

        [SerializeField]
        private Text expText;

        [SerializeField, EditorAssigned]
        protected Transform rewardHolder;

        [SerializeField, EditorAssigned]
        protected RewardItem rewardPrefab;

        public void Start()
        {
            // Removing before adding keeps a single subscription even if Start runs again; Init
            // itself runs once per profile load.
            Profile.OnLoadComplete -= Init;
            Profile.OnLoadComplete += Init;

            Init();
        }

        private void Init()
        {
            var expInfo = Profile.Level.ExpInfo;

            prevLevelValue = expInfo.LevelLowerBound;
            nextLevelValue = expInfo.LevelUpperBound;
            level = expInfo.Level;
            expValue = expInfo.ExpValue;

            progressBar.value = CalculateProgressBarValue();

            // Same remove-then-add pattern, so repeated Init calls from OnLoadComplete do not
            // stack OnExpChanged handlers.
            Profile.Level.ExpChanged -= OnExpChanged;
            Profile.Level.ExpChanged += OnExpChanged;

            RefreshLevelText();
            RefreshExpText();

            FillRewardsForNextLevelPanel();
        }

        private void FillRewardsForNextLevelPanel()
        {
            // Destroy only takes effect at the end of the frame, so the children stay in place and
            // the index loop visits each one.
            for (int i = 0; i < rewardHolder.childCount; i++)
            {
                Destroy(rewardHolder.GetChild(i).gameObject);
            }

            // Uses the profile's current level, not the cached field, to pick the rewards for
            // reaching the next level.
            var rewards = RewardHelper.CreateRewardsForGettingTo(Profile.Level.Level + 1)
                .ToList();

            foreach (var reward in rewards)
            {
                var rewardItem = Instantiate(rewardPrefab);
                rewardItem.transform.SetParent(rewardHolder.transform);
                // SetParent keeps the world transform, so scale is reset to one and z is set to
                // zero below so the item sits flat in the panel.
                rewardItem.transform.localScale = Vector3.one;
                var pos = rewardItem.transform.localPosition;

                rewardItem.transform.localPosition = new Vector3(pos.x, pos.y);

                rewardItem.Init(reward, showBottomText: true);
            }
        }

        public void OnDestroy()
        {
            if (Profile.Level != null)
            {
                Profile.Level.ExpChanged -= OnExpChanged;
            }

            Profile.OnLoadComplete -= Init;
        }

        private void OnExpChanged(ExpInfo expInfo)
        {
            expValue = expInfo.ExpValue;

            // Same level: only the bar and a logo pulse animate; the 1.3 scale loops twice in
            // Yoyo, so the logo grows and returns.
            if (expInfo.Level == level)
            {
                var newProgressBarValue = CalculateProgressBarValue();

                DOTween.To(() => progressBar.value, val => progressBar.value = val,
                    newProgressBarValue, 1f);

                levelLogo.transform.DOScale(1.3f, 0.15f)
                    .SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                var punchScaleDuration = 1f;
                var punchScale = 0.4f;

                // New bounds are stored first, so CalculateProgressBarValue below gives the
                // fraction within the new level.
                level = expInfo.Level;
                prevLevelValue = expInfo.LevelLowerBound;
                nextLevelValue = expInfo.LevelUpperBound;

                // During the first second the bar fills to 1, then jumps to 0 and the new level
                // number is shown; the tweens below wait that second.
                DOTween.To(() => progressBar.value, val => progressBar.value = val,
                        1f, punchScaleDuration)
                    .OnComplete(() =>
                    {
                        progressBar.value = 0f;

                        RefreshLevelText();
                    });

                levelText.transform.DOPunchScale(new Vector3(punchScale, punchScale),
                        punchScaleDuration, 1, 0f)
                    .SetEase(Ease.InOutBounce)
                    .SetDelay(punchScaleDuration);

                var newProgressBarValue = CalculateProgressBarValue();
                DOTween.To(() => progressBar.value, val => progressBar.value = val,
                        newProgressBarValue, 1f)
                    .SetDelay(punchScaleDuration);

                levelLogo.transform.DORotate(new Vector3(0f, 0f, -360f), 0.5f, RotateMode.LocalAxisAdd)
                    .SetDelay(punchScaleDuration);

                FillRewardsForNextLevelPanel();
            }

            RefreshExpText();
        }

        /// <summary>
        /// Adds experience locally without an ExpChanged event and animates the bar only while the
        /// total stays below the upper bound; upper 300, exp 290 and AddExp(10) give 300, so no
        /// tween runs, and the text is not refreshed here.
        /// </summary>
        public void AddExp(int value)
        {
            expValue += value;

            if (expValue < nextLevelValue)
            {
                var newProgressBarValue = CalculateProgressBarValue();

                DOTween.To(() => progressBar.value, val => progressBar.value = val,
                    newProgressBarValue, 1f);
            }
        }

        private void RefreshLevelText()
        {
            levelText.SetLocalizedText("Lv. {0}", level);
        }

        private void RefreshExpText()
        {
            expText.text = (expValue - prevLevelValue) + "/" + (nextLevelValue - prevLevelValue);
        }

        /// <summary>
        /// Fraction of the current level done: lower 100, upper 300 and exp 150 give 50/200 = 0.25,
        /// and RefreshExpText shows the same numbers as "50/200".
        /// </summary>
        private float CalculateProgressBarValue()
        {
            return (float) (expValue - prevLevelValue) / (nextLevelValue - prevLevelValue);
        }
    }
}
