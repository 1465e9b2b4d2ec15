/*
 * Drives a notify icon's show, hide and bulge effects with DOTween, and all three share the one
 * Sequence in _seq. Each Play method first stops the sequence left by the previous call, then
 * builds and plays a new one, so only the latest animation runs. Show and hide both last
 * FrameToSec(12). Show pops the icon in by scaling it. Hide only waits that long and then
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LORVAFEN;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class ChallengeNotifyIcon : NotifyIconBase
    {
        public Image ImageBar;
        public Image ImageIcon;
        /// <summary>
        /// Sequence built by the most recent Play call. Each call replaces it, so only one
        /// animation drives the icon at a time.
        /// </summary>
        private Sequence _seq;

        public override void PlayShowAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                // Rewind puts a running sequence's tweens back to their start values before Kill,
                // so an interrupted animation does not leave the icon partway through its scale.
                _seq.Rewind();
                _seq.Kill();
            }

            gameObject.SetActive(true);

            _seq = DOTween.Sequence();
            // This zero-duration tween snaps the scale to 0 at time 0. The pop then grows to 1.1
            // over FrameToSec(8) and settles back to 1 over FrameToSec(4) from FrameToSec(8),
            // ending at FrameToSec(12).
            _seq.Insert(0, ImageIcon.transform.DOScale(0, 0));
            _seq.Insert(0, ImageIcon.transform.DOScale(1.1f, LORVAFENEffect.FrameToSec(8)));
            _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageIcon.transform.DOScale(1, LORVAFENEffect.FrameToSec(4)));

            _seq.Play();
        }
        public override void PlayHideAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind();
                _seq.Kill();
            }

            _seq = DOTween.Sequence();
            // The sequence holds no visual tween and acts only as a FrameToSec(12) delay, after
            // which OnComplete deactivates the object.
            _seq.AppendInterval(LORVAFENEffect.FrameToSec(12));
            _seq.OnComplete(() =>
            {
                gameObject.SetActive(false);
            });

            _seq.Play();
        }
        public override void PlayBulgeAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                // complete: true jumps the previous bulge to its end state, so the localPosition
                // read below is the settled position and not a mid-move value.
                _seq.Kill(complete: true);
            }
            _seq = DOTween.Sequence();

            // mainHeight - 90 is 8. From y = 0 the icon dips to -8 over FrameToSec(3), rises to 5
            // over FrameToSec(3), then returns to 0 over FrameToSec(4).
            var mainHeight = 98;

            _seq.Insert(0, ImageIcon.transform.DOScaleY(1, 0));
            _seq.Insert(0, ImageIcon.transform.DOScaleY(0.875f, LORVAFENEffect.FrameToSec(3)));
            _seq.Insert(LORVAFENEffect.FrameToSec(3), ImageIcon.transform.DOScaleY(1.0416f, LORVAFENEffect.FrameToSec(3)));
            _seq.Insert(LORVAFENEffect.FrameToSec(3 + 3), ImageIcon.transform.DOScaleY(1.0416f, LORVAFENEffect.FrameToSec(4)));

            _seq.Insert(LORVAFENEffect.FrameToSec(0), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y - (mainHeight - 90), LORVAFENEffect.FrameToSec(3)).SetEase(Ease.Linear));
            _seq.Insert(LORVAFENEffect.FrameToSec(3), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y + 5f, LORVAFENEffect.FrameToSec(3)).SetEase(Ease.Linear));
            _seq.Insert(LORVAFENEffect.FrameToSec(3 + 3), ImageIcon.transform.DOLocalMoveY(ImageIcon.transform.localPosition.y, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));

            _seq.Play();
        }
    }
}
