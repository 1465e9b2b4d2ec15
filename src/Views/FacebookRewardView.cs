/*
 * Thank-you screen shown for the Facebook reward: a dialogue bubble with a fixed character and
 * text, plus star images that twinkle in a looping DOTween sequence. The stars are reset to
 * transparent on entry. The loop starts only when the show animation completes, and it is stopped
 * before the hide animation when the view closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using LORVAFEN.Service;

namespace LORVAFEN.Views
{
	public class FacebookRewardView : DefaultView
	{
		public DialogueBubble DialogueBubble;
		public UIAnimationClip UIAnimation;
		public Text TextDescription;
		public Image[] ImageGlowStarArray;

		/// <summary>
		/// Start offset of each star in frames, converted to seconds by FrameToSec, so successive
		/// stars begin seven frames apart.
		/// </summary>
		readonly int[] StarStartTimeArray = new int[] { 00, 07, 14, 21, 28 };

		Sequence _glowStarLoopSeq;

		public override void Init () {
			base.Init ();
			DialogueBubble.Init(GameLogicController.Instance.CharacterController);
		}

		public override void OnEnterView (Dictionary<string, object> param = null) {
			base.OnEnterView (param);

			DialogueBubble.SetDialogue(TranslationService.GetTranslatedText("UI_Thankyou"), DialogueBubble.BubbleColor.White);
			DialogueBubble.LoadCharacter(Character.WilfredCharacterId);

			// Clears any loop left over from an earlier visit and makes the stars transparent, so
			// they stay hidden until the show animation ends.
			StopGlowStarAnimation();
			UIAnimation.PlayShowAnimation(PlayGlowStarAnimation, null);
			UpdateTranslateText();
		}

		public override void UpdateTranslateText () {
			base.UpdateTranslateText ();
			TextDescription.text = TranslationService.GetTranslatedText ("UI_ConnectFBReward");
		}

		public override void OnLeaveView () {
			base.OnLeaveView ();
		}

		public override void Back () {
			base.Back ();
			OnBtnClose ();
		}

		public void OnBtnClose () {
			if (UIAnimation.IsPlaying) {
				return;
			}

			StopGlowStarAnimation();
			UIAnimation.PlayHideAnimation(() => {
				ViewManager.GoToGameView();
			}, true);
		}

		/// <summary>
		/// Builds one sequence that loops forever, in which each star gets its own timeline
		/// beginning at its offset; star i uses the offset at index i.
		/// </summary>
		void PlayGlowStarAnimation() {
			StopGlowStarAnimation();

			_glowStarLoopSeq = DOTween.Sequence();
			_glowStarLoopSeq.SetLoops(-1);
			for (int i = 0; i < ImageGlowStarArray.Length; i++) {
				int startTime = StarStartTimeArray[i % ImageGlowStarArray.Length];
				InsertStarAnimationYellow (_glowStarLoopSeq, ImageGlowStarArray [i], LORVAFENEffect.FrameToSec(startTime));
			}

			_glowStarLoopSeq.Play ();
		}

		/// <summary>
		/// At its start time each star is snapped to transparent and to 0.6 scale, then given five
		/// back-to-back twinkles. Each InsertStarTwinkle call returns its duration, which is added
		/// to startTime so the next twinkle follows it.
		/// </summary>
		void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime) {
			seq.Insert(startTime, imageStar.DOFade(0f, 0f).SetEase(Ease.Linear));
			seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0f).SetEase(Ease.Linear));

			startTime += 0.0001f; //Small amount for the animation to not start before showing imageStar

			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11); //S1
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11); //S2
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
			startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);

			seq.Play ();
		}

		/// <summary>
		/// Kills the loop without completing it, then sets every star's alpha to zero while keeping
		/// its colour.
		/// </summary>
		void StopGlowStarAnimation() {
			if (_glowStarLoopSeq != null && _glowStarLoopSeq.IsPlaying()) {
				_glowStarLoopSeq.Kill (false);
			}

			foreach (Image star in ImageGlowStarArray) {
				star.color = new Color(star.color.r, star.color.g, star.color.b, 0f);
			}
		}

		public override bool IsBusy() {
			return UIAnimation.IsPlaying;
		}
	}
}
