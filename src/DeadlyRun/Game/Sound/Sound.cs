// StomachIndicator names this namespace; the game's sound types that lived in it are not in this project.
namespace DeadlyRun.Game.Sound
{
}
