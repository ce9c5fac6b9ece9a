namespace DeadlyRun.Assets.Source.DeadlyRun.Tutorial.Tools
{
    /// <summary>One step of a tutorial shade: the dimmed screen with one target lit and its hint.</summary>
    public enum TutorialShadeOptions
    {
        ChestsPreview,
        ChestsButton,
        ChestsWindow,
        ChestsClick,
        CollectChestRewardClick,
        PlayButton,
        WeaponryWindow,
        StartWeapons,
        Reroll,
        StartRace,
        PreCustomizeButton,
        CustomizeButton,
        CustomizeWindow,
        WeaponsHint,
        ForQuestsButton,
        InsideQuests,
        ForBoostersButton,
        InsideBoosters,
        ArenaButton,
        InsideArena,
        TicketShop,
        RaceArena,
        PrePwf,
        PwfButton,
        PwfWindow,
        PwfFindFriendHint,
        PwfWindowEnd
    }
}
