/*
 * Shows a shortened currency count and can animate it between two values over two seconds, calling
 * a callback when done.
 */
using DG.Tweening;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
	public class HUDElementView : DisposableMono
	{
		public Image ImageIcon;
		public Text Text;

		private long _animateNumber;
		private Sequence _seq;

		public void SetNumber(long amount)
		{
			// Negative amounts are shortened as positive and prefixed with a minus.
			if (amount < 0)
			{
				Text.text = string.Format("-{0}", (-amount).ShortenNumberText());
			}
			else
			{
				Text.text = string.Format("{0}", amount.ShortenNumberText());
			}
		}

		public void AnimateNumberChange(long startAmount, long endAmount, System.Action onFinishCb)
		{
			_animateNumber = startAmount;
			if (_seq != null && _seq.IsPlaying())
			{
				// Killing with completion finishes the previous count, including its finish
				// callback, before the new one starts.
				_seq.Kill(true);
			}

			_seq = DOTween.Sequence();
			_seq.Append(DOTween.To(() => _animateNumber, x => _animateNumber = x, endAmount, 2f).OnUpdate(() =>
			{
				SetNumber(_animateNumber);
			}));
			_seq.OnComplete(() =>
			{
				if (onFinishCb != null)
				{
					onFinishCb();
				}
			});
			_seq.Play();
		}
	}
}
