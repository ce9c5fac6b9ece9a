/*
 * Drives the in-race interface: HUD switching, the two countdowns, the finish screen, weapon
 * buttons, warnings, quest pop-ups and hit events. Other code calls its public methods, and weapon
 * button presses are passed on through the WeaponClicked and SwitchWeaponsClicked events. Other
 * players' finishes are buffered until the local player finishes. Then the buffered finishes and
 * any later ones go to the places window. Init and AddPlayer use the timeline that Start looks up,
 * so Start must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players;
using DeadlyRun.Quests;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Quests;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class GameUIView : MonoBehaviour
{
	/// <summary>
	/// Starts with an empty handler, so raising the event needs no null check.
	/// </summary>
	public event Action WeaponClicked = () => { };

	public event Action SwitchWeaponsClicked = () => { };

	[SerializeField, EditorAssigned, NotNull] private Window fadedBackPrefab;
	[SerializeField, EditorAssigned, NotNull] private JumpButton jumpButton;
	[SerializeField, EditorAssigned, NotNull] private LevelIndicator levelIndicator;
	[SerializeField, EditorAssigned, NotNull] private Hud mainHud;
	[SerializeField, EditorAssigned, NotNull] private Countdown networkCountdown;
	[SerializeField, EditorAssigned, NotNull] private Countdown preStartCountdown;
	[SerializeField, EditorAssigned, NotNull] private PlacesWindow placesWindow;
	[SerializeField, EditorAssigned, NotNull] private Hud raceHud;
	[SerializeField, EditorAssigned, NotNull] private Hud boostersHud;
	[SerializeField, EditorAssigned, NotNull] private RunButton runButton;
	[SerializeField, EditorAssigned, NotNull] private StomachIndicator stomachIndicator;
	[SerializeField, EditorAssigned, NotNull] private WeaponButton weaponButton;
	[SerializeField, EditorAssigned, NotNull] private GameObject warningSignPrefab;
	[SerializeField, EditorAssigned, NotNull] private ExitWindow exitWindowPrefab;
	[SerializeField, EditorAssigned, NotNull] private RectTransform warningBorder;
	[SerializeField, EditorAssigned, NotNull] private GameObject QuestPopUpPrefab;
	[SerializeField, EditorAssigned, NotNull] private ErrorWindow errorWindow;
	[SerializeField, EditorAssigned, NotNull] private HitList hitList;
	[SerializeField, EditorAssigned, NotNull] public DiscoBallImage DiscoBallImage;
	[SerializeField, EditorAssigned, NotNull] private GameObject pauseButton;

	/// <summary>
	/// Finishes of other players that arrive before the local player finishes. They are replayed
	/// into the places window when the local player finishes.
	/// </summary>
	private readonly List<FinishEntry> entries = new List<FinishEntry>();

	/// <summary>
	/// Set when the local player finishes. After that, the exit button no longer opens the exit
	/// pop-up.
	/// </summary>
	private bool blockExit;
	/// <summary>
	/// Null when ChangeHud switches to a type that has no panel, such as None.
	/// </summary>
	private Hud currentHud;
	private HUDTimeLine hudTimeLine;
	private ExitWindow exitWindow;
	/// <summary>
	/// Once true, other players' finishes are shown at once instead of being buffered.
	/// </summary>
	private bool playerFinished;

	/// <summary>
	/// Holds another player's finish until the local player's finish screen opens. The constructor
	/// deactivates the head object it is given.
	/// </summary>
	private struct FinishEntry
	{
		public readonly int Place;
		public readonly PlayerController Player;
		public readonly TimeSpan FinishTimespan;
		public readonly GameObject Head;

		public FinishEntry(int place, PlayerController player, GameObject head, TimeSpan finishTimespan)
		{
			Place = place;
			Player = player;
			FinishTimespan = finishTimespan;

			Head = head;
			head.SetActive(false);
		}
	}

	/// <summary>
	/// Makes the race HUD current but hides it and the main HUD. It then starts waiting for the
	/// race before setting up the boosters HUD. The pause button stays hidden until the race
	/// tutorial is complete.
	/// </summary>
	[UsedImplicitly]
	private void Start()
	{
		hudTimeLine = FindObjectOfType<HUDTimeLine>();
		currentHud = raceHud;
		raceHud.Hide(true);
		mainHud.Hide(true);

		StartCoroutine(UpdateHud());

		if (!Profile.Tutorial.IsRaceTutorialComplete)
		{
			pauseButton.SetActive(false);
		}
	}

    /// <summary>
    /// Polls once per frame until the scene controller has a race. The boosters HUD is shown only
    /// when the profile allows boosters and the race is not a tutorial race.
    /// </summary>
    private IEnumerator UpdateHud()
    {
        while (GameSceneController.Instance.Race == null)
        {
            yield return null;
        }

        if (Profile.Tutorial.ShowBoostersInRace
            && !(GameSceneController.Instance.Race is TutorialRace))
        {
            boostersHud.gameObject.SetActive(true);
        }
        else
        {
            boostersHud.gameObject.SetActive(false);
        }
    }

	public void StartNetworkCountdown(int seconds)
	{
		networkCountdown.gameObject.SetActive(true);
		networkCountdown.Seconds = seconds;
		networkCountdown.StartCountdown(seconds);
	}

	/// <summary>
	/// The Unity object check skips the call when the countdown is destroyed or unassigned.
	/// </summary>
	public void StopNetworkCountdown()
	{
		if (networkCountdown)
		{
			Debug.Log("Stoping network countdown, because it's still present...");
			networkCountdown.gameObject.SetActive(false);
		}
	}

	public void Init(float levelStartX, float levelFinishX)
	{
		hudTimeLine.Init(levelStartX, levelFinishX);
		weaponButton.Init();
	}

	public void AddPlayer(PlayerController player)
	{
		hudTimeLine.AddIcon(player, player.IsControlledByLocalPlayer);
	}

	/// <summary>
	/// The local player's finish opens a fully opaque backdrop whose click returns to the menu. It
	/// then shows every buffered entry and this player's own entry, slides the controls away,
	/// clears the HUD, closes any exit window and blocks exit. Another player's finish is shown at
	/// once if the local player has already finished, and is buffered otherwise. Example: remote
	/// players finish 1st and 2nd, then the local player 3rd; entries 1 and 2 are replayed, then 3
	/// is shown.
	/// </summary>
	public void ShowPlayerFinished(PlayerController player, int place, TimeSpan finishTimespan)
	{
		if (player.IsControlledByLocalPlayer)
		{
			var fadedBack = UIBuilder.CreateWindow<Window>(
							fadedBackPrefab,
							"ModalWindows");
			fadedBack.GetComponent<CanvasGroup>()
					.alpha = 1;
			// A tap on the finish screen takes the player back to the menu.
			fadedBack.GetComponent<Button>().onClick.AddListener(MenuFlowController.Instance.MenuStateMachine.OnRaceComplete);

			foreach (var entry in entries)
			{
				placesWindow.ShowAnimatedEntry(
						entry.Place,
						entry.Player,
						entry.Head,
						entry.FinishTimespan);
			}

			placesWindow.ShowAnimatedEntry(
					place,
					player,
					player.Skeleton.Head,
					finishTimespan);

			runButton.Deactivate();
			// From() reverses the tween, so the level indicator slides in from 500 above while the
			// other elements slide out.
			MoveElement(levelIndicator.transform, 500).From();
			MoveElement(stomachIndicator.transform, 500);
			MoveElement(jumpButton.transform, -1500);
			MoveElement(weaponButton.transform, -1500);
			ChangeHud(HudType.None);
			CloseExitWindow();

			blockExit = true;
			playerFinished = true;
			pauseButton.SetActive(false);
		}
		else if (playerFinished)
		{
			placesWindow.ShowAnimatedEntry(
					place,
					player,
					player.Skeleton.Head,
					finishTimespan);
		}
		else
		{
			entries.Add(new FinishEntry(
					place,
					player,
					player.Skeleton.Head,
					finishTimespan));
		}
	}

	/// <summary>
	/// Tweens local y by delta over 0.7 s with a cubic ease-out. It returns the tweener so the
	/// caller can modify it.
	/// </summary>
	private Tweener MoveElement(Transform tr, int delta)
	{
		return tr.DOLocalMoveY(
				tr.localPosition.y + delta,
				0.7f
		).SetEase(Ease.OutCubic);
	}

	public void UseWeaponClicked()
	{
		WeaponClicked();
	}

	public void WeaponsSwitchClicked()
	{
		SwitchWeaponsClicked();
	}

	[UsedImplicitly]
	public void OnExitGameButtonClicked()
	{
		// The window is kept so that CloseExitWindow can close it later.
		if(!blockExit)
            exitWindow = UIBuilder.CreateExitPopUp(exitWindowPrefab);
	}

	public void OnErrorOccured(string message)
	{
		var w = UIBuilder.CreatePopUpWithBackButton(
				errorWindow, 
				true, 
				"ErrorCanvas");
		w.message = message;
	}

	/// <summary>
	/// Clearing the reference makes a second call do nothing.
	/// </summary>
	public void CloseExitWindow()
	{
		if (exitWindow != null)
		{
			exitWindow.Close();
			exitWindow = null;
		}
	}

    /// <summary>
    /// Passes both items of the pair to the weapon button as icons. Nothing happens when the button
    /// is gone.
    /// </summary>
    public void ChangeWeapon(Tuple<PlayerItemType, PlayerItemType> pair, bool breakCooldown = false)
    {
        if (weaponButton)
        {
            weaponButton.InitIcons(pair.First, pair.Second, breakCooldown);
        }
    }

	public void SwitchWeapons()
	{
		weaponButton.SwitchWeapons();
	}

	/// <summary>
	/// Connects the stomach indicator and the run button to the local player's controller.
	/// </summary>
	public void InitUserPlayer(PlayerController userPlayer)
	{
		stomachIndicator.Subscribe(userPlayer);
		runButton.Subscribe(userPlayer);
	}

	public void HideBoostersHud()
	{
		boostersHud.Hide(true);
	}

	/// <summary>
	/// Hides the current HUD and shows the one for nextType, and returns early when the type is
	/// unchanged. Only Race and Main have panels. Example: switching from Race to None hides the
	/// race HUD and leaves currentHud null, so a later call with None does nothing.
	/// </summary>
	public void ChangeHud(HudType nextType)
	{
	    Debug.Log(string.Format("changing hud to {0}", nextType));
	    // A destroyed or missing HUD counts as None.
	    var curHudType = currentHud
	        ? currentHud.HudType
	        : HudType.None;

		if (curHudType == nextType)
		{
			return;
		}

		if (currentHud)
		{
			currentHud.Hide(false);
			currentHud = null;
		}

		switch (nextType)
		{
			case HudType.Race:
				raceHud.Show();
				currentHud = raceHud;
				break;
            case HudType.Main:
				mainHud.Show();
				currentHud = mainHud;
                break;
		}
	}

	public void CreateWarning(Transform target, ITargetedWeapon weapon)
	{
		var warning = Instantiate(warningSignPrefab);
		// SetParent keeps the world position by default, so the local scale and position are reset
		// after it.
		warning.transform.SetParent(transform);
		warning.transform.localScale = Vector3.one;
		warning.transform.localPosition = Vector3.zero;
		warning.GetComponent<WarningSign>().SetParams(target, weapon, warningBorder);
	}

	public void ShowPopUp(Quest quest)
	{
		GameObject go = Instantiate(QuestPopUpPrefab);
		go.GetComponent<QuestPopUpWindow>().Init(quest, transform);
	}

	/// <summary>
	/// Starts the pre-start countdown and asks the referee, if the scene has one, to start its
	/// animation count − 3 seconds later. With the default of 3 it fires at once; with 5 it fires
	/// after 2 s.
	/// </summary>
	public void StartCountdown(int count = 3)
	{
		preStartCountdown.gameObject.SetActive(true);
		preStartCountdown.StartCountdown(count);

		DOVirtual.DelayedCall(count - 3, () => { FindObjectOfType<Referee>()?.Countdown(); });
	}

	public void ProcessHitEvent(HitEvent hitEvent)
	{
		hitList?.AddEvent(hitEvent);
	}

	#region Internal

	/// <summary>
	/// Hides the boosters HUD and shows the race HUD but leaves currentHud unchanged. A hidden
	/// pause button has any running tween completed first. It is then placed 5.5 units above the
	/// race HUD in world space and slides 500 units down locally over 0.7 s.
	/// </summary>
	public void SwitchToRaceHud()
	{
		Debug.Log("switching to race hud");

		boostersHud.Hide(false);
		raceHud.Show();

		if (!pauseButton.activeInHierarchy)
		{
			var tr = pauseButton.transform;
			tr.DOKill(true);
			tr.position = new Vector3(tr.position.x, raceHud.transform.position.y + 5.5f, tr.position.z);

			pauseButton.SetActive(true);

			tr.DOLocalMoveY(-500, 0.7f).SetRelative().SetEase(Ease.OutCubic);
		}
	}

	#endregion
}
