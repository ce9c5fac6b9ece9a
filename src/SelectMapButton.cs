/*
 * Shows the currently selected level name on a button, falling back to "Random map" when none is
 * set, and pushes that name to the own lobby player. Clicks open level selection unless the HUD is
 * blocked.
 */
using DeadlyRun;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Utils;
using DeadlyRun.UI.States;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class SelectMapButton : MonoBehaviour
{
    string level = string.Empty; //cache
    [SerializeField]
    Text mapName;

    [UsedImplicitly]
    void Awake()
    {
        // Names containing Level0 trigger SelectLevel(null) before the name is read below.
        if (MenuFlowController.LevelName != null && MenuFlowController.LevelName.Contains("Level0"))
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.SelectLevel(null);
        }

        var newLevel = string.IsNullOrEmpty(MenuFlowController.LevelName) ? "Random map" : MenuFlowController.LevelName;
        if(level != newLevel)
        {
            level = newLevel;
            mapName.text = level;
            PlayFabLobbyController.Instance.Own.UpdateLevelName(level);
        }
    }

    [UsedImplicitly]
    public void OnClick()
    {
        if (!GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsHudBlocked)
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnSelectLevelClicked();
        }
    }
}
