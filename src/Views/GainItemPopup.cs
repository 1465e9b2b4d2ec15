/*
 * Shows the reward for one gained item. ShowPopup reads the type, amount, icon, next flag and
 * title from the parameter dictionary and hides every optional part. It then branches on the gain
 * type: decorations and artifacts go through the shared reward container, caretakers get a
 * character icon with a recomputed pivot, and any other type gets a currency icon and amount text.
 * When the show animation ends with the store container visible, a looping star twinkle sequence
 * starts; closing stops it before the hide animation. Init must run first, because it creates the
 * container and fetches the controllers.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Core;
using LORVAFEN.Core.UI;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;

public class GainItemPopup : Popup
{
	/// <summary>
	/// Keys ShowPopup reads by indexer and casts without checks, so all five plus the inherited
	/// TitleKey must be present whenever param isn't null; only the icon value may be null.
	/// </summary>
	public const string IconKey = "icon";
	public const string BundleIndexKey = "bundle_index_id";
	public const string GainTypeKey = "gain_item_type";
	public const string GainAmountKey = "gain_amount";
	public const string HaveNextKey = "have_next";

	public RequestRewardContainer RequestRewardContainerPrefab;

	public Text TextTitle;

	public Text TextDescription;

	public GameObject StoreItemContainer;

	public Image ImageStoreIcon;

	public UIButton BtnOkay;

	public Transform Content;

	public UIAnimationClip UIAnimation;

	public Image[] ImageGlowStarArray;
	public CanvasGroup CaretakerCell;
	public Image ImageCaretakerIcon;
	public Image ImageSpotlight;
	private IUserDataService UserDataService { get; set; }

	private IIapDataService IapDataService { get; set; }

	private SpriteAtlas IconAtlas { get; set; }

	private IArtifactController ArtifactController { get; set; }

	private ICaretakerController CaretakerController { get; set; }
	
	private IAchievementController AchievementController { get; set; }

	private IDecorationController DecorationController { get; set; }

	private RequestRewardContainer _requestRewardContainer;

	private RectTransform _iconRectTransform;

	/// <summary>
	/// Infinite sequence built by PlayGlowStarAnimation and killed by StopGlowStarAnimation; it
	/// stays null until a show first ends with the store container active.
	/// </summary>
	private Sequence _glowStarLoopSeq;

	/// <summary>
	/// Start offsets in frames, turned into seconds by LORVAFENEffect.FrameToSec, one per star;
	/// extra stars wrap around, so a sixth star would start at frame 0 again.
	/// </summary>
	private readonly int[] StarStartTimeArray = new int[]
	{
		0, 7, 14, 21, 28
	};

	public override void Init()
	{
		base.Init();

		UserDataService = GameLogicController.Instance.UserDataService;
		IapDataService = GameLogicController.Instance.IapDataService;
		IconAtlas = ViewManager.GetIconAtlas();

		// Created once and reused on every show; ShowPopup dereferences it, so Init has to run
		// before any show.
		_requestRewardContainer = Instantiate(RequestRewardContainerPrefab, Content);
		_requestRewardContainer.Init(IconAtlas, TranslationService);
		this.ArtifactController = GameLogicController.Instance.ArtifactController;
		CaretakerController = GameLogicController.Instance.CaretakerController;
		AchievementController = GameLogicController.Instance.AchievementController;
		DecorationController = GameLogicController.Instance.DecorationController;
		_iconRectTransform = ImageCaretakerIcon.GetComponent<RectTransform>();
	}

	public override void ShowPopup(Dictionary<string, object> param)
	{
		if (param != null)
		{
			var gainType = (string) param[GainTypeKey];
			var hexString = string.Format("#{0}", ColorUtility.ToHtmlStringRGB(ViewManager.UIConfig.GetCurrencyColor(gainType)));
			// For Decoration, Artifact and Caretaker this value is an id cast to int; for all
			// other types it is the count shown in the text.
			var gainAmount = (long) param[GainAmountKey];
			var icon = (string) param[IconKey];
			var haveNext = (bool) param[HaveNextKey];
			
			TextTitle.text = (string) param[TitleKey];
			// A yellow "Next" button tells the player another reward follows; a blue "Okay" ends
			// the chain.
			BtnOkay.SetButtonState(true, haveNext ? UIConfig.UIButtonColor.Yellow : UIConfig.UIButtonColor.Blue);
			BtnOkay.SetText(TranslationService.GetTranslatedText(haveNext ? "UI_Button_Next" : "UI_Button_Okay"));
			// The popup is reused, so every optional part is reset here before the switch;
			// otherwise a previous caretaker or container show would stay visible.
			StoreItemContainer.gameObject.SetActive(false);
			_requestRewardContainer.gameObject.SetActive(false);
			ImageStoreIcon.gameObject.SetActive(true);
			CaretakerCell.gameObject.SetActive(false);
			ImageSpotlight.gameObject.SetActive(true);
			
			switch (gainType)
			{
				case "Decoration":
					_requestRewardContainer.gameObject.SetActive(true);
					_requestRewardContainer.SetDecoration(DecorationController.GetUserDecoration((int) gainAmount));
					break;
				case "Artifact":
					_requestRewardContainer.gameObject.SetActive(true);
					_requestRewardContainer.SetArtifact(this.ArtifactController.GetUserArtifact((int) gainAmount));
					// The achievement gets the total owned count, not an increment, so repeated
					// shows set the same value.
					AchievementController.UpdateAchievementAmount((int)AchievementConditionType.ObtainArtifact, ArtifactController.GetUserOwnedArtifactCount());
					break;
				case "Caretaker":
					StoreItemContainer.gameObject.SetActive(true);
					// [Name] is emptied and [Amount] becomes the caretaker's translated name from
					// its "Character_{id}" key.
					TextDescription.text = TranslationService.GetTranslatedText("UI_GainCurrency_Desc").Replace("[Name]", string.Empty).Replace("[Amount]", TranslationService.GetTranslatedText(string.Format("Character_{0}", gainAmount))).Replace("[Color]", hexString);
					ImageStoreIcon.gameObject.SetActive(false);
					CaretakerCell.gameObject.SetActive(true);
					ImageCaretakerIcon.sprite = IconAtlas.GetSprite($"icon_caretaker_{(int)gainAmount}");
					// The native size depends on the sprite, so the pivot below is recomputed
					// after it, for each caretaker icon.
					ImageCaretakerIcon.SetNativeSize();
					ImageSpotlight.gameObject.SetActive(false);
					if(ImageCaretakerIcon.sprite != null)
					{
						var iconSize = _iconRectTransform.sizeDelta;
						// We added this for update the icon rect since we use the differently sized icons
						iconSize *= ImageCaretakerIcon.pixelsPerUnit;
						var pivot = ImageCaretakerIcon.sprite.pivot;
						_iconRectTransform.pivot = new Vector2(pivot.x / iconSize.x, pivot.y / iconSize.y);
					}
					AchievementController.UpdateAchievementAmount((int)AchievementConditionType.ObtainCaretaker, CaretakerController.GetUserOwnedCaretakerCount());
					break;
				default:
					StoreItemContainer.gameObject.SetActive(true);
					// The plural form is requested for 0 or more than 1, so 1 reads singular while
					// 0 and 5 read plural; the amount is shortened by
					// Converters.ShortenNumberText.
					TextDescription.text = TranslationService.GetTranslatedText("UI_GainCurrency_Desc").Replace("[Amount]", Converters.ShortenNumberText(gainAmount)).Replace("[Name]", TranslationService.GetTranslatedText(gainType, gainAmount == 0 || gainAmount > 1)).Replace("[Color]", hexString);
					// Without an explicit icon, the config's currency icon for this gain type is
					// used.
					if (icon == null)
					{
						icon = ViewManager.UIConfig.GetGainCurrencyIconName(gainType);
					}

					ImageStoreIcon.sprite = IconAtlas.GetSprite(icon);
					ImageStoreIcon.SetNativeSize();
					break;
			}
		}
		
		// Runs even when param is null, so a repeat show without parameters still refreshes the
		// text and animation.
		UpdateTranslateText();
		
		StopGlowStarAnimation();
		
		// Stars twinkle only after the show animation finishes, and only for branches that turned
		// the store container on (caretaker and the default currency case).
		UIAnimation.PlayShowAnimation(delegate
		{
			if (StoreItemContainer.activeSelf)
			{
				PlayGlowStarAnimation();
			}
		}, null);
	}

	public override void Back()
	{
		base.Back();

		OnBtnClosePopup();
	}

	public void OnBtnClosePopup()
	{
		// Taps during a show or hide animation are ignored, so the hide can't be queued twice.
		if (UIAnimation.IsPlaying)
		{
			return;
		}

		StopGlowStarAnimation();

		UIAnimation.PlayHideAnimation(() =>
		{
			ClosePopup(CallBackIndex.None);
		});
	}

	private void PlayGlowStarAnimation()
	{
		// Clearing first keeps two infinite loops from running on the same images.
		StopGlowStarAnimation();
		
		_glowStarLoopSeq = DOTween.Sequence();
		_glowStarLoopSeq.SetLoops(-1);
		
		for (var i = 0; i < ImageGlowStarArray.Length; i++)
		{
			var time = StarStartTimeArray[i % StarStartTimeArray.Length];
			InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(time));
		}
		
		_glowStarLoopSeq.Play();
	}

	private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
	{
		// At its offset, each star snaps invisible and to 0.6 scale with zero-length tweens; the
		// 0.0001 s nudge places the twinkles just after this reset.
		seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Flash));
		seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Flash));
		startTime += 0.0001f;
		// Each call returns the twinkle's length, which moves startTime on, so the five twinkles
		// run back to back.
		startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
		startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
		startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
		startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
		startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
		
		seq.Play();
	}

	private void StopGlowStarAnimation()
	{
		// The loop is killed only while playing; the alpha is zeroed in every case, so stars are
		// hidden before a new show.
		if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
		{
			_glowStarLoopSeq.Kill();
		}
		
		foreach (var image in ImageGlowStarArray)
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
		}
	}
}
