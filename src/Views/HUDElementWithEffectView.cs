/*
 * Adds a pulse flash to a HUD counter and queues repeated requests. EnqueueAnimation counts
 * requests in _loopCount and starts a run when none is playing. Each run pulses once per request
 * counted so far and then zeroes the count, so requests made during a run collect for the next
 * one. When a run ends, CheckRedoAnimation starts another if requests came in, or hides the flash.
 */
using System.Collections;
using DG.Tweening;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class HUDElementWithEffectView : HUDElementView
	{
		public Image ImageEffect;

		private Sequence _animSeq;
		private int _loopCount;

		public void ResetEffect()
		{
			ImageEffect.color = LORVAFENEffect.ZeroAlpha;
			_loopCount = 0;
		}

		public void EnqueueAnimation()
		{
			_loopCount++;
			if (_animSeq == null || !_animSeq.IsPlaying())
			{
				ShowEffect();
			}
		}

		private void ShowEffect()
		{
			ImageEffect.color = LORVAFENEffect.ZeroAlpha;
			ImageEffect.rectTransform.localScale = Vector3.one;
			_animSeq = DOTween.Sequence();
			// Loops take the count at this moment. Example: three quick requests give a run of one
			// pulse and then a run of two.
			_animSeq.SetLoops(_loopCount, LoopType.Restart);

			var sq1 = DOTween.Sequence();
			sq1.Insert(0, ImageEffect.DOFade(1f, LORVAFENEffect.FrameToSec(3)));
			// Each pulse fades in while growing to 1.123 scale over three frames, then fades out
			// back to normal size over three more.
			sq1.Insert(0, ImageEffect.rectTransform.DOScale(1.123f, LORVAFENEffect.FrameToSec(3)));
			_animSeq.Append(sq1);

			var sq2 = DOTween.Sequence();
			sq2.Insert(0, ImageEffect.DOFade(0f, LORVAFENEffect.FrameToSec(3)));
			sq2.Insert(0, ImageEffect.rectTransform.DOScale(1f, LORVAFENEffect.FrameToSec(3)));
			_animSeq.Append(sq2);

			_animSeq.OnComplete(() =>
				{
					StartCoroutine(CheckRedoAnimation());
				});

			_animSeq.Play();
			_loopCount = 0;
		}

		public IEnumerator CheckRedoAnimation()
		{
			// Waits until the run has fully stopped before deciding whether to replay or reset.
			while (_animSeq != null && _animSeq.IsPlaying())
			{
				yield return new WaitForEndOfFrame();
			}

			if (_loopCount > 0)
			{
				ShowEffect();
			}
			else
			{
				ResetEffect();
			}
		}
	}
}
