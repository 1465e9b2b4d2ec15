/*
 * Shows a starter-pack bundle offer for the store id passed in. It fills a caretaker portrait,
 * star row and skill list plus coin and gem cells from the store's bundle entries, then starts
 * looping glow-rotation and star-twinkle tweens. Init must run before ShowPopup, because it caches
 * the controllers, services and icon atlas that ShowPopup reads. _starterPack, set in ShowPopup,
 * drives the countdown that Update refreshes each frame, and _isShowingInfo switches between the
 * package cells and the skill panel. The button handlers ignore input while the show or hide
 * animation plays, and closing kills both sequences once the hide animation ends.
 */
using System;
using System.Collections.Generic;
using Core.Util;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using static LORVAFEN.UI.UIConfig;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;

public class StarterPackPopup : Popup
{
    /// <summary>
    /// Key in the ShowPopup parameter dictionary; its value must be a boxed int store id, because a
    /// missing key or another type throws at the lookup and cast.
    /// </summary>
    public const string IapStoreIdKey = "iap_store_id";

    /// <summary>
    /// Matched against FeaturedConfig.Name in SetFeaturedColors, so the entries set in the
    /// Inspector must use these exact strings or the theme colours stay unchanged.
    /// </summary>
    private const string FeaturedColorPurple = "Purple";
    private const string FeaturedColorOrange = "Orange";

    public TitleContainer TitleContainer;
    public Text TextRemainTime;

    public Text TextCaretakerName;
    public BetterTextOutline TextOutlineCaretakerName;
    public Image[] ImageStarArray;

    public Image ImageFeaturedBg;
    public Image ImageFeaturedPattern;
    public Image ImageGlow1;
    public Image ImageGlow2;
    public Image[] ImageGlowStarArray;
    public CharacterContainer CharacterContainer;

    /// <summary>
    /// Fixed pool of skill rows: ShowPopup fills one row per caretaker skill in order and hides the
    /// rest, so skills beyond the array length are not shown.
    /// </summary>
    public CaretakerSkillInfoContainerNew[] SkillContainerArray;

    public Text TextDiscountShadow;
    public Text TextDiscount;
    public Text TextOriginalPrice;

    public UIButton BtnBuy;

    public RectTransform PackageContainer;
    public RectTransform SkillInfoContainer;
    /// <summary>
    /// Filled in the order the Coin and Gem bundle entries appear; entries beyond the array length
    /// are dropped by SetStarterPackCellData.
    /// </summary>
    public StarterPackCell[] StarterPackCellArray;
    public Image ImagePlus;

    /// <summary>
    /// Searched by name at show time; when two entries share a name, the first one wins in
    /// SetFeaturedColors.
    /// </summary>
    public FeaturedConfig[] FeaturedConfigArray;
    /// <summary>
    /// Matched against each bundle's ProductType; with duplicate names the last matching entry's
    /// values stay, since that loop has no break.
    /// </summary>
    public CellConfig[] CellConfigArray;

    public CharacterContainer CharacterContainer2;
    public UIAnimationClip UIAnimation;
    
    /// <summary>
    /// True while the skill panel replaces the package cells; every ShowPopup resets it to false.
    /// </summary>
    private bool _isShowingInfo;
    private int _iapStoreId;
    /// <summary>
    /// Per-user bundle state fetched in ShowPopup; Update reads its RemainTime every frame and does
    /// nothing while this is null.
    /// </summary>
    private IStarterPack _starterPack;

    /// <summary>
    /// Looping tweens built in ShowPopup; a still-playing one is rewound and killed before it is
    /// rebuilt or when the popup closes.
    /// </summary>
    private Sequence _rotateSeq, _starSequence;
    /// <summary>
    /// Per-star start offsets, converted with LORVAFENEffect.FrameToSec; stars past the eleventh
    /// wrap around by modulo, so star index 11 reuses the first entry (23).
    /// </summary>
    private readonly int[] StarStartTimeArray = { 23, 15, 30, 7, 0, 16, 24, 20, 5, 9, 14 };

    /// <summary>
    /// Colour and sprite set for one featured theme, picked by Name.
    /// </summary>
    [Serializable]
    public class FeaturedConfig
    {
        public string Name;
        public Color ColorFeaturedBg;
        public Color ColorFeaturedPattern;
        public Color ColorFeaturedGlow1;
        public Color ColorFeaturedGlow2;
        public Color ColorTextOutline;
        public Sprite SpriteStar;
    }

    /// <summary>
    /// Look of one reward cell, keyed by the bundle product type name.
    /// </summary>
    [Serializable]
    public class CellConfig
    {
        public string Name;
        public Color ColorAmount;
        public Sprite SpriteSpotlight;
    }

    private IIapController IapController { get; set; }

    private IIapDataService IapDataService { get; set; }

    private IStatService StatService { get; set; }

    private ICaretakerController CaretakerController { get; set; }

    private ICaretakerSkillController CaretakerSkillController { get; set; }

    private SpriteAtlas _spriteAtlas { get; set; }

    /// <summary>
    /// Caches services from the shared GameLogicController and prepares both character containers,
    /// all of which ShowPopup relies on.
    /// </summary>
    public override void Init()
    {
        base.Init();

        IapController = GameLogicController.Instance.IapController;

        StatService = GameLogicController.Instance.StatService;

        CaretakerController = GameLogicController.Instance.CaretakerController;

        IapDataService = GameLogicController.Instance.IapDataService;

        CaretakerSkillController = GameLogicController.Instance.CaretakerSkillController;

        _spriteAtlas = ViewManager.GetIconAtlas();

        CharacterContainer.Init(GameLogicController.Instance.CharacterController);
        CharacterContainer2.Init(GameLogicController.Instance.CharacterController);
    }

    /// <summary>
    /// With null param nothing is refreshed or animated, so the popup keeps whatever the previous
    /// show set.
    /// </summary>
    public override void ShowPopup(Dictionary<string, object> param)
    {
        _isShowingInfo = false;

        if (param != null) {
            // Unboxing cast: the stored value must be an int, not a long or a string.
            _iapStoreId = (int)param[IapStoreIdKey];

            // The translated discount text marks line breaks with a [NEW_LINE] token; the result
            // goes to both the text and its shadow so the two match.
            var discountText = TranslationService.GetTranslatedText(string.Format("StarterPackDiscountText_{0}", _iapStoreId)).Replace("[NEW_LINE]", Environment.NewLine);
            TextDiscountShadow.text = discountText;
            TextDiscount.text = discountText;

            var iapStore = IapDataService.GetIapStore(_iapStoreId);
            // Unknown or non-bundle store ids skip all content setup, but the panel reset and
            // animations below still run.
            if (iapStore != null && iapStore.IsBundle()) {
                _starterPack = IapDataService.GetUserIapStore(_iapStoreId);

                if (_starterPack.Purchased) {
                    BtnBuy.SetText(TranslationService.GetTranslatedText("UI_Purchased"));
                    BtnBuy.SetButtonState(false, UIButtonColor.Grey);
                } else {
                    var costText = $"{iapStore.PurchaseCost} USD";
                    var localizedPurchaseCostText = GameLogicController.Instance.IapManager.GetProductLocalizedString(iapStore.Sku);
                    // Prefers the store's localized price; an empty string means none was
                    // returned, so it falls back to PurchaseCost, e.g. "4.99 USD".
                    BtnBuy.SetText(localizedPurchaseCostText != string.Empty ? localizedPurchaseCostText : costText);
                    BtnBuy.SetButtonState(true, UIButtonColor.Blue);
                }

                var originalPriceText = $"{iapStore.OriginalCost} USD";
                // The original price comes from the reference product's localized string, with the
                // same empty-string fallback to OriginalCost in USD.
                var localizedOriginalPriceText = GameLogicController.Instance.IapManager.GetProductLocalizedString(iapStore.DiscountReferenceProductSku);
                TextOriginalPrice.text = localizedOriginalPriceText != string.Empty ? localizedOriginalPriceText : originalPriceText;

                // Set here so the label is right before the first Update tick; the int cast drops
                // any fractional part of RemainTime.
                TextRemainTime.text = Converters.ShortTimeText((int)_starterPack.RemainTime, 3);
                // Separate counter so coin and gem entries fill consecutive cells wherever the
                // caretaker entry sits; e.g. entries [Coin, Caretaker, Gem] fill cells 0 and 1.
                var bundleInfoCount = 0;
                for (var i = 0; i < iapStore.BundleDetail.StoreProductBundleCount; ++i) {
                    var storeBundle = iapStore.BundleDetail.GetStoreProductBundle(i);
                    // Product types other than Caretaker, Coin and Gem match no case and are
                    // ignored.
                    switch (storeBundle.ProductType) {
                        case "Caretaker":
                            // For a caretaker entry, ActualAmount is passed as the caretaker id;
                            // if no user caretaker is found, this entry changes nothing.
                            var caretaker = CaretakerController.GetUserCaretaker((int)storeBundle.ActualAmount);
                            if (caretaker != null) {
                                TextCaretakerName.text = TranslationService.GetTranslatedText(string.Format("Character_{0}", caretaker.CaretakerId));
                                CharacterContainer.LoadCharacter(caretaker.CaretakerId);
                                CharacterContainer2.LoadCharacter(caretaker.CaretakerId);

                                for (var starIndex = 0; starIndex < ImageStarArray.Length; ++starIndex) {
                                    // Shows the first Rarity stars: with five images, rarity 4
                                    // shows four and hides one.
                                    ImageStarArray[starIndex].gameObject.SetActive(starIndex < caretaker.Rarity);
                                }

                                // Rarity 6 gets the orange theme and every other rarity gets the
                                // purple one.
                                if (caretaker.Rarity == 6) {
                                    SetFeaturedColors(FeaturedColorOrange);
                                } else {
                                    SetFeaturedColors(FeaturedColorPurple);
                                }

                                for (int skillIndex = 0; skillIndex < SkillContainerArray.Length; skillIndex++) {
                                    var container = SkillContainerArray[skillIndex];
                                    if (skillIndex < caretaker.CaretakerSkillList.Count) {
                                        var caretakerSkill = CaretakerSkillController.GetUserCaretakerSkill(caretaker.CaretakerSkillList[skillIndex]);
                                        // Starts from the user's current value; for a skill at
                                        // user level 0, the level-1 value is shown instead when
                                        // that level's data exists.
                                        var defaultSkillValue = caretakerSkill.SkillValue;
                                        if (caretakerSkill.UserLevel == 0) {
                                            var caretakerSkillLevel = CaretakerSkillController.GetCaretakerSkillLevel(caretaker.CaretakerSkillList[skillIndex], 1);
                                            if (caretakerSkillLevel != null) {
                                                defaultSkillValue = caretakerSkillLevel.SkillValue;
                                            }
                                        }
                                        container.gameObject.SetActive(true);
                                        container.ImageSkillIcon.sprite = _spriteAtlas.GetSprite(caretakerSkill.CaretakerSkill.Icon);
                                        container.TextSkillName.text = TranslationService.GetTranslatedText(string.Format("CaretakerSkill_Name_{0}", caretakerSkill.CaretakerSkillId));
                                        // The template's [Amount] token gets the fraction as a
                                        // percent with up to two decimals, e.g. 0.125 becomes
                                        // "12.5%", and [Name] gets the translated explore location
                                        // for the skill's TargetId.
                                        container.TextSkillDescription.text = TranslationService.GetTranslatedText(string.Format("CaretakerSkillType_Description_{0}", caretakerSkill.CaretakerSkill.SkillType))
                                            .Replace("[Amount]", string.Format("{0:0.##}%", defaultSkillValue * 100))
                                            .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", caretakerSkill.CaretakerSkill.TargetId)));
                                        // The third argument is true only for the row holding the
                                        // caretaker's last skill.
                                        container.SetLevel(caretakerSkill.UserLevel, caretakerSkill.CaretakerSkill.TotalLevels, skillIndex == caretaker.CaretakerSkillList.Count - 1);
                                    } else {
                                        // Unused rows are reset to level 0 before hiding, so
                                        // levels from an earlier caretaker don't carry over.
                                        container.SetLevel(0, 0, false);
                                        container.gameObject.SetActive(false);
                                    }
                                }

                            }
                            break;
                        case "Coin":
                        case "Gem":
                            SetStarterPackCellData(storeBundle, bundleInfoCount);
                            bundleInfoCount++;
                            break;
                    }
                }
            }

            // Always opens on the package view, because _isShowingInfo was reset at the top.
            SetInfoDisplay(_isShowingInfo);

            UpdateTranslateText();

            if (_rotateSeq != null && _rotateSeq.IsPlaying()) {
                _rotateSeq.Rewind();
                _rotateSeq.Kill();
            }
            // Rotates the glow -90 degrees over 2 seconds at linear speed and restarts endlessly
            // (-1 loops).
            _rotateSeq = DOTween.Sequence();
            _rotateSeq.SetLoops(-1, LoopType.Restart);
            _rotateSeq.Insert(0, ImageGlow2.transform.DOLocalRotate(new Vector3(0, 0, -90), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            _rotateSeq.Play();

            if (_starSequence != null && _starSequence.IsPlaying()) {
                _starSequence.Rewind();
                _starSequence.Kill();
            }
            _starSequence = DOTween.Sequence();
            _starSequence.SetLoops(-1, LoopType.Restart);

            // Each star starts fully transparent and gets its own twinkle chain at its offset in
            // the one shared sequence, so the stars flash out of phase.
            for (int starIndex = 0; starIndex < ImageGlowStarArray.Length; ++starIndex) {
                var startTime = StarStartTimeArray[starIndex % StarStartTimeArray.Length];
                ImageGlowStarArray[starIndex].color = LORVAFENEffect.ZeroAlpha;
                InsertStarAnimationYellow(_starSequence, ImageGlowStarArray[starIndex], LORVAFENEffect.FrameToSec(startTime));
            }
            _starSequence.Play();


            if (UIAnimation != null) {
                UIAnimation.PlayShowAnimation();
            }

        }

    }

    public override void UpdateTranslateText()
    {
        base.UpdateTranslateText();
        TitleContainer.SetText(TranslationService.GetTranslatedText("UI_StarterPack_Title"));
    }

    /// <summary>
    /// Applies the first FeaturedConfig whose Name matches; with no match, every colour and sprite
    /// keeps its previous value.
    /// </summary>
    private void SetFeaturedColors(string name)
    {
        foreach (var config in FeaturedConfigArray) {
            if (config.Name == name) {
                ImageGlow1.color = config.ColorFeaturedGlow1;
                ImageGlow2.color = config.ColorFeaturedGlow2;
                ImageFeaturedBg.color = config.ColorFeaturedBg;
                ImageFeaturedPattern.color = config.ColorFeaturedPattern;

                foreach (var imageGlow in ImageGlowStarArray) {
                    imageGlow.sprite = config.SpriteStar;
                }
                TextOutlineCaretakerName.effectColor = config.ColorTextOutline;

                break;
            }
        }
    }

    /// <summary>
    /// Exactly one of the two panels is visible at a time.
    /// </summary>
    private void SetInfoDisplay(bool isDisplaySkill)
    {
        PackageContainer.gameObject.SetActive(!isDisplaySkill);
        SkillInfoContainer.gameObject.SetActive(isDisplaySkill);
    }

    /// <summary>
    /// An index past the end of StarterPackCellArray is ignored without error.
    /// </summary>
    private void SetStarterPackCellData(IapStoreBundle bundle, int index)
    {
        if (index < StarterPackCellArray.Length) {
            StarterPackCellArray[index].TextAmount.text = Converters.ShortenNumberText(bundle.ActualAmount);

            foreach (var config in CellConfigArray) {
                if (config.Name == bundle.ProductType) {
                    StarterPackCellArray[index].ImageSpotlight.sprite = config.SpriteSpotlight;
                    StarterPackCellArray[index].TextAmount.color = config.ColorAmount;
                }
            }

            StarterPackCellArray[index].ImageIcon.sprite = ViewManager.GetIconAtlas().GetSprite(bundle.Icon);
            // Resizes the icon to its sprite's pixel size, so coin and gem icons of different
            // sizes keep their own proportions.
            StarterPackCellArray[index].ImageIcon.SetNativeSize();
        }
    }

    /// <summary>
    /// Ignored while the show or hide animation plays, so the panel can't be toggled
    /// mid-transition.
    /// </summary>
    public void OnInfoClicked()
    {
        if (UIAnimation.IsPlaying) {
            return;
        }
        _isShowingInfo = !_isShowingInfo;
        SetInfoDisplay(_isShowingInfo);
    }

    public void OnBtnClosePopup()
    {
        if (UIAnimation.IsPlaying) {
            return;
        }
        // Closing and tween cleanup wait for the hide animation to finish; rewinding first returns
        // the glow and stars to their start state before the kill.
        UIAnimation.PlayHideAnimation(()=> {
            ClosePopup();
            if (_rotateSeq != null && _rotateSeq.IsPlaying()) {
                _rotateSeq.Rewind();
                _rotateSeq.Kill();
            }
            if (_starSequence != null && _starSequence.IsPlaying()) {
                _starSequence.Rewind();
                _starSequence.Kill();
            }
        }, true);     
    }

    public void OnPurchaseClicked()
    {
        if (UIAnimation.IsPlaying) {
            return;
        }
        // Only a successful purchase greys the button and closes the popup; on failure the popup
        // stays open, and the sound below plays whatever the result.
        IapController.OnStoreItemClick(_iapStoreId, true, (success) => {
            if (success) {
                BtnBuy.SetButtonState(false, UIButtonColor.Grey);
                BtnBuy.SetText(TranslationService.GetTranslatedText("UI_Purchased"));
                ClosePopup();
            }
        });

        SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
    }

    /// <summary>
    /// Uses the same animated close path, so Back is also ignored while an animation plays.
    /// </summary>
    public override void Back()
    {
        base.Back();
        OnBtnClosePopup();
    }

    /// <summary>
    /// Refreshes the countdown every frame once a starter pack has been loaded.
    /// </summary>
    public void Update()
    {
        if (_starterPack != null) {
            TextRemainTime.text = Converters.ShortTimeText((int)_starterPack.RemainTime, 3);
        }
    }

    /// <summary>
    /// Instantly sets the star invisible at 0.6 scale at startTime, then chains five identical
    /// twinkles, moving startTime forward by each call's returned value; the 0.0001 step puts the
    /// first twinkle after the instant reset.
    /// </summary>
    private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
    {
        seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Linear));
        seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Linear));
        startTime += 0.0001f;
        startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
        startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
        startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
        startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
        startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);

        seq.Play();
    }
}
