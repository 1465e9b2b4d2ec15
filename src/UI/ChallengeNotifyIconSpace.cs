/*
 * Opens and closes a gap in a layout by tweening the LayoutElement's preferred height between 0
 * and LayoutHeight over FrameToSec(12). Show and hide each first finish any running sequence. They
 * skip the tween when the height is already at its target. The bulge effect does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class ChallengeNotifyIconSpace : NotifyIconBase
    {
        public Image ImageIcon;
        public LayoutElement LayoutElement;
        private Sequence _seq;
        
        public const float LayoutHeight = 13;
        public override void PlayShowAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                // Finishing the running sequence, rather than only killing it, lets a half-done
                // hide reach 0 first. The check below then reads a final height instead of a
                // mid-tween one.
                _seq.Kill(complete: true);
            }
            if (LayoutElement.preferredHeight != LayoutHeight)
            {
                _seq = DOTween.Sequence();
                _seq.Insert(0, LayoutElement.DOPreferredSize(new Vector2(0, 0), 0).SetEase(Ease.Linear));
                // Inserted just after time 0 so it begins only after the zero-duration snap has
                // set the start height.
                _seq.Insert(0.0001f, LayoutElement.DOPreferredSize(new Vector2(0, LayoutHeight), LORVAFENEffect.FrameToSec(12)).SetEase(Ease.Linear));
                _seq.Play();
            }
        }
        public override void PlayHideAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(complete: true);
            }
            if (LayoutElement.preferredHeight != 0)
            {
                _seq = DOTween.Sequence();
                _seq.Insert(0, LayoutElement.DOPreferredSize(new Vector2(0, LayoutHeight), 0).SetEase(Ease.Linear));
                _seq.Insert(0.0001f, LayoutElement.DOPreferredSize(new Vector2(0, 0), LORVAFENEffect.FrameToSec(12)).SetEase(Ease.Linear));
                _seq.Play();
            }
        }

        public override void PlayBulgeAnimation()
        {

        }
    }
}
