/*
 * Runs the gacha screen: it lists each gacha machine with its state, keeps the coin and gem
 * counters bound to the user's balances, and carries a pull from click to result. A click checks
 * that no animation is running and that the pull is free and off cooldown, or affordable. It then
 * gets the reward (a fixed caretaker while the hire tutorial is unfinished), charges the cost or
 * starts the cooldown, and plays the pull timeline. That timeline slides the HUD away, plays the
 * knock animation, flashes the screen and opens the fitting result popup, whose close callback
 * slides the HUD back. The pending reward waits in _gainReward between the click and the popup.
 */
using DG.Tweening;
using Melsatra;
using Spine;
using Spine.Unity;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class GachaView : DefaultAvatarCollectionView
	{
		/// <summary>
		/// Rarity at or above which the heavier knock animation and sound are used.
		/// </summary>
		private const int PremiumRarity = 4;
		/// <summary>
		/// Spine track that every gacha animation is set on, so each new one replaces the last.
		/// </summary>
		private const int GachaAnimationTrack = 0;

		public TitleContainer TitleContainer;
		public HUDElementView CoinContainer;
		public HUDElementView GemContainer;
		public GachaElementView[] GachaElementArray;
		public SkeletonGraphic GachaSpineAnimation;
		public Image ImageBottomBar;
		public CanvasGroup YourBankContainer;
		public RectTransform GachaButtonContainer;
		public Button BtnClose;
		public Transform EffectBarTop;
		public Transform EffectBarBottom;
		public Image ImageBright;

		private IGachaController GachaController { get; set; }
		private IUserDataService UserDataService { get; set; }
		private ITutorialController TutorialController { get; set; }
		private ICaretakerController CaretakerController { get; set; }
		private IStatService StatService { get; set; }

		/// <summary>
		/// Reward of the pull in progress; set on click and cleared once its result popup has been
		/// opened.
		/// </summary>
		private IGachaItem _gainReward;
		/// <summary>
		/// Per-pull reveal timeline; _gachaUISequence below is the HUD slide, built once and
		/// replayed forward and backward.
		/// </summary>
		private Sequence _seq;
		private Sequence _gachaUISequence;

		public override void Init()
		{
			base.Init();

			GachaController = GameLogicController.Instance.GachaController;
			UserDataService = GameLogicController.Instance.UserDataService;
			TutorialController = GameLogicController.Instance.TutorialController;
			CaretakerController = GameLogicController.Instance.CaretakerController;
			StatService = GameLogicController.Instance.StatService;

			// Subscribed once here, so Spine events from every animation on this skeleton can
			// trigger sounds.
			GachaSpineAnimation.AnimationState.Event += OnEventCalled;
		}

		public override void OnEnterView(System.Collections.Generic.Dictionary<string, object> param = null)
		{
			base.OnEnterView(param);

			// An element whose gacha cannot be found keeps its previous data and only logs an
			// error.
			foreach (var element in GachaElementArray)
			{
				var userGacha = GachaController.GetUserGacha(element.GachaId);
				if (userGacha != null)
				{
					element.SetData(userGacha);
				}
				else
				{
					Debug.LogError(string.Format("Failed to load gacha: GachaId={0}", element.GachaId));
				}
			}

			// Old subscriptions are dropped before new ones are added, so re-entering the view
			// does not stack handlers. The direct calls below show the balances at once instead of
			// waiting for a change.
			ClearDisposables();
			AddDisposable(UserDataService.Subscribe(() => UserDataService.UserCoin, OnCoinChanged));
			AddDisposable(UserDataService.Subscribe(() => UserDataService.UserGem, OnGemChanged));

			OnCoinChanged();
			OnGemChanged();

			GachaSpineAnimation.AnimationState.SetAnimation(GachaAnimationTrack, "Idle", true);

			SoundManager.PlayMusic("GachaTheme");

			TitleContainer.SetText(TranslationService.GetTranslatedText("UI_Gacha_Title"));
			UpdateTranslateText();
		}

		private void OnEventCalled(TrackEntry trackEntry, Spine.Event e)
		{
			if (e.data.name == "paper_shuffling")
			{
				// Stopping first restarts the sound, so repeated shuffle events do not overlap.
				SoundManager.Stop("SFX_paper_shuffling");
				SoundManager.Play("SFX_paper_shuffling");
			}
		}

		public void OnCoinChanged()
		{
			CoinContainer.SetNumber(UserDataService.UserCoin);
		}

		public void OnGemChanged()
		{
			GemContainer.SetNumber(UserDataService.UserGem);
		}

		public void OnGachaElementClicked(GachaElementView element)
		{
			// Clicks during either running animation are ignored, so a second pull cannot start
			// mid-reveal.
			if (_seq != null && _seq.IsPlaying())
			{
				return;
			}
			if (_gachaUISequence != null && _gachaUISequence.IsPlaying())
			{
				return;
			}

			var currencyType = element.UserGacha.CurrencyType;
			var cost = element.UserGacha.Cost;
			var gachaID = element.UserGacha.GachaId;
			// A pull proceeds for a free machine whose remaining cooldown is zero or for a
			// currency machine the user can afford; a free machine still cooling down does
			// nothing.
			if ((element.UserGacha.GachaType == "Free" && element.UserGacha.FreeGachaRemainTime == 0f) || (element.UserGacha.GachaType == "Currency" && UserDataService.CanSpend(currencyType, cost)))
			{
				// if First Summon Not Completed, Give Special Character
				if(!TutorialController.IsTutorialFinished(TutorialFlag.HireCaretaker))
				{
					// Until the hire tutorial is finished, the pull gives the tutorial caretaker,
					// unlocking it if needed, and the gacha controller is not asked.
					var userCaretaker = CaretakerController.GetUserCaretaker(TutorialController.TutorialGainCaretakerId);
					_gainReward = new GachaItem()
					{
						CaretakerId = userCaretaker.CaretakerId,
						Rarity = userCaretaker.Rarity
					};
					if(!userCaretaker.IsOwned)
					{
						CaretakerController.UnlockCaretaker(userCaretaker.CaretakerId);
					}
				}				
				else
				{
					_gainReward = GachaController.Gacha(gachaID);
				}

				// Cost and cooldown are applied only once a reward exists, so a failed pull
				// charges nothing.
				if (_gainReward != null)
				{
					switch (element.UserGacha.GachaType)
					{
						case "Currency":
							UserDataService.Spend(currencyType, cost, true);
							switch (currencyType)
							{
								case "Coin":
									TrackEventService.TrackEvent("gacha_coin", _gainReward.CaretakerId.ToString());
									break;
								case "Gem":
									TrackEventService.TrackEvent("gacha_gem", _gainReward.CaretakerId.ToString());
									break;
							}
							break;
						case "Free":
							GachaController.SetGachaToCooldown(element.UserGacha.GachaId);
							TrackEventService.TrackEvent("gacha_free", _gainReward.CaretakerId.ToString());
							break;
					}

					// A duplicate that carries a skill id is tracked as a skill upgrade.
					if (_gainReward.IsDuplicateReward && _gainReward.CaretakerSkillId != 0)
					{
						TrackEventService.TrackEvent("skill_upgrade", _gainReward.CaretakerSkillId.ToString());
					}
										
					SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel");
					
					PlayGachaAnimation();

					element.UpdateElement();
				}
				else
				{
					Debug.LogError("GachaFailed");
				}
			}
			else if(element.UserGacha.GachaType == "Currency")
			{
				// Only currency machines reach here; the popup is told how much more of that
				// currency is needed.
				ViewManager.ShowNotEnoughCurrencyPopup(currencyType, UserDataService.GetNeededAmount(currencyType, cost), index => { });
			}
		}

		private void PlayGachaAnimation()
		{
			// Built on first use and kept with autokill off, so PlayForward hides the HUD here and
			// each result popup's callback plays it backwards to restore it.
			if (_gachaUISequence == null)
			{
				_gachaUISequence = DOTween.Sequence();
				_gachaUISequence.Insert(0, BtnClose.transform.DOLocalMoveY(BtnClose.transform.localPosition.y + 150f, 0.44f).SetEase(Ease.InQuad));
				_gachaUISequence.Insert(0, TitleContainer.transform.DOLocalMoveX(TitleContainer.transform.localPosition.x - 500f, 0.44f).SetEase(Ease.InQuad));
				_gachaUISequence.Insert(0, YourBankContainer.transform.DOLocalMoveX(TitleContainer.transform.localPosition.x - 400f, 0.44f).SetEase(Ease.InQuad));
				_gachaUISequence.Insert(0, ImageBottomBar.transform.DOLocalMoveY(ImageBottomBar.transform.localPosition.y - 200f, 0.44f).SetEase(Ease.InQuad));
				_gachaUISequence.Insert(0, GachaButtonContainer.transform.DOLocalMoveY(ImageBottomBar.transform.localPosition.y - 200f, 0.44f).SetEase(Ease.InQuad));
				_gachaUISequence.SetAutoKill(false);
			}
			_gachaUISequence.PlayForward();

			if (_seq != null && _seq.IsPlaying())
			{
				_seq.Kill();
			}

			_seq = DOTween.Sequence();

			// Timeline in seconds: at 0.44, when the HUD slide ends, the knock starts and the
			// effect bars move 180 units inward over 0.5 s. A wait of 45 frames at 60 fps (0.75 s)
			// follows. The screen fades to bright from 1.69 to 2.19, and at 2.19 everything resets
			// and the result popup opens.
			float startTime = 0.44f;
			_seq.InsertCallback(startTime, delegate
				{
					if (_gainReward.Rarity >= PremiumRarity)
					{
						GachaSpineAnimation.AnimationState.SetAnimation(GachaAnimationTrack, "knock_premium", false);
						SoundManager.Play("LORVAFEN_SFX_GACHA_KnockHeavy");		
					}
					else
					{
						GachaSpineAnimation.AnimationState.SetAnimation(GachaAnimationTrack, "knock_normal", false);
						SoundManager.Play("LORVAFEN_SFX_GACHA_KnockLight");
					}                    
				});

			float animDuration = 0.5f;
			_seq.Insert(startTime, EffectBarBottom.transform.DOLocalMoveY(EffectBarBottom.transform.localPosition.y + 180f, animDuration));
			_seq.Insert(startTime, EffectBarTop.transform.DOLocalMoveY(EffectBarTop.transform.localPosition.y - 180f, animDuration));
			startTime += animDuration;

			startTime += 1 / 60f * 45f;

			float fadeInTime = .5f;
			_seq.Insert(startTime, ImageBright.DOFade(1f, fadeInTime));
			startTime += fadeInTime;

			// Zero-length tweens snap the bars back to the positions read when this timeline was
			// built, which are their positions before the slide.
			_seq.Insert(startTime, EffectBarBottom.transform.DOLocalMoveY(EffectBarBottom.transform.localPosition.y, 0));
			_seq.Insert(startTime, EffectBarTop.transform.DOLocalMoveY(EffectBarTop.transform.localPosition.y, 0));

			_seq.InsertCallback(startTime, delegate
				{
					// The flash is cleared at once, so the popup appears over the normal scene.
					ImageBright.color = new Color(ImageBright.color.r, ImageBright.color.g, ImageBright.color.b, 0f);
					if (_gainReward != null)
					{
						GachaSpineAnimation.AnimationState.SetAnimation(GachaAnimationTrack, "Idle", true);

						// Duplicates with a level above zero open the skill-level popup,
						// duplicates at level zero open the popup for the cash given instead, and
						// new caretakers open the normal result popup.
						if (_gainReward.IsDuplicateReward)
						{
							if (_gainReward.Level > 0)
							{
								ViewManager.GoToGachaDuplicateResultPopup(_gainReward.CaretakerId, _gainReward.CaretakerSkillId, _gainReward.Level, index =>
									{
										_gachaUISequence.PlayBackwards();
									});
							}
							else
							{
								ViewManager.GoToGachaDuplicateMaxResultPopup(_gainReward.CaretakerId, _gainReward.GainCashAmount, index =>
									{
										_gachaUISequence.PlayBackwards();
									});
							}
						}
						else
						{
							ViewManager.GoToGachaResultPopup(_gainReward, index =>
								{
									_gachaUISequence.PlayBackwards();
								});
						}

						// Cleared so the finished pull cannot be shown again.
						_gainReward = null;
					}
				});
			_seq.Play();
		}

		public override void Back()
		{
			// The base back handling always runs, but the close that follows is skipped while
			// either animation plays, as with the close button.
			base.Back();

			OnCloseButtonClicked();
		}

		public void OnCloseButtonClicked()
		{
			if (_seq != null && _seq.IsPlaying())
			{
				return;
			}

			if (_gachaUISequence != null && _gachaUISequence.IsPlaying())
			{
				return;
			}

			OnClose();

			SoundManager.Play("LORVAFEN_SFX_GENERAL_ClosePanel");
		}

		public void OnClose()
		{
			// Restores the main theme, since entering this view switched to the gacha music.
			SoundManager.PlayMainThemeMusic();
			ViewManager.GoToCaretakerCollectionView(false, null, true);
		}
	}
}
