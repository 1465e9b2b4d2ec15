/*
 * Builds a collection screen that groups the user's caretakers by rarity, highest first, with one
 * rarity bar and one content container per rarity. The bars and containers are created on the
 * first entry and reused after that. On every entry, cells are fetched with GetCell, placed under
 * their rarity group, bound through CellContainer and added to CellList, and each bar's
 * owned/total count is refreshed. Entry parameters can set the recruit button scale, skip the show
 * animation and reset the scroll. Two looping DOTween sequences, a recruit button pulse and
 * twinkling stars, start after the show animation and stop before the hide animation. While
 * UIAnimation plays, clicks and closing are ignored and IsBusy reports true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Managers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class CaretakerCollectionView : DefaultAvatarCollectionView
	{
		/// <summary>
		/// Parameter key for a float scale that OnEnterView applies to the recruit button;
		/// OnPositionClicked sends the button's current x scale on to the caretaker view.
		/// </summary>
		public const string RecruitButtonScaleKey = "recruit_button_scale_key";

		/// <summary>
		/// Start offsets in frames, converted with FrameToSec. Star i uses entry i modulo the
		/// length, so with ten stars, star 8 reuses 23 and star 9 reuses 18.
		/// </summary>
		private readonly int[] StarStartTimeArray = new int [] {
			23,
			18,
			11,
			16,
			8,
			3,
			11,
			0
		};

		public CaretakerElementView ElementPrefab;
		public RarityBar RarityBarPrefab;
		public GameObject CollectionContentPrefab;
		public Transform Content;
        public NotifyIcon NotifyIcon;
		public UIAnimationClip UIAnimation;

		public RectTransform BtnRecruitRoot;

		public LORVAFENScrollRect ScrollRect;
        public TitleContainer UITitleContainer;


		public Image[] ImageGlowStarArray;
		Sequence _recruitLoopSeq;
		Sequence _glowStarLoopSeq;

		private ICaretakerController CaretakerController { get; set; }
		private INotificationController NotificationController { get; set; }

		/// <summary>
		/// Filled only once, so each group's caretaker list is fixed at first entry; only the
		/// IsOwned counts are read again on later entries.
		/// </summary>
		private Dictionary<int, RarityGroup> RarityGroupDict { get; set; }

		public void Awake()
		{
			// Hidden until the notification controller, registered in Init, decides to show it.
			this.NotifyIcon.gameObject.SetActive(false);
		}

		public override void Init()
		{
			CaretakerController = GameLogicController.Instance.CaretakerController;
			NotificationController = GameLogicController.Instance.NotificationController;
			NotificationController.RegisterNotificationImage("Caretaker", NotifyIcon);
		}

		public override void OnEnterView(Dictionary<string, object> param = null)
		{
			base.OnEnterView(param);

			// First entry only. For example, rarities 3, 5 and 4 give bars created in the order 5,
			// 4, 3, each followed by its own content container as a sibling under Content.
			if (RarityGroupDict == null) {
				RarityGroupDict = new Dictionary<int, RarityGroup>();
				var caretakerList = CaretakerController.GetUserCaretakerList();
				var dict = caretakerList.GroupBy( x => x.Rarity ).ToDictionary( x => x.Key, x => x.ToList() );
				var keys = dict.Keys.OrderByDescending(x => x);
				foreach (var key in keys) {
					var rarityBar = Instantiate(RarityBarPrefab, Content).GetComponent<RarityBar>();
					var content = Instantiate(CollectionContentPrefab, Content);

					rarityBar.SetRarity(key);
					RarityGroupDict.Add( key, new RarityGroup() {
						RarityBar = rarityBar,
						CaretakerList = dict[key],
						Content = content.transform
					});
				}
			}

			foreach (var key in RarityGroupDict.Keys) {
				// Shows owned over total, e.g. 2 owned out of 5 gives "2/5".
				RarityGroupDict[key].RarityBar.SetAmountText(string.Format(
					"{0}/{1}",
					RarityGroupDict[key].CaretakerList.Count(x => x.IsOwned),
					RarityGroupDict[key].CaretakerList.Count()
				));

				foreach (var item in RarityGroupDict[key].CaretakerList) {
					// Cells are fetched again and added to CellList on every entry.
					var cell = GetCell();

					cell.gameObject.SetActive(true);
					cell.transform.SetParent(RarityGroupDict[key].Content);
					// SetParent keeps the world transform by default, so the local scale is reset
					// after reparenting.
					cell.transform.localScale = Vector3.one;
                    cell.SetData(new CellContainer(item), LORVAFEN.UI.AvatarCell.ModeEnum.Collection, null);
					cell.OnClickCB = this.OnElementClicked;

					CellList.Add(cell);
				}
			}

			UpdateTranslateText();

			if (param != null && param.ContainsKey(RecruitButtonScaleKey)) {
				// Unboxing cast: the stored value must be a boxed float, or this throws
				// InvalidCastException.
				var scale = (float)param[RecruitButtonScaleKey];
				BtnRecruitRoot.transform.localScale = new Vector3(scale, scale, 1f);
			}
			// Clears any running star loop and sets every star's alpha to zero before either
			// branch below starts the loops.
			StopGlowStarAnimation();
			// The show animation plays unless the key is present and false. In that case the loops
			// start at once rather than in the show animation's completion callback.
			if (param == null || !param.ContainsKey(IsPlayShowAnimationKey) || (bool) param[IsPlayShowAnimationKey]) {
				foreach (var key in RarityGroupDict.Keys) {
					RarityGroupDict[key].RarityBar.PlayAnimation();
				}

				UIAnimation.PlayShowAnimation(() => {
					PlayRecruitButtonAnimation();
					PlayGlowStarAnimation();
				});
			} else {
				PlayRecruitButtonAnimation();
				PlayGlowStarAnimation();
			}

			// Resets the scroll only when the key is present and true.
			if (param != null && param.ContainsKey(IsResetScrollKey) && (bool)param[IsResetScrollKey]) {
				ScrollRect.SetScrollToTop();
			}
		}

		public void OnPositionClicked()
		{
			if(UIAnimation.IsPlaying)
				return;

			ViewManager.GoToCaretakerView(false, BtnRecruitRoot.transform.localScale.x);
		}

		public override void OnElementClicked(AvatarCell obj)
		{
			if(UIAnimation.IsPlaying)
				return;

			ViewManager.ShowCaretakerInfoPopup(obj.Data.CaretakerId);
			obj.HideNewFlag();
		}

		/// <summary>
		/// The base Back runs first. OnClose then returns early if an animation is still playing.
		/// </summary>
		public override void Back()
		{
			base.Back();
			OnClose();
		}

		public void OnClose()
		{
			// Stops both loops before the hide animation and switches to the game view only when
			// the hide finishes.
			if(UIAnimation.IsPlaying)
				return;
			StopRecruitButtonAnimation();
			StopGlowStarAnimation();
			UIAnimation.PlayHideAnimation(() => {
				ViewManager.GoToGameView();
			});
		}

		public override void UpdateTranslateText()
		{
			base.UpdateTranslateText();
			this.UITitleContainer.SetText(TranslationService.GetTranslatedText("UI_Caretaker_Collection"));
		}

		public void OnHireCaretakerBannerClicked()
		{
			if(UIAnimation.IsPlaying)
				return;
			ViewManager.GoToGachaView();
			SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
		}

		private class RarityGroup
		{
			public Transform Content { get; set; }
			public RarityBar RarityBar;
			public List<IUserCaretaker> CaretakerList { get; set; }
		}

		/// <summary>
		/// Adapts IUserCaretaker to IAvatarCellData with unlock cost and slot id fixed at zero. The
		/// : this() call zero-initialises the struct so the auto-property CanUnlock can be assigned
		/// in the constructor.
		/// </summary>
		private struct CellContainer : IAvatarCellData
		{
			private IUserCaretaker _userCaretaker;
			public CellContainer(IUserCaretaker userCaretaker ) : this()
			{
				_userCaretaker = userCaretaker;
				CanUnlock = true;
			}

			public int CaretakerId { get { return _userCaretaker.CaretakerId; } }
			public string Icon { get { return _userCaretaker.Icon; } }
			public bool IsUnlocked { get { return _userCaretaker.IsOwned; } }
			public int Rarity { get { return _userCaretaker.Rarity; } }
			public string Type1 { get { return _userCaretaker.Type1; } }
			public string Type2 { get { return _userCaretaker.Type2; } }
			public long UnlockCost { get { return 0; } }
			public int CharacterSlotId { get { return 0; } }
			public bool IsNew { get { return _userCaretaker.IsNew; } }
			public bool CanUnlock { get; set; }
		}

		public void PlayRecruitButtonAnimation()
		{
			// Kills a running sequence so only one pulse loop drives the button.
			if (_recruitLoopSeq != null && _recruitLoopSeq.IsPlaying())
			{
				_recruitLoopSeq.Kill();
			}

			_recruitLoopSeq = DOTween.Sequence();
			// Scales the button to 0.975 over 36 frames and back to 1 over 36. The infinite Yoyo
			// loop then plays the sequence forwards and backwards repeatedly.
			_recruitLoopSeq.Append(BtnRecruitRoot.DOScale(0.975f, LORVAFENEffect.FrameToSec(36)).SetEase(Ease.Linear));
			_recruitLoopSeq.Append(BtnRecruitRoot.DOScale(1, LORVAFENEffect.FrameToSec(36)).SetEase(Ease.Linear));
			_recruitLoopSeq.SetLoops(-1, LoopType.Yoyo);
			_recruitLoopSeq.Play();
		}

		public void StopRecruitButtonAnimation()
		{
			if (_recruitLoopSeq != null && _recruitLoopSeq.IsPlaying())
			{
				// Kill(true) completes the sequence before killing it.
				_recruitLoopSeq.Kill(true);
			}
		}

		/// <summary>
		/// Puts every star into one shared sequence at its own offset, so the whole pattern
		/// restarts together on each loop.
		/// </summary>
		private void PlayGlowStarAnimation()
		{
			StopGlowStarAnimation();
			_glowStarLoopSeq = DOTween.Sequence();

			_glowStarLoopSeq.SetLoops(-1, LoopType.Restart);

			for (int i = 0; i < ImageGlowStarArray.Length; i++)
			{
				int startTime = StarStartTimeArray[i % StarStartTimeArray.Length];
				InsertStarAnimationYellow(_glowStarLoopSeq, ImageGlowStarArray[i], LORVAFENEffect.FrameToSec(startTime));
			}

			_glowStarLoopSeq.Play();
		}

		private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
		{
			// Zero-duration tweens that set the star to invisible and scale 0.6 at its start time.
			seq.Insert(startTime, imageStar.DOFade(0, 0).SetEase(Ease.Linear));
			seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0).SetEase(Ease.Linear));
			startTime += (float)0.0001; // +0.0001s to make sure set scale before do twinkle animation
			// Each InsertStarTwinkle returns the time it used, so the five twinkles run back to
			// back after the reset.
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			// Plays the shared sequence; PlayGlowStarAnimation also plays it after all stars are
			// inserted.
			seq.Play();
		}

		private void StopGlowStarAnimation()
		{
			if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying())
			{
				// Kill(false) does not complete the sequence, so the alpha is zeroed by hand below
				// to hide stars left mid-twinkle.
				_glowStarLoopSeq.Kill(false);
			}

			foreach (var star in ImageGlowStarArray)
			{
				star.color = new Color(star.color.r, star.color.g, star.color.b, 0);
			}
		}

		public override bool IsBusy ()
		{
			// Reports the view as busy for as long as its show or hide animation is playing.
			return UIAnimation.IsPlaying;
		}
	}
}
