// Namespaces the windows, UIBuilder and MatchMaker import that hold none of this project's types: an import of a namespace
// that doesn't exist is an error, so each is declared here.
namespace DeadlyRun.Utils.Extensions
{
}

namespace DeadlyRun.Core.Social.Facebook
{
}

namespace DeadlyRun.UI.Windows.AdCenter
{
}

namespace DeadlyRun.UI.Windows.Levels
{
}

namespace DeadlyRun.UI.Windows.MainWindow
{
}

namespace DeadlyRun.UI.Windows.Store
{
}

namespace DeadlyRun.Core.Levels
{
}

namespace DeadlyRun.Game.Controller
{
}

namespace DeadlyRun.Game.Players.Clothes
{
}
