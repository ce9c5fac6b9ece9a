using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu's flow: its state machine over the menu's Animator, the chosen level, and the windows in the order
/// they opened, the last one still open being the current window, which the Next and Back buttons reach.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuFlowController : GameGlobalMonoBehaviour<MenuFlowController>
{
    /// <summary>The race levels; level i is scene i + 1, scene 0 being the start.</summary>
    internal static readonly List<string> Levels = new List<string> { "Level1", "Level2", "Level3" };

    private readonly List<Window> windows = new List<Window>();
    private bool startingRace;

    public MenuStateMachine MenuStateMachine { get; private set; }

    /// <summary>The chosen level; null or empty means a random map.</summary>
    public static string LevelName { get; private set; }

    /// <summary>The level whose scene the last matchmaking loaded.</summary>
    public string LoadedLevel { get; private set; }

    /// <summary>The last opened window that is still open, or null.</summary>
    public Window CurrentWindow
    {
        get
        {
            windows.RemoveAll(w => !w || w.isClosing);
            return windows.LastOrDefault();
        }
    }

    protected override void Init()
    {
        MenuStateMachine = new MenuStateMachine(GetComponent<Animator>(), this);
    }

    public void SelectLevel(string levelName)
    {
        LevelName = levelName;
    }

    /// <summary>The current window's next action; the state machine moves on after it (NextButton calls both).</summary>
    public void OnNextClicked()
    {
        CurrentWindow?.NextAction();
    }

    /// <summary>The current window's back action, then the state machine goes back, closing the window.</summary>
    public void OnBackClicked()
    {
        CurrentWindow?.OnBackAction();
        MenuStateMachine.OnBackClicked();
    }

    /// <summary>
    /// Starts the race for the menu's game mode: matchmaking for its race type on the levels (the chosen one, if any;
    /// a friends guest takes the host's), offline when not online or in local game mode; once a room is found, the
    /// level's scene loads. False while a race is already starting.
    /// </summary>
    public bool TryToStartRace(bool online)
    {
        if (startingRace)
        {
            return false;
        }

        startingRace = true;
        var menu = MenuSceneController.Instance;
        var guest = MenuStateMachine.IsPlayWithFriendsState && !MenuStateMachine.IsPlayWithFriendsHost;
        var level = string.IsNullOrEmpty(LevelName) || guest ? null : LevelName;
        new MatchMaker(Levels, menu.GameMode.RaceType, level, !online || menu.IsLocalGameMode).Make(
            (application, levelName) =>
            {
                startingRace = false;
                LoadedLevel = levelName;
                SceneManager.LoadScene(Levels.IndexOf(levelName) + 1);
            },
            error =>
            {
                startingRace = false;
                Debug.LogError(error);
            });
        return true;
    }

    /// <summary>Hides the Next button, as a race starts.</summary>
    public void HideNextButton()
    {
        FindObjectOfType<NextButton>()?.gameObject.SetActive(false);
    }

    /// <summary>Sets the Next button's text to the given localization key's.</summary>
    public void UpdateNextButton(string localizationKey)
    {
        FindObjectOfType<NextButton>()?.UpdateText(localizationKey);
    }

    /// <summary>Makes the window current; it sets up the Next button.</summary>
    internal void Open(Window window)
    {
        windows.Remove(window);
        windows.Add(window);
        UpdateNextButton();
    }

    /// <summary>The current window, if any, sets up the Next button, if it is shown.</summary>
    internal void UpdateNextButton()
    {
        var nextButton = FindObjectOfType<NextButton>();
        var window = CurrentWindow;
        if (nextButton && window)
        {
            window.UpdateNextButton(nextButton);
        }
    }
}
