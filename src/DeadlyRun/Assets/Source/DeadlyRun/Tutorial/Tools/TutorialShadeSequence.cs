/*
 * Defines named tutorial sequences, each an ordered list of shade steps with an optional start
 * hook and an optional completion hook. Each static property builds a fresh instance with its own
 * list. OnStart and OnComplete run the matching hook only when one was set, so a sequence without
 * one does nothing at that point. Every shown completion hook reports its part of the tutorial as
 * finished to Profile.Tutorial. The Weaponry and Arena start hooks switch the menu controller into
 * local game mode.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tutorial;
using DeadlyRun.Utils;

namespace DeadlyRun.Assets.Source.DeadlyRun.Tutorial.Tools
{
    public class TutorialShadeSequence
    {
        public List<TutorialShadeOptions> Options;
		/// <summary>
		/// Hooks left unset stay null. OnStart and OnComplete check for null before calling, so an
		/// unset hook is a no-op.
		/// </summary>
		private Action startAction;
		private Action completeAction;

		public void OnStart()
		{
			if (startAction != null)
				startAction();
		}

		public void OnComplete()
		{
			if (completeAction != null)
				completeAction();
		}
		
        /// <summary>
        /// Because the property is expression-bodied, every read builds a new sequence and list.
        /// Changing one instance's Options does not affect later reads.
        /// </summary>
        public static TutorialShadeSequence Chest => new TutorialShadeSequence
		{
			startAction = () =>
			{
				// Grants exactly one key, and only when the count is zero. Starting again while a
				// key is still held adds nothing.
				if (Profile.Inventory.Keys == 0)
				{
					Profile.Inventory.AddKeys(1, Analytics.CurrencyItemType.Tutorial);
				}
			},
			completeAction = () =>
			{
				Profile.Tutorial.OnChestTutorialComplete();
			},
			Options = new List<TutorialShadeOptions>
            {
                TutorialShadeOptions.ChestsPreview,
                TutorialShadeOptions.ChestsButton,
                TutorialShadeOptions.ChestsWindow,
                TutorialShadeOptions.ChestsClick,
                TutorialShadeOptions.CollectChestRewardClick,
            },
	       	
        };

        /// <summary>
        /// The start hook sets IsLocalGameMode to true. WeaponryWindow.Init sets it back to false
        /// when the lottery opens.
        /// </summary>
        public static TutorialShadeSequence Weaponry => new TutorialShadeSequence
        {
            Options = new List<TutorialShadeOptions>
            {
                TutorialShadeOptions.PlayButton,
                TutorialShadeOptions.WeaponryWindow,
                TutorialShadeOptions.StartWeapons,
                TutorialShadeOptions.Reroll,
                TutorialShadeOptions.StartRace,
            },
            startAction = () => GameGlobalMonoBehaviour<MenuSceneController>.Instance.IsLocalGameMode = true,
            completeAction = () => {
                Profile.Tutorial.OnWeponryWindowTutorialComplete();
            }
        };



        /// <summary>
        /// This sequence has no start hook, so OnStart is a no-op for it.
        /// </summary>
        public static TutorialShadeSequence Customize => new TutorialShadeSequence
        {
	        Options = new List<TutorialShadeOptions>
	        {
                TutorialShadeOptions.PreCustomizeButton,
                TutorialShadeOptions.CustomizeButton,
                TutorialShadeOptions.CustomizeWindow,
		        TutorialShadeOptions.WeaponsHint
	        },
			completeAction = () => {
				Profile.Tutorial.OnCustomizeTutorialComplete();
			}
		};

        /// <summary>
        /// This is a two-step sequence with a completion hook only.
        /// </summary>
        public static TutorialShadeSequence Quests => new TutorialShadeSequence
        {
            Options = new List<TutorialShadeOptions>
            {
                TutorialShadeOptions.ForQuestsButton,
                TutorialShadeOptions.InsideQuests
            },
            completeAction = () => {
                Profile.Tutorial.OnQuestsTutorialComplete();
            }
        };

        public static TutorialShadeSequence Boosters => new TutorialShadeSequence
        {
            Options = new List<TutorialShadeOptions>
            {
                TutorialShadeOptions.ForBoostersButton,
                TutorialShadeOptions.InsideBoosters
            },
            completeAction = () => {
                Profile.Tutorial.OnBoostersTutorialComplete();
            }
        };

        /// <summary>
        /// Like Weaponry, this sequence sets local game mode on start before its arena, ticket shop
        /// and race steps.
        /// </summary>
        public static TutorialShadeSequence Arena => new TutorialShadeSequence
        {
            Options = new List<TutorialShadeOptions>
            {
                TutorialShadeOptions.ArenaButton,
                TutorialShadeOptions.InsideArena,
                TutorialShadeOptions.TicketShop,
                TutorialShadeOptions.RaceArena,
            },
            startAction = () => GameGlobalMonoBehaviour<MenuSceneController>.Instance.IsLocalGameMode = true,
            completeAction = () => {
                Profile.Tutorial.OnArenaTutorialComplete();
            }
        };
        /// <summary>
        /// This sequence has no start hook, and completion reports the friends tutorial as done.
        /// </summary>
        public static TutorialShadeSequence Pwf => new TutorialShadeSequence
        {
			Options = new List<TutorialShadeOptions>
			{
				TutorialShadeOptions.PrePwf,
				TutorialShadeOptions.PwfButton,
				TutorialShadeOptions.PwfWindow,
				TutorialShadeOptions.PwfFindFriendHint,
				TutorialShadeOptions.PwfWindowEnd
			},
            completeAction = () =>
            {
                Profile.Tutorial.OnFriendsTutorialComplete();
            }
        };
    }
}
