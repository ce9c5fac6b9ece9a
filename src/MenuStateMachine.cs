using DeadlyRun.Analytics;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu's navigation over its Animator: each call sets the trigger of its name (SetAnimationIsOverTrigger
/// sets AnimationIsOver), and the Animator's transitions follow. It keeps what the screens it leads to read.
/// </summary>
public class MenuStateMachine
{
    private readonly Animator animator;
    private readonly MenuFlowController flow;

    public MenuStateMachine(Animator animator, MenuFlowController flow)
    {
        this.animator = animator;
        this.flow = flow;
    }

    /// <summary>While blocked, HUD buttons such as the map choice ignore clicks.</summary>
    public bool IsHudBlocked { get; private set; }

    /// <summary>The currency of the last bank click, for the bank to open on.</summary>
    public CurrencyType BankCurrency { get; private set; }

    /// <summary>The race type of the last game mode hint asked for.</summary>
    public RaceType GameModeHint { get; private set; }

    /// <summary>The menu is set up for a race with friends.</summary>
    public bool IsPlayWithFriendsState => GameGlobalMonoBehaviour<MenuSceneController>.Instance?.GameMode is FriendsMode;

    /// <summary>In a race with friends, the player hosts it: no friend's lobby is joined.</summary>
    public bool IsPlayWithFriendsHost => IsPlayWithFriendsState && PlayFabLobbyController.Instance.Foreign == null;

    public void BlockHud() => IsHudBlocked = true;

    public void UnblockHud() => IsHudBlocked = false;

    /// <summary>Moves on, unless the current window's next action could not run.</summary>
    public void OnNextClicked()
    {
        if (flow.CurrentWindow?.OnNextClickedActionPerformed != false)
        {
            Set(nameof(OnNextClicked));
        }
    }

    /// <summary>Closes the current window and goes back.</summary>
    public void OnBackClicked()
    {
        flow.CurrentWindow?.Close();
        Set(nameof(OnBackClicked));
    }

    public void OnBankClicked(CurrencyType currency)
    {
        BankCurrency = currency;
        Set(nameof(OnBankClicked));
    }

    public void OnExitClicked() => Set(nameof(OnExitClicked));

    /// <summary>Back from the race: the menu scene loads again.</summary>
    public void OnRaceComplete()
    {
        Set(nameof(OnRaceComplete));
        SceneManager.LoadScene(0);
    }

    public void OnSelectLevelClicked() => Set(nameof(OnSelectLevelClicked));

    /// <summary>Clears a pending ReturnToLevelSelection, so the menu doesn't go back to the level choice.</summary>
    public void ResetReturnToLevelSelection() => animator.ResetTrigger("ReturnToLevelSelection");

    public void SetAnimationIsOverTrigger() => Set("AnimationIsOver");

    public void ShowGameModeHintPopUp(RaceType type)
    {
        GameModeHint = type;
        Set(nameof(ShowGameModeHintPopUp));
    }

    public void ShowLobbyDisconectedPopUp() => Set(nameof(ShowLobbyDisconectedPopUp));

    public void ShowMessagePopUp() => Set(nameof(ShowMessagePopUp));

    public void ShowUnlockWeponSlotPopUp() => Set(nameof(ShowUnlockWeponSlotPopUp));

    private void Set(string trigger) => animator.SetTrigger(trigger);
}
