using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DeadlyRun.Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using GartaVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

/// <summary>Customizing and the clothes factory; each cloth but the tuxedo has a two-piece prefab.</summary>
public class CustomizeTests : PlayerTest
{
    private readonly Skeleton skeleton;

    public CustomizeTests()
    {
        skeleton = Make<Skeleton>();
        // Made inside CreateAssets, as prefabs rather than scene objects.
        using (Engine.CreateAssets())
            foreach (var cloth in AppConfig.ClothesConfig.clothes.Where(c => c.id != 6))
            {
                var prefab = Make<Cloth>();
                // The child makes every prefab two-piece; the factory test counts both pieces.
                Make<Cloth>().transform.SetParent(prefab.transform);
                // Registered under the config path without ".prefab", the key Resources.Load is
                // given.
                Engine.AddResource(cloth.path.Replace(".prefab", ""), prefab.gameObject);
            }
        Weapons();
    }

    internal static void Weapons() => Set(Make<WeaponsInfo>(), "weapons", Enumerable.Range(1, 5).Select(i => (PlayerItemType)i)
        .Select(t => new WeaponInfo { ItemType = t, Image = Sprite.Create(new Texture2D(1, 1) { name = t.ToString() }, default, default) }).ToList());

    /// <summary>Gives each empty serialized GameObject (inactive) or component field a child, as a scene would.</summary>
    internal static T Wire<T>(T owner) where T : Component
    {
        // Only non-public serialized fields still null are filled; set ones are kept.
        foreach (var f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(owner) == null))
        {
            var go = f.FieldType == typeof(GameObject);
            // Fields of other types, such as sprites or numbers, are left alone.
            if (!go && !f.FieldType.IsSubclassOf(typeof(Component))) continue;
            var child = new GameObject(f.Name, typeof(RectTransform));
            child.transform.SetParent(owner.transform, false);
            // GameObject fields get an inactive child, component fields an active one.
            child.SetActive(!go);
            // The child already has a RectTransform, so that type is reused; other new components
            // are wired in turn, filling nested fields too.
            f.SetValue(owner, go ? child : child.GetComponent(f.FieldType) ?? Wire(child.AddComponent(f.FieldType)));
        }
        return owner;
    }

    private CustomizeWindow Open(float aspect = 1.78f, CustomizeWindow.CustomizeTab tab = 0)
    {
        // The camera aspect decides how the clothes are sliced into plates.
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>().aspect = aspect;
        var window = Make<CustomizeWindow>();
        using (Engine.CreateAssets())
        {
            var plate = Make<CustomizePlate>();
            var tile = Wire(Make<CustomizeElement>());
            ((Component)Get(tile, "icon")).gameObject.SetActive(false);
            Set(Set(Set(window, "platePrefab", plate), "widePlatePrefab", plate), "elementPrefab", tile);
            Set(Set(window, "dotToggle", Make<DotMetaData>().gameObject.AddComponent<Toggle>()), "WeaponPanelPrefab", Wire(Make<WeaponPanel>()));
        }
        // The group comes from the carousel child Wire made.
        Set(Wire(window), "toggleGroup", ((Component)Get(window, "carousel")).GetComponent<ToggleGroup>());
        Set(Get(window, "weaponsScroll"), "content", Get(window, "weaponsContent"));
        window.Init(skeleton, tab, CustomizeWindowState.FocusToWeapon);
        return window;
    }

    private static CustomizeElement[] Tiles(CustomizeWindow window)
    {
        // Ten frames first, so tiles made over the following frames are counted.
        Engine.RunFrames(10);
        return window.GetComponentsInChildren<CustomizeElement>();
    }

    private string Worn()
    {
        Engine.RunFrame();
        // Ids of what the skeleton wears, in child order.
        return string.Join(",", skeleton.transform.Cast<Transform>().Select(t => t.GetComponent<Cloth>().data.id));
    }

    [Fact]
    public async Task CustomizeListsPreviewsBuysWearsTakesOffAndSaves()
    {
        Profile.Inventory.UnblockCloth(Cloth(2).Model);
        Profile.Costume.Wear(Cloth(1));
        CustomizeWindowState.FocusToWeapon = PlayerItemType.Lego;
        var window = Open(tab: CustomizeWindow.CustomizeTab.Weapons);
        var weapons = (Transform)Get(window, "weaponsContent");
        // Weapon 2 sits one unit right; with FocusToWeapon set to it the content must scroll to
        // (-1,0,0) to centre it.
        weapons.GetChild(2).localPosition = Vector3.right;
        window.OnClothesButtonClick();
        var (hat, shirt) = (Tiles(window)[1], Tiles(window)[2]);
        Assert.Equal((5, Vector3.left, true), (weapons.childCount, weapons.position, ((Component)Get(window, "clothesPanel")).gameObject.activeSelf));
        hat.OnClick();
        window.OnBuyClicked();
        // With no coins the hat is only previewed: worn as 2, not bought.
        Assert.Equal(("2", false), (Worn(), Cloth(2).Model.IsPurchased));
        hat.OnClick();
        // Clicking it again puts back what was worn.
        Assert.Equal("1", Worn());
        // Exactly the hat's price, so the wallet ends at 0.
        Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 300, CurrencyItemType.InApp, "_");
        hat.OnClick();
        window.OnBuyClicked();
        shirt.OnClick();
        window.OnEquipClicked();
        hat.OnClick();
        window.OnTakeOffClicked();
        Assert.Equal(("5", 0), (Worn(), Profile.Wallet[CurrencyType.CoinZ]));
        window.Close();
        // Cleared so Reload must read the costume from saved data.
        typeof(Profile).GetProperty("Costume").SetValue(null, null);
        var zombie = Make<Skeleton>();
        Set(Make<MenuSceneController>(), "zombie", zombie);
        Engine.RunFrame();
        await Reload();
        Assert.Equal(new[] { 5 }, Profile.Costume.CostumeIds);
        Assert.Equal(1, zombie.transform.childCount);
        // After a scene load the new zombie must be dressed too.
        Engine.RegisterScene(0, () => Set(Make<MenuSceneController>(), "zombie", zombie = Make<Skeleton>()));
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.RunFrames(2);
        Assert.Equal((zombie, 1), (MenuSceneController.Instance.Zombie, zombie.transform.childCount));
    }

    [Fact]
    public void FactoryTypesEachPieceAndFailsWithoutPrefab()
    {
        var glasses = ClothesFactory.CreateCloth(3);
        Assert.Equal((3, 2), (glasses.data.id, glasses.GetComponentsInChildren<Cloth>().Count(c => c.data.clothType == ClothType.Glasses)));
        Assert.Null(ClothesFactory.CreateCloth(6));
        Assert.Contains("Cloth not found", Engine.Logs);
    }

    [Theory]
    [InlineData(1.78f, "9,0,2")]
    [InlineData(1.33f, "6,0,6,0")]
    public void ClothesAreOrderedAndSlicedInNinesOrWiderSixes(float aspect, string counts)
    {
        var clothes = AppConfig.ClothesConfig.clothes;
        clothes.Reverse();
        // Ids 10 to 23 added with an icon, after reversing, so the order check proves the window
        // sorts.
        clothes.AddRange(Enumerable.Range(10, 14).Select(id => new ClothData { id = id, iconPath = "Icons/cap" }));
        // A free tuxedo.
        Cloth(6).price = 0;
        foreach (var id in new[] { 2, 6 }) Profile.Inventory.UnblockCloth(Cloth(id).Model);
        var window = Open(aspect);
        var plates = window.GetComponentsInChildren<CustomizePlate>();
        plates[2].GetComponent<Toggle>().isOn = true;
        Assert.Equal("1,2,5,6,10,11", string.Join(",", Tiles(window).Take(6).Select(t => t.Cloth.id)));
        Assert.Equal((counts, plates.Length), (string.Join(",", plates.Select(p => p.Count)), ((Component)Get(window, "dotTogglesGroup")).transform.childCount));
    }
}
