/*
 * Tests of rewards for a logged-in player: how each reward type shows in its item and how items
 * animate to counters or pop-ups. They also cover how chest windows grant rewards and set the menu
 * animator, the ad chest, the level indicator and its level-up rewards, the parameter descriptor,
 * and reward strings. The constructor builds an Icons object with named sprites, a reward item
 * prefab with its panels, the window parents, the menu flow and a next button. Items come from the
 * prefab through Item, and grants are checked in the profile after Reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DeadlyRun.Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Tools.Ads;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract.Menu;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace DeadlyRun.Tests;

/// <summary>Rewards, their items and windows, and the level indicator, for a logged-in player with the scene's Icons.</summary>
public class RewardTests : PlayerTest
{
    /// <summary>
    /// The source passed to each reward made in these tests.
    /// </summary>
    private const CurrencyItemType Src = CurrencyItemType.LevelUp;
    private readonly RewardItem itemPrefab;
    private readonly NextButton next;
    private readonly Animator menu;

    /// <summary>The reward type with the unlock window.</summary>
    private class Slot : KeyReward
    {
        public Slot() : base(1, Src) { }
        public override RewardType Type => RewardType.UnlockWeapon;
    }

    public RewardTests()
    {
        // Each texture carries the given name, which Shown reads back to tell the icons apart.
        static Sprite S(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
        var icons = Make<Icons>();
        foreach (var name in new[] { "coins", "teeth", "exp", "key" }) Set(icons, name, S(name));
        // One sprite per enum name in enum order, so a parameter's or weapon's sprite is named
        // after it.
        Set(icons, "parameters", Enum.GetNames<PlayerParam>().Select(S).ToList());
        Set(icons, "weaponHits", Enum.GetNames<PlayerItemType>().Select(S).ToList());
        var uiBuilder = Make<UIBuilder>();
        // Everything made in this block is an asset, kept out of the scene and instantiated later.
        using (Engine.CreateAssets())
        {
            Set(icons, "iconPrefab", new GameObject("Icon").AddComponent<Image>());
            Set(icons, "boosters", Enum.GetNames<BoosterType>().Select(n => new GameObject(n).AddComponent<PotionView>()).ToList());
            Set(uiBuilder, "backgroundButton", new GameObject("Back", typeof(Image)).AddComponent<Button>());
            var curve = AnimationCurve.Linear(0, 0, 1, 1);
            itemPrefab = Wire(Make<RewardItem>());
            foreach (var (field, value) in new (string, object)[] { ("animationDuration", 1f), ("scale", 2f), ("moveCurve", curve),
                ("scaleCurve", curve), ("fadeCurve", curve), ("rewardPopUp", Wire(Make<RewardPanel>())), ("unlockWeaponPopUp", Wire(Make<WeaponUnlockPanel>())) })
                Set(itemPrefab, field, value);
        }
        // Parents that windows find by name, the menu flow whose Animator receives
        // AnimationIsOver, and the next button whose text the windows set.
        new GameObject("ModalWindows");
        new GameObject("PopUpWindows");
        menu = Make<MenuFlowController>().GetComponent<Animator>();
        next = Wire(Make<NextButton>());
    }

    /// <summary>Gives each GameObject, Transform and UI field a child of its own, as the scene would.</summary>
    private static T Wire<T>(T component) where T : Component
    {
        // Stops at MonoBehaviour, so fields of each game base class are filled too. Only
        // non-public fields are read, and values already set are replaced.
        for (var t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var type = f.FieldType;
                // UI types are matched by namespace, so Text, Image, Button and Slider all
                // qualify.
                if (type != typeof(GameObject) && type != typeof(Transform) && type.Namespace != "UnityEngine.UI") continue;
                // Each child has a CanvasGroup and an Animator, which the fade and chain checks
                // read.
                var child = new GameObject(f.Name, typeof(CanvasGroup), typeof(Animator));
                child.transform.SetParent(component.transform, false);
                f.SetValue(component, type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type));
            }
        return component;
    }

    private static GameObject Field(Component owner, string name) => (GameObject)Get(owner, name);
    private static string Text(Component owner, string name) => ((Text)Get(owner, name)).text;

    private RewardItem Item(Reward reward)
    {
        // A new instance of the prefab per reward, initialized with true as its second argument.
        var item = Object.Instantiate(itemPrefab);
        item.Init(reward, true);
        return item;
    }

    private T Chest<T>() where T : RewardWindow
    {
        // The window is wired and given the item prefab, and it is shown before the test calls
        // Init.
        var window = Set(Wire(Make<T>()), "rewardPrefab", itemPrefab);
        window.Show();
        return window;
    }

    /// <summary>
    /// The reward's view is the first child that Init places under viewParent.
    /// </summary>
    private static GameObject View(RewardItem item) => Field(item, "viewParent").transform.GetChild(0).gameObject;

    /// <summary>
    /// Prints the view's sprite name, or the view's own name when it has no Image, followed by the
    /// bottom label. "teeth 5 Teeth" is the teeth icon with its amount; "Jump(Clone) " is a cloned
    /// potion view with an empty label.
    /// </summary>
    private static string Shown(RewardItem item) =>
        $"{View(item).GetComponent<Image>()?.sprite?.name ?? View(item).name} {Text(item, "bottomLabel")}";

    [Fact]
    public async Task RewardsShowTheirViewsAndReachTheProfile()
    {
        var rewards = new Reward[] { new CurrencyReward(CurrencyType.Teeth, 5, Src), new ExpReward(Src, 150), new KeyReward(2, Src),
            new BoosterReward(BoosterType.Jump, 3, Src), new ClothReward(Cloth(2).Model, Src), new WeaponReward(PlayerItemType.Disco, Src) };
        // Keys, exp and the cloth show their icons with empty labels, and the weapon shows its
        // name as both sprite and label.
        Assert.Equal(new[] { "teeth 5 Teeth", "exp ", "key ", "Jump(Clone) ", "top_hat ", "Disco Disco" }, rewards.Select(Item).Select(Shown));

        // Get grants each reward. After the reload, Disco follows Missile, Fish and Lego in the
        // weapon list.
        foreach (var reward in rewards) reward.Get();
        await Reload();

        var inventory = Profile.Inventory;
        Assert.Equal((5, 150, 3, 3, true), (Profile.Wallet[CurrencyType.Teeth], Profile.Level.ExpInfo.ExpValue, inventory.Keys, inventory.Chest[BoosterType.Jump], Cloth(2).IsOpened));
        Assert.Equal(new[] { PlayerItemType.Missile, PlayerItemType.Fish, PlayerItemType.Lego, PlayerItemType.Disco }, inventory.CurrentlyAvailableWeapons);
    }

    [Fact]
    public void ItemsFlyToTheirCounterGrowInPlaceOrOpenTheirPopUp()
    {
        // The teeth item flies to this counter, tagged Teeth at x 100.
        new GameObject("Counter") { tag = "Teeth" }.transform.position = new Vector3(100, 0);
        var items = new Reward[] { new CurrencyReward(CurrencyType.Teeth, 5, Src), new KeyReward(2, Src), new WeaponReward(PlayerItemType.Disco, Src), new Slot() }
            .Select(Item).ToList();
        var views = items.Select(i => Field(i, "viewParent").transform).ToList();

        Assert.Equal(new[] { 1.5, 1.6, 1, 2 }, items.Select(i => Math.Round(i.Animate(0.5f), 2)));
        // By 1.8 s the unlock panel holds the slot's view. 0.3 s later that panel is destroyed and
        // the reward panel is open.
        Engine.RunSeconds(1.8f);
        var unlock = Object.FindObjectOfType<WeaponUnlockPanel>();
        Assert.Equal(views[3].parent, Get(unlock, "viewHolder"));
        Engine.RunSeconds(0.3f);

        var panel = Object.FindObjectOfType<RewardPanel>();
        // The teeth view ends at its counter, hidden. The key view fades to alpha 0 at scale 2 and
        // sets ChainUnlock on its chains. The weapon view moves into the reward panel and sets the
        // weapon focus for the customize window.
        Assert.Equal((new Vector3(100, 0), false), (views[0].position, views[0].gameObject.activeSelf));
        Assert.Equal((0f, 2f, true), (views[1].GetComponent<CanvasGroup>().alpha, views[1].localScale.x,
            Field(items[1], "chains").GetComponent<Animator>().GetBool("ChainUnlock")));
        Assert.Equal(("Weapon", "Disco", PlayerItemType.Disco), (Text(panel, "title"), Text(panel, "bottomLabel"), CustomizeWindowState.FocusToWeapon));
        Assert.Equal((Get(panel, "viewHolder"), 2f), (views[2].parent, views[2].localScale.x));
        Assert.False(unlock);
    }

    [Fact]
    public void ChestAnimatesOnNextThenSignalsWithTheHudBlockedTillItClosesAndGrants()
    {
        var window = Chest<RewardWindow>();
        window.Init(new List<Reward> { new KeyReward(2, Src), new CurrencyReward(CurrencyType.CoinZ, 30, Src) });
        // Before any click the next button reads Claim, and both reward items are in the window.
        Assert.Equal(("Claim", 2), (Text(next, "nextText"), window.GetComponentsInChildren<RewardItem>().Length));

        var hud = MenuFlowController.Instance.MenuStateMachine;
        // After Next, AnimationIsOver is still false at 1.3 s and set at 1.5 s, and the HUD is
        // blocked meanwhile.
        next.OnClick();
        Engine.RunSeconds(1.3f);
        var early = menu.GetBool("AnimationIsOver");
        Engine.RunSeconds(0.2f);
        Assert.Equal((false, true, true), (early, menu.GetBool("AnimationIsOver"), hud.IsHudBlocked));
        // The rewards are granted, and closing unblocks the HUD one frame later.
        window.GetRewards();
        window.Close();
        Engine.RunFrame();
        Assert.Equal((false, 2, 30), (hud.IsHudBlocked, Profile.Inventory.Keys, Profile.Wallet[CurrencyType.CoinZ]));
    }

    [Theory]
    [InlineData(ShowResult.Finished)]
    [InlineData(ShowResult.Skipped)]
    public void ChestForAnAdOpensOnlyForAWatchedAdAndNextMovesOn(ShowResult result)
    {
        (Advertisement.Fill, Advertisement.NextResult) = (true, result);
        // The controller is made once per process, and later tests reuse it. Interstitials are
        // disabled so the video is the only ad shown.
        if (AdController.Video == null) new AdController();
        ((InterstitialAds)AdController.Interstitial).Disable();
        var window = Chest<RewardForAdvertisingWindow>();
        Wire(Field(window, "openedChest").AddComponent<RewardFader>());
        window.Init(new List<Reward> { new KeyReward(2, Src) });
        // Before the ad, Next reads Skip and the chest is closed.
        var closed = (Text(next, "nextText"), Field(window, "openedChest").activeSelf);

        // Only a finished ad opens the chest, sets Claim and adds the one item. A skipped ad
        // leaves the chest closed with no items.
        window.WatchAd();
        var watched = result == ShowResult.Finished;
        Assert.Equal((("Skip", false), watched ? "Claim" : "Skip", watched, watched ? 1 : 0),
            (closed, Text(next, "nextText"), Field(window, "openedChest").activeSelf, window.GetComponentsInChildren<RewardItem>().Length));
        // In both cases Next ends the animation within 1.5 s.
        next.OnClick();
        Engine.RunSeconds(1.5f);
        Assert.True(menu.GetBool("AnimationIsOver"));
    }

    [Fact]
    public async Task LevelIndicatorFollowsExpChangesAndLevelUpsThatPayTheirRewards()
    {
        var indicator = Set(Wire(Make<LevelIndicator>()), "rewardPrefab", itemPrefab);
        // Prints the level, the exp text, the bar value and the labels of the reward items under
        // the indicator.
        string Shown() => $"{Text(indicator, "levelText")} {Text(indicator, "expText")} {((Slider)Get(indicator, "progressBar")).value:0.##} " +
                          string.Join(",", indicator.GetComponentsInChildren<RewardItem>().Select(i => Text(i, "bottomLabel")));
        Engine.RunFrame();
        var start = Shown();
        Profile.Level.AddExp(50, Src);
        Engine.RunSeconds(1.1f);
        var same = Shown();
        Profile.Level.AddExp(100, Src);
        Engine.RunSeconds(2.1f);
        var up = Shown();
        Object.DestroyImmediate(indicator.gameObject);

        // Worked example: at 50 exp the bar is 50/100 = 0.5 of level 1. At 150 exp the level is 2
        // with bounds 100 to 300, so it shows 50/200 and a bar of 0.25, and the level-up reward
        // items appear.
        Assert.Equal(new[] { "Lv. 1 0/100 0 100 Coins,", "Lv. 1 50/100 0.5 100 Coins,", "Lv. 2 50/200 0.25 150 Coins,,Tobasco" }, new[] { start, same, up });
        // 500 more exp passes further levels. After the reload the wallet and keys hold what the
        // level-ups paid: 450 CoinZ and 2 keys.
        Profile.Level.AddExp(500, Src);
        await Reload();
        Assert.Equal((450, 2), (Profile.Wallet[CurrencyType.CoinZ], Profile.Inventory.Keys));
    }

    [Fact]
    public void ParameterDescriptorShowsIconDescriptionAndValueSignedByTheParameter()
    {
        var descriptor = Wire(Make<ParameterDescriptor>());
        string Shown(Effect effect)
        {
            descriptor.Init(effect);
            return $"{((Image)Get(descriptor, "icon")).sprite.name} {Text(descriptor, "description")} {Text(descriptor, "value")}";
        }

        // RecoveryTime 12.6 shows as -13%, rounded and signed negative for that parameter, while
        // Speed 20 shows as a positive 20%.
        Assert.Equal(new[] { "RecoveryTime Recovery time -13%", "Speed Run speed 20%" },
            new[] { new Effect(PlayerParam.RecoveryTime, 12.6f), new Effect(PlayerParam.Speed, 20) }.Select(Shown));
    }

    [Fact]
    public void CurrencyCastKeyAmountAndToString()
    {
        // Each currency maps to its reward type in enum order: coins, teeth, ticket.
        Assert.Equal(new[] { RewardType.Coins, RewardType.Teeth, RewardType.Ticket }, Enum.GetValues<CurrencyType>().Select(c => new CurrencyReward(c, 1, Src).Type));
        // HasAmount is false for exactly 1 key and true for 0 and 2.
        Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(n => new KeyReward(n, Src).HasAmount));
        // Rewards print as "[amount of Key]", "[Cloth#id]" and "[Weapon name]".
        Assert.Equal("[3 of Key] [Cloth#2] [Weapon Disco]", string.Join(" ", new Reward[] { new KeyReward(3, Src), new ClothReward(Cloth(2).Model, Src), new WeaponReward(PlayerItemType.Disco, Src) }));
    }
}
