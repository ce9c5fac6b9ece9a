/// <summary>
/// A Window subtype that adds no members of its own.
/// </summary>
public class NoAdsPopUpWindow : DeadlyRun.UI.Window
{
}
