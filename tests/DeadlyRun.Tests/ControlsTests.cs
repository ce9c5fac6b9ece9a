using System.Linq;
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    public class ControlsTests : PlayerTest
    {
        [Fact]
        public void TutorialObjectHidesOnceTheRaceTutorialIsComplete()
        {
            Assert.True(Make<TutorialObject>().gameObject.activeSelf);
            Profile.Tutorial.OnRaceTutorialSkip();
            // A new object reads the tutorial state as it is made.
            Assert.False(Make<TutorialObject>().gameObject.activeSelf);
        }

        [Fact]
        public async Task LanguageSwitcherListsTheLanguagesAndWritesTheChosenOne()
        {
            var dropdown = Make<LanguageSwitcher>().GetComponent<Dropdown>();
            // The options appear only after a frame.
            Engine.RunFrame();
            Assert.Equal(new[] { "English", "Russian" }, dropdown.options.Select(o => o.text));
            Assert.Equal(0, dropdown.value);

            dropdown.value = 1;
            Assert.Equal(Language.Russian, L10n.CurrentLanguage);
            // Reloading proves the choice reached the saved profile, not only L10n.
            await Reload();
            Assert.Equal(Language.Russian, Profile.Data.Language);
        }

        [Fact]
        public void PriceGroupShowsTheCoinIconForCoinZAndTheTeethIconOtherwise()
        {
            var group = Make<PriceGroup>();
            var icon = group.gameObject.AddComponent<Image>();
            var value = new GameObject("Value").AddComponent<Text>();
            var coins = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var teeth = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            // Set returns its object, so the four fields chain onto the group.
            Set(Set(Set(Set(group, "icon", icon), "value", value), "coinsIcon", coins), "teethIcon", teeth);

            group.Init(CurrencyType.CoinZ, 300);
            Assert.Equal((coins, "300"), (icon.sprite, value.text));
            group.Init(CurrencyType.Tickets, 5);
            Assert.Equal((teeth, "5"), (icon.sprite, value.text));
        }
    }
}
