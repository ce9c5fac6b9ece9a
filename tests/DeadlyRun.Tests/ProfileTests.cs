/*
 * Round-trip tests for the player profile. Each test changes currencies, keys, boosters, clothes,
 * costume, tutorial flags or race counts on a fresh player. It then logs in again through the
 * back-end session and checks the reloaded values. PlayerTest's constructor sets up that fresh
 * player, so each test starts from an empty profile. Reload is the step that shows the changes
 * were saved and not only held in memory. A last theory checks how an experience total maps to a
 * level and its bounds.
 */
using System.Threading.Tasks;
using DeadlyRun.Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Core.Players.Wallet;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.PlayFabIntegration;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Each test plays a new player: the device's storage is cleared, so the back-end session's login on start makes
    /// a new player and loads an empty profile.
    /// </summary>
    public abstract class PlayerTest : EngineTest
    {
        /// <summary>
        /// The order is needed: storage is cleared before the manager exists, and the frame then
        /// runs the start-up login against empty storage. The configs are loaded first because
        /// tests look clothes up in them.
        /// </summary>
        protected PlayerTest()
        {
            PlayerPrefs.DeleteAll();
            AppConfig.LoadFromResouces();
            Make<PlayFabManager>();
            Engine.RunFrame();
        }

        /// <summary>Logs in again with the user name kept on the device, loading the profile from the back end.</summary>
        protected static Task Reload() => PlayFabManager.Instance.LogIn();

        /// <summary>
        /// Finds the cloth by id in the loaded clothes config. List.Find returns null when no entry
        /// has that id, so a wrong id fails later with a null reference, not here.
        /// </summary>
        protected static ClothData Cloth(int id) => AppConfig.ClothesConfig.clothes.Find(c => c.id == id);
    }

    public class ProfileTests : PlayerTest
    {
        [Fact]
        public async Task CurrenciesKeysAndBoostersAreSavedAndLoadedBack()
        {
            // The source and price string go to the wallet with the amount, but only the amount is
            // checked after the reload.
            Profile.Wallet.AddCurrency(CurrencyType.Teeth, 7, CurrencyItemType.InApp, "0.99");
            Profile.Inventory.AddKeys(2, CurrencyItemType.Tutorial);
            Profile.Inventory.Chest.AddBooster(BoosterType.Jump, 3, CurrencyItemType.Tutorial);

            await Reload();

            // CoinZ is read too, to show that adding Teeth changed no other currency.
            Assert.Equal((7, 0), (Profile.Wallet[CurrencyType.Teeth], Profile.Wallet[CurrencyType.CoinZ]));
            Assert.Equal(2, Profile.Inventory.Keys);
            Assert.Equal((3, 0), (Profile.Inventory.Chest[BoosterType.Jump], Profile.Inventory.Chest[BoosterType.Speed]));
        }

        [Fact]
        public async Task ClothesAndCostumeAreSavedAndLoadedBack()
        {
            var topHat = Cloth(2);
            Profile.Inventory.UnblockCloth(topHat.Model);
            // Unblocking sets the open-animation flag and marking it shown clears it. The reload
            // below checks that the cleared flag was saved.
            Assert.True(topHat.Model.NeedShowOpenAnimation);
            Profile.Inventory.OnOpenAnimationShown(topHat.Model);
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 300, CurrencyItemType.InApp, "_");
            // After the reload the wallet reads 0, so buying this cloth spent exactly the 300
            // CoinZ added.
            Assert.Equal(ItemBoughtResult.Success, Profile.Wallet.BuyCloth(2));
            // Wearing 1, 2 and 5 and then taking 5 off leaves id 2 in the hat slot and no shirt,
            // as the asserts expect. SaveCostume is the explicit step that stores the costume
            // before the reload.
            Profile.Costume.Wear(Cloth(1));
            Profile.Costume.Wear(topHat);
            Profile.Costume.Wear(Cloth(5));
            Profile.Costume.TakeOff(Cloth(5));
            Profile.Costume.SaveCostume();

            await Reload();

            Assert.True(Cloth(2).Model.IsPurchased);
            Assert.False(Cloth(2).Model.NeedShowOpenAnimation);
            Assert.Equal(0, Profile.Wallet[CurrencyType.CoinZ]);
            Assert.Equal(2, Profile.Costume.GetWearedCloth(ClothType.Hat));
            Assert.False(Profile.Costume.HasClothOfType(ClothType.Shirt));
        }

        [Fact]
        public async Task TutorialFlagsAndQuestsAreSavedAndLoadedBack()
        {
            var tutorial = Profile.Tutorial;
            Assert.False(tutorial.IsRaceTutorialComplete);
            tutorial.OnRaceTutorialSkip();
            tutorial.OnChestTutorialComplete();
            tutorial.OnWeponryWindowTutorialComplete();
            tutorial.OnCustomizeTutorialComplete();
            tutorial.OnQuestsTutorialComplete();
            // Boosters in a race stay off after the other tutorial steps, until the boosters step
            // itself completes.
            Assert.False(tutorial.ShowBoostersInRace);
            tutorial.OnBoostersTutorialComplete();
            // Two finished races, of which only the one with argument 1 counts as a win, as the
            // (2, 1) check after the reload shows.
            Profile.Quests.FinishRace(1);
            Profile.Quests.FinishRace(4);

            await Reload();

            tutorial = Profile.Tutorial;
            // A skipped race tutorial reads as complete after the reload, and the arena tutorial
            // is available until its own step completes.
            Assert.True(tutorial.IsRaceTutorialComplete && tutorial.ShowBoostersInRace && tutorial.IsArenaTutorialAvailable);
            tutorial.OnArenaTutorialComplete();
            Assert.False(tutorial.IsArenaTutorialAvailable);
            Assert.Equal((2, 1), (Profile.Quests.RacesFinished, Profile.Quests.Wins));
        }

        [Theory]
        [InlineData(0, 1, 0, 100)]
        [InlineData(99, 1, 0, 100)]
        [InlineData(100, 2, 100, 300)]
        [InlineData(300, 3, 300, 600)]
        public void LevelBoundsGrowBy100ExpALevel(int exp, int level, int lower, int upper)
        {
            // Worked example: 300 exp gives level 3 with bounds 300 to 600. The level spans grow
            // 100, 200, 300, so level 2 starts at 100 and level 3 at 300.
            var info = new ExpInfo(exp);
            Assert.Equal((level, lower, upper), (info.Level, info.LevelLowerBound, info.LevelUpperBound));
        }
    }
}
