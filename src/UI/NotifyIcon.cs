/*
 * Pops a notification icon in and bulges it with DOTween, while hide only deactivates the object.
 * Show scales the icon from 0 up to 1.1 over 8 frames, then settles it at 1 over 4 frames. Bulge
 * squashes the icon vertically while dipping it 8 units, then stretches and lifts it 5 units. Both
 * animations share one sequence field, so starting either one completes the other first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class NotifyIcon : NotifyIconBase
    {
        public Image ImageIcon;

        Sequence _seq;

        public NotifyIcon()
        {
        }

        public override void PlayShowAnimation()
        {
            gameObject.SetActive(true);

            // Kill(true) completes the running sequence, so the icon jumps to that animation's end
            // scale instead of freezing mid-tween.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(true);
            }

            _seq = DOTween.Sequence();
            _seq.Insert(0, ImageIcon.transform.DOScale(0, 0));
            _seq.Insert(0, ImageIcon.transform.DOScale(1.1f, LORVAFENEffect.FrameToSec(8)));
            _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageIcon.transform.DOScale(1f, LORVAFENEffect.FrameToSec(4)));
            _seq.Play();
        }

        public override void PlayHideAnimation()
        {
            gameObject.SetActive(false);
        }

        public override void PlayBulgeAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill(true);
            }

            _seq = DOTween.Sequence();
            _seq.Insert(0, ImageIcon.transform.DOScaleY(1, 0));
            _seq.Insert(0, ImageIcon.transform.DOScaleY(0.875f, LORVAFENEffect.FrameToSec(3)));
            _seq.Insert(LORVAFENEffect.FrameToSec(3), ImageIcon.transform.DOScaleY(1.0416f, LORVAFENEffect.FrameToSec(3)));
            // The scale tweens to the same 1.0416 it already reached, so the stretch holds for
            // these last 4 frames.
            _seq.Insert(LORVAFENEffect.FrameToSec(6), ImageIcon.transform.DOScaleY(1.0416f, LORVAFENEffect.FrameToSec(4)));

            // Each target Y is computed from the position at call time, so the third move returns
            // the icon to where it stood when the bulge began.
            _seq.Insert(LORVAFENEffect.FrameToSec(0), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y - 8f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.Linear));
            _seq.Insert(LORVAFENEffect.FrameToSec(3), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y + 5f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.Linear));
            _seq.Insert(LORVAFENEffect.FrameToSec(6), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));
            _seq.Play();
        }
    }
}
