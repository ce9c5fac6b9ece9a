// UIBuilder.CreateExitPopUp names ExitWindow, whose file stays out of the build until issue #9 (step 8) because it
// needs the race scene's types. Until then this plain window stands in for it; step 8 deletes this file.
namespace DeadlyRun.UI.Windows.Abstract
{
    public class ExitWindow : Window
    {
    }
}
