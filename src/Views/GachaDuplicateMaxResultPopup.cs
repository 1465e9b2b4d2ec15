/*
 * Shows the result of a gacha pull for a caretaker that is already at maximum: the caretaker's
 * name and animation, and the cash given instead. ShowPopup reads the caretaker id and cash amount
 * from its parameters and falls back to zero for a missing key; with null parameters it does
 * nothing. Closing unloads the character, plays the hide animation and closes the popup when that
 * animation ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class GachaDuplicateMaxResultPopup : Popup
	{
		public TitleContainer TitleContainer;

		public const string CaretakerIdKey = "caretaker_id";
		public const string CashGainAmtKey = "cash_gain_amt";

		public Image ImageGachaGlow1;
		public Image ImageGachaGlow2;
		public CharacterContainer CharacterContainer;
		public UIAnimationClip UIAnimation;
		public GachaGlowEffect GlowEffect;

		public Text TextName;
		public Text TextGainAmount;
		public RectTransform GainCashTextArea;

		int _caretakerId;
		long _cashGainAmt;


		ICaretakerController CaretakerController { get;  set;}
		ICaretakerSkillController CaretakerSkillController { get;  set;}
		IPresentService PresentService { get;  set;}

		public override void Init () {
			CaretakerController = GameLogicController.Instance.CaretakerController;
			PresentService = GameLogicController.Instance.PresentService;

			CharacterContainer.Init(GameLogicController.Instance.CharacterController);
		}

		/// <summary>
		/// The casts unbox exactly: the id must be stored as an int and the cash as a long,
		/// otherwise they throw InvalidCastException.
		/// </summary>
		public override void ShowPopup (Dictionary<string, object> param) {
			if(param != null) {
				if(param.ContainsKey(CaretakerIdKey)) {
					_caretakerId = (int)param[CaretakerIdKey];
				} else {
					_caretakerId = 0;
				}

				if(param.ContainsKey(CashGainAmtKey)) {
					_cashGainAmt = (long)param[CashGainAmtKey];
				} else {
					_cashGainAmt = 0;
				}

				TitleContainer.SetText(TranslationService.GetTranslatedText ("UI_Gacha_AllMax"));
				TextName.text = TranslationService.GetTranslatedText (string.Format ("Character_{0}", _caretakerId));
				CharacterContainer.LoadCharacter (_caretakerId);
				CharacterContainer.PlayAnimation ("GiveCashFront");
				TextGainAmount.text = string.Format(Converters.ShortenNumberText(_cashGainAmt));
				// Rebuilds the layout now so the cash area fits the width of the new text before
				// the show animation starts.
				LayoutRebuilder.ForceRebuildLayoutImmediate(GainCashTextArea);

				UpdateTranslateText();

				UIAnimation.PlayShowAnimation ();
				GlowEffect.PlayAnimation();
			}
		}

		public void OnCloseClicked() {
			if (UIAnimation.IsPlaying) {
				return;
			}


			// The character is removed as soon as the hide animation begins, not when it ends.
			CharacterContainer.UnloadCharacter();
			UIAnimation.PlayHideAnimation (() => {
				ClosePopup (CallBackIndex.None);
			}, true);
		}

		public override void Back () {
			base.Back ();
			OnCloseClicked ();
		}
	}
}
