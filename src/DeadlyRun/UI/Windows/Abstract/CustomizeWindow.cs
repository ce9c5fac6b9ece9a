/*
 * Runs the customization screen, which has a clothes tab and a weapons tab. Init stores the
 * character skeleton and builds the clothes list; when asked for the weapons tab it switches to it
 * and builds the weapon panels on demand. Clothes are filtered and sorted, then split into plates
 * of 9 or 6 tiles. Each plate's tiles are created lazily, one per frame, when the carousel shows
 * that plate. Clicking a tile previews it on the skeleton and opens a bottom panel whose buttons
 * buy, equip, take off or explain a locked item. Deselecting, switching tabs, clicking outside or
 * closing puts the saved costume back on the skeleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GartaVel;
using DeadlyRun.Assets.Source.Tools;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Wallet;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Clothes;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.Windows.AdCenter;
using DeadlyRun.UI.Windows.MainWindow;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class CustomizeWindow : Window
    {
        /// <summary>
        /// Sets the skeleton that every preview and take-off acts on, so it must run before any
        /// tile is clicked. Only a Weapons start tab changes buttons and panels here. focusToWeapon
        /// picks the weapon panel to scroll to.
        /// </summary>
        public void Init(Skeleton skeleton, CustomizeTab startCustomizeTab, PlayerItemType focusToWeapon)
        {
            this.skeleton = skeleton;

            LoadClothes();

            if (startCustomizeTab == CustomizeTab.Weapons)
            {
                clothesButton.interactable = true;
                weaponsButton.interactable = false;
                clothesPanel.gameObject.SetActive(false);
                clothesPanel.FadeOut();
                // weaponsLoaded ensures the weapon panels are built at most once, even when the
                // tab is opened again.
                if (weaponsLoaded == false)
                {
                    LoadWeapons(focusToWeapon);
                }
                weaponsPanel.gameObject.SetActive(true);
                weaponsPanel.FadeIn();
            }
        }

        private void LoadWeapons(PlayerItemType focusToWeapon)
        {
            WeaponPanel targetPanel = null;
            // Creates one panel per weapon in configuration order and remembers the one whose item
            // type matches the focus; with no match, no scrolling happens.
            foreach (var weapon in WeaponsInfo.Instance.Weapons)
            {
                var panel = Instantiate(WeaponPanelPrefab);
                panel.transform.SetParent(weaponsContent, false);
                panel.Init(weapon);
                if (focusToWeapon == weapon.ItemType)
                {
                    targetPanel = panel;
                }
            }
            if (targetPanel != null)
            {
                // Centering on the focused panel runs after a 0.1 s delay rather than right after
                // the panels are parented.
                DOVirtual.DelayedCall(.1f, () =>
                {
                    weaponsScroll.CenterOnItem(targetPanel.transform as RectTransform);
                });
            }

            weaponsLoaded = true;
        }

        private void LoadClothes()
        {

            // The list is built in three passes. The first drops items without a model. The second
            // keeps non-default items and opened default items, because && binds tighter than ||.
            // The third sorts opened items first (false sorts before true), then by cloth type,
            // then non-premium before premium, then by ascending price.
            clothes = AppConfig.ClothesConfig.clothes.Where(cloth => cloth.Model != null).ToList();
            clothes = clothes.Where(cloth => cloth.isDefault == false || cloth.isDefault && cloth.IsOpened).ToList();
            clothes =
                clothes.OrderBy(data => !data.IsOpened)
                    .ThenBy(data => data.clothType)
                    .ThenBy(data => data.premium)
                    .ThenBy(data => data.price).ToList();

            // InitList reads clothes, so the filtered list must be assigned first.
            InitList();

            isInitialized = true;
        }

        private void InitList()
        {

            CustomizePlate currentPlate = null;
            // Most aspect ratios use 9 tiles per plate; 16:10, 4:3 and 3:2 use 6 tiles and the
            // wide plate prefab.
            itemsPerScreen = 9;
            var plate = platePrefab;
            if (ScreenUtils.AspectRatio == AspectRatio._16x10 || ScreenUtils.AspectRatio == AspectRatio._4x3 || ScreenUtils.AspectRatio == AspectRatio._3x2)
            {
                itemsPerScreen = 6;
                plate = widePlatePrefab;
            }

            // Creates only the empty plates and their matching dots, one per itemsPerScreen items.
            // For example, 20 items at 9 per plate start plates at i = 0, 9 and 18, giving plates
            // 0, 1 and 2. The tiles are added later by LoadIconsOnPlate.
            for (var i = 0; i < clothes.Count; i++)
            {
                if (i % itemsPerScreen == 0)
                {
                    currentPlate = Instantiate(plate);
                    currentPlate.transform.SetParent(clothesContent, false);
                    // The plate and its dot carry the same index in DotMetaData, which
                    // OnPlateSelectionChanged uses to index plates and dotToggles.
                    currentPlate.GetComponent<DotMetaData>().Number = i / itemsPerScreen;
                    var toggle = currentPlate.GetComponent<Toggle>();
                    toggle.group = toggleGroup;
                    plates.Add(currentPlate);

                    var dot = Instantiate(dotToggle);
                    dot.GetComponent<DotMetaData>().Number = i / itemsPerScreen;
                    dot.transform.SetParent(dotTogglesGroup.transform, false);
                    dot.group = dotTogglesGroup;
                    dotToggles.Add(dot);

                    // The first plate and its dot start selected.
                    if (i == 0)
                    {
                        toggle.isOn = true;
                        dot.isOn = true;
                    }
                }
            }

            carousel.enabled = true;

            // With a single plate the dots are hidden and the selection handler is not subscribed;
            // only plate 0 is then filled, by the call below.
            if (dotToggles.Count == 1)
            {
                dotTogglesGroup.gameObject.SetActive(false);
            }
            else
            {
                carousel.LevelSelectionChanged += OnPlateSelectionChanged;
            }

            StartCoroutine(LoadIconsOnPlate(0));
        }

        private void OnPlateSelectionChanged(MetaData metaData)
        {
            // The cast expects the carousel to report the DotMetaData set on the plates; Number
            // indexes both plates and dotToggles.
            DotMetaData selectedPlate = (DotMetaData) metaData;
            int plateNumber = selectedPlate.Number;
            StartCoroutine(LoadIconsOnPlate(plateNumber));
            dotToggles[plateNumber].isOn = true;
        }

        /// <summary>
        /// Fills one plate with its tiles, one tile per frame. A plate whose Count is not zero is
        /// skipped, so revisiting a plate does not duplicate its tiles. For example, with 9 per
        /// plate, plate 2 covers indexes 18 to 26, clipped to clothes.Count, so with 20 items it
        /// covers only 18 and 19.
        /// </summary>
        private IEnumerator LoadIconsOnPlate(int plateNumber)
        {
            var customizePlate = plates[plateNumber];

            if (customizePlate.Count != 0)
            {
                yield break;
            }

            var costume = Profile.Costume;

            for (var i = plateNumber * itemsPerScreen; i < Mathf.Min((plateNumber + 1) * itemsPerScreen, clothes.Count); i++)
            {
                var clothData = clothes[i];
                var element = Instantiate(elementPrefab);
                customizePlate.Place(element);
                element.Init(clothData);
                // A tile whose id matches the item the saved costume wears for its type shows the
                // hanger.
                if (costume.GetWearedCloth(clothData.clothType) == clothData.id)
                {
                    element.DressUp();
                }
                elements.Add(element);
                // All tiles share OnElementClicked. elements keeps every created tile so
                // WearSelectedAndHide can find the one currently worn.
                element.ElementClicked += OnElementClicked;
                element.LoadIcon();
                yield return null;
            }
        }

        [UsedImplicitly]
        public void OnClosedBuyClicked()
        {
            Messages.Instance.Show(L10n.Localize("You can unlock new clothes in chests"));
        }

        [UsedImplicitly]
        public void OnBuyClicked()
        {
            var clothData = selected.Cloth;
            // On any result other than Success nothing changes: the tile stays selected and the
            // bottom panel stays shown.
            var buyResult = Profile.Wallet.BuyCloth(clothData.id);
            if (buyResult != ItemBoughtResult.Success)
            {
                return;
            }
            HideBottomPanel();
            selected.Deselect();
            selected.RemovePrice();
            // analyticsAction holds the last action taken; it starts as ClosedWithoutActions.
            analyticsAction = Analytics.CustomizeWindowAction.BuyNFit;
            WearSelectedAndHide();
        }

        [UsedImplicitly]
        public void OnEquipClicked()
        {
            HideBottomPanel();
            analyticsAction = Analytics.CustomizeWindowAction.FitClothes;
            WearSelectedAndHide();
        }

        [UsedImplicitly]
        public void OnTakeOffClicked()
        {
            // The item is removed from both the preview and the saved costume. selected is
            // cleared, so a later RemoveSelected does not dress this item back.
            HideBottomPanel();
            var clothData = selected.Cloth;
            selected.Deselect();
            selected.TakeOff();
            selected = null;
            skeleton.RemoveClothFromSkeleton(clothData.clothType);
            Profile.Costume.TakeOff(clothData);
        }

        /// <summary>
        /// Requires selected to be set. The worn tile of the same type is found by matching ids
        /// against the saved costume before Wear updates it, so the old hanger is taken off and the
        /// new one shown. The skeleton already shows the item from the click preview, so only the
        /// costume record changes here.
        /// </summary>
        private void WearSelectedAndHide()
        {
            selected.Deselect();
            var ids = Profile.Costume.CostumeIds;

            var worn = elements.FirstOrDefault(element => ids.Contains(element.Cloth.id) && element.Cloth.clothType == selected.Cloth.clothType);
            worn?.TakeOff();
            selected.DressUp();
            Profile.Costume.Wear(selected.Cloth);
            selected = null;
        }

        /// <summary>
        /// Clicking a new tile undoes the old selection. The saved cloth is restored only when the
        /// old tile is of a different type, since the new preview replaces that type anyway: a hat
        /// then another hat passes false, and a hat then a shirt passes true. Clicking the selected
        /// tile again deselects it and restores the saved cloth.
        /// </summary>
        private void OnElementClicked(CustomizeElement customizeElement)
        {
            HideBottomPanel();
            if (selected != customizeElement)
            {
                var clothData = customizeElement.Cloth;
                RemoveSelected(selected?.Cloth.clothType != clothData.clothType);
                selected = customizeElement;
                customizeElement.Select();
                ShowOnBottomPanel(customizeElement);
                Dress(clothData.id, true);
            }
            else
            {
                RemoveSelected(true);
            }
        }

        /// <summary>
        /// Hides the panel and all four action buttons so that ShowOnBottomPanel can turn exactly
        /// one back on.
        /// </summary>
        private void HideBottomPanel()
        {
            bottomGroup.SetActive(false);
            equipButton.gameObject.SetActive(false);
            takeOffButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
            closedButton.gameObject.SetActive(false);
        }

        private void ShowOnBottomPanel(CustomizeElement customizeElement)
        {
            var clothData = customizeElement.Cloth;
            bottomGroup.SetActive(true);
            bottomIcon.sprite = clothData.Icon;
            bottomText.text = clothData.name;

            // Exactly one button is shown. A locked item gets the info button. A purchased item
            // gets take off if the saved costume wears it, or equip otherwise. Any other item gets
            // buy.
            if (customizeElement.Locked)
            {
                closedButton.gameObject.SetActive(true);
            } else if (clothData.Model.IsPurchased)
            {
                if (Profile.Costume.CostumeIds.Contains(clothData.id))
                {
                    takeOffButton.gameObject.SetActive(true);
                }
                else
                {
                    equipButton.gameObject.SetActive(true);
                }
            } else
            {
                buyButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Builds a fresh cloth for the id and replaces whatever the skeleton wears of that type.
        /// </summary>
        private void Dress(int id, bool preview)
        {
            var cloth = ClothesFactory.CreateCloth(id);
            skeleton.RemoveClothFromSkeleton(cloth.data.clothType);  
            skeleton.AttachToSkeleton(cloth);
        }

        /// <summary>
        /// Undoes the preview of the selected tile. It deselects the tile and strips its type from
        /// the skeleton. When asked, and if the saved costume has that type, it dresses the saved
        /// item back. Does nothing when no tile is selected.
        /// </summary>
        private void RemoveSelected(bool restoreSavedCloth)
        {
            if (selected == null)
            {
               return;
            }
            selected.Deselect();
            var clothType = selected.Cloth.clothType;
            skeleton.RemoveClothFromSkeleton(clothType);

            if (restoreSavedCloth && Profile.Costume.HasClothOfType(clothType))
            {
                Dress(Profile.Costume.GetWearedCloth(clothType), false);
            }

            selected = null;
        }

        /// <summary>
        /// dotToggles and plates are indexed by plate number; elements holds tiles in creation
        /// order.
        /// </summary>
        private readonly List<UnityEngine.UI.Toggle> dotToggles = new List<Toggle>();
        private readonly List<CustomizeElement> elements = new List<CustomizeElement>();
        private Analytics.CustomizeWindowAction analyticsAction = Analytics.CustomizeWindowAction.ClosedWithoutActions;
        private readonly List<CustomizePlate> plates = new List<CustomizePlate>();
        public override void OnOutsideClick()
        {
            RemoveSelected(true);
        }

        /// <summary>
        /// Restores the saved costume on the skeleton before saving, so a preview that was never
        /// confirmed is not left on the skeleton.
        /// </summary>
        protected override void BeforeDestroy()
        {
            RemoveSelected(true);
            Profile.Costume.SaveCostume();
        }

        [UsedImplicitly]
        public void OnClothesButtonClick()
        {
            // The active tab's button is made non-interactable and the other one interactable.
            clothesButton.interactable = false;
            weaponsButton.interactable = true;
            clothesPanel.gameObject.SetActive(true);
            clothesPanel.FadeIn();
            weaponsPanel.FadeOut();
        }

        [UsedImplicitly]
        public void OnWeaponsButtonClick()
        {
            clothesButton.interactable = true;
            weaponsButton.interactable = false;
            clothesPanel.FadeOut();
            if (weaponsLoaded == false)
            {
                LoadWeapons(PlayerItemType.None);
            }
            weaponsPanel.gameObject.SetActive(true);
            // Leaving the clothes tab drops any preview and hides the clothes bottom panel.
            RemoveSelected(true);
            HideBottomPanel();
            weaponsPanel.FadeIn();
        }

        public enum CustomizeTab
        {
            Clothes,
            Weapons
        }

        [SerializeField]
        [EditorAssigned]
        private Button clothesButton;

        [SerializeField]
        [EditorAssigned]
        private Button weaponsButton;

        [SerializeField]
        [EditorAssigned]
        private SideFader clothesPanel;

        [SerializeField]
        [EditorAssigned]
        private SideFader weaponsPanel;

        [SerializeField]
        [EditorAssigned]
        private ScrollRectEnsureVisible weaponsScroll;

        [SerializeField]
        [EditorAssigned]
        private GameObject bottomGroup;

        [SerializeField]
        [EditorAssigned]
        private Image bottomIcon;

        [SerializeField]
        [EditorAssigned]
        private Text bottomText;

        [SerializeField]
        [EditorAssigned]
        private Button buyButton;

        [SerializeField]
        [EditorAssigned]
        private CarouselToggler carousel;

        [SerializeField]
        [EditorAssigned]
        private Button closedButton;

        /// <summary>
        /// Filtered and sorted list; item i sits on plate i / itemsPerScreen.
        /// </summary>
        private List<ClothData> clothes;

        [SerializeField]
        [EditorAssigned]
        private RectTransform clothesContent;

        [SerializeField]
        [EditorAssigned]
        private RectTransform weaponsContent;

        [SerializeField]
        [EditorAssigned]
        private UnityEngine.UI.Toggle dotToggle;

        [SerializeField]
        [EditorAssigned]
        private ToggleGroup dotTogglesGroup;

        [SerializeField]
        [EditorAssigned]
        private CustomizeElement elementPrefab;

        [SerializeField]
        [EditorAssigned]
        private Button equipButton;

        private bool isInitialized;

        /// <summary>
        /// Set to 9 or 6 in InitList; LoadIconsOnPlate uses it to map a plate number to its range
        /// in clothes.
        /// </summary>
        private int itemsPerScreen;

        [SerializeField]
        [EditorAssigned]
        private CustomizePlate platePrefab;

        /// <summary>
        /// The tile currently being previewed, or null when none is.
        /// </summary>
        private CustomizeElement selected;

        private Skeleton skeleton;

        [SerializeField]
        [EditorAssigned]
        private Button takeOffButton;

        [SerializeField]
        [EditorAssigned]
        private ToggleGroup toggleGroup;

        [SerializeField]
        [EditorAssigned]
        private CustomizePlate widePlatePrefab;
        [SerializeField]
        [EditorAssigned]
        private WeaponPanel WeaponPanelPrefab;

        /// <summary>
        /// Set by LoadWeapons so that weapon panels are built only once per window.
        /// </summary>
        private bool weaponsLoaded;
    }
}
