/*
 * Displays one gacha option: its rarity range and either its cost or, for the free gacha, a
 * countdown or a free-hire label. SetData subscribes to the gacha's Cost property so the element
 * redraws when that value changes. Update refreshes the countdown every frame until it runs out,
 * then switches to the free state with the normal colours.
 */
using System;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class GachaElementView : DefaultElementView
	{
		public IUserGacha UserGacha { get; protected set;  }

		public int GachaId;
		public Text TextRarityRange;
		public Text TextCost;
		public CanvasGroup CanvasGroup;
		public Button Button;
		public Image ImageCurrencyIcon;
		public Image ImageBg;
		public BetterTextOutline TextOutlineRarity;
		public BetterTextOutline TextOutlineCost;
		public Image ImageCorner;
		public Image ImageHighlight;
		public Image ImageScratch;

		public Sprite SpriteBg;
		public Sprite SpriteTimerBg;

		public Color ColorCorner;
		public Color ColorHighlight;
		public Color ColorScratch;

		public Color ColorDisabledCorner;
		public Color ColorDisabledHighlight;
		public Color ColorDisableScratch;

		bool _isCountDownState = false;

		/// <summary>
		/// A null argument leaves the previous gacha and subscription in place. Old subscriptions
		/// are cleared before subscribing, so a reused element follows only the latest gacha.
		/// </summary>
		public void SetData (IUserGacha userGacha) {
			if (userGacha != null) {
				UserGacha = userGacha;
				ClearDisposables ();
				AddDisposable (Melsatra.PropertyWeakSubscription.Subscribe (UserGacha, () => UserGacha.Cost, UpdateElement));
				UpdateElement();
			}
		}

		public void UpdateElement () {
			if (UserGacha != null) {
				TextRarityRange.text = string.Format ("{0}-{1}", UserGacha.MinRarity, UserGacha.MaxRarity);
				// Only the "Free" type shows a countdown or free label; every other type shows its
				// cost.
				if (UserGacha.GachaType == "Free") {
					SetFree ();
				} else {
					SetCost ();
				}
			}
		}

		void SetFree () {
			// Remaining time above zero means the free gacha is on cooldown, shown with timer
			// text, the timer background and the disabled colours. At zero it shows the free-hire
			// label with the normal colours and no currency icon.
			_isCountDownState = UserGacha.FreeGachaRemainTime > 0;
			if (_isCountDownState) {
				TextCost.text = Converters.TimerText ((int)UserGacha.FreeGachaRemainTime);	
				ImageBg.sprite = SpriteTimerBg;
				ImageScratch.color = ColorDisableScratch;
				ImageCorner.color = ColorDisabledCorner;
				ImageHighlight.color = ColorDisabledHighlight;;
				ImageCurrencyIcon.gameObject.SetActive (true);
				TextOutlineCost.effectColor = ColorDisableScratch;
				TextOutlineRarity.effectColor = ColorDisabledCorner;
			} else {
				TextCost.text = TranslationService.GetTranslatedText ("UI_Gacha_FreeHire");
				ImageBg.sprite = SpriteBg;
				ImageScratch.color = ColorScratch;
				ImageCorner.color = ColorCorner;
				ImageHighlight.color = ColorHighlight;;
				ImageCurrencyIcon.gameObject.SetActive (false);
				TextOutlineCost.effectColor = ColorScratch;
				TextOutlineRarity.effectColor = ColorCorner;
			}
		}

		void SetCost () {
			TextCost.text = Converters.ShortenNumberText (UserGacha.Cost);
		}

		public void SetVisible (bool isVisible) {
			gameObject.SetActive (isVisible);
		}

		/// <summary>
		/// Does work only while counting down; once the remaining time reaches zero, SetFree clears
		/// the flag and the per-frame updates stop.
		/// </summary>
		public void Update () {
			if (_isCountDownState) {
				TextCost.text = Converters.TimerText ((int)UserGacha.FreeGachaRemainTime);	
				if (UserGacha.FreeGachaRemainTime <= 0) {
					SetFree ();
				}
			}
		}
	}
}
