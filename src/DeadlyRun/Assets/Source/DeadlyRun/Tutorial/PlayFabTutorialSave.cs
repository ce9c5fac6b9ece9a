/*
 * Plain tutorial-progress data; the default save is a new instance, so every count starts at zero.
 */
namespace DeadlyRun.Assets.Source.DeadlyRun.Tutorial
{
	using global::DeadlyRun.Tutorial;

	internal class PlayFabTutorialSave
	{
		public int MultiPlayed;
		public int ArenaPlayed;
		public int RacesDoneIncludingTutorial;
		public PlayerTutorial.TutorialState State;

		public static PlayFabTutorialSave GetDefoultSave()
		{
			return new PlayFabTutorialSave();
		}
	}
}
