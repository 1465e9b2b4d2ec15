/*
 * Shows the icon for the current trend and animates the change when the trend switches. SetTrend
 * looks up the trend's colours, icon and star sprite in UIConfigPrefab and copies the old icon
 * into a transition image. It then builds one DOTween sequence that cross-fades old icon to new,
 * recolours the frame images and adds a star burst through InsertStarAnimation. _currentTrend
 * stops a repeated call with the same trend from replaying, and _seq holds the running sequence so
 * the next change can finish it first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LORVAFEN.UI
{
    public class HUDTrendIcon : MonoBehaviour
    {
        public Image ImageBase;
        public Image ImageHighlight;
        public Image ImageOutline;
        public Image ImageIcon;
        public Image ImageTransition;
        public Image ImageIconTransition;
        public Image ImageTrendOutline;
        public Image ImageTrendBase2;
        public Image ImageTrendBase2Highlight;
        public Image[] ImageTrendStarArray;
        public Image[] ImageStarArray;
        public UIConfig UIConfigPrefab;

        private Sequence _seq;
        private string _currentTrend;

        public void SetTrend(string trend)
        {
            // The same trend string returns at once. _currentTrend is set before the config
            // lookup, so a trend with no config is also remembered and skipped on the next
            // identical call.
            if (_currentTrend == trend)
            {
                return;
            }

            _currentTrend = trend;

            UIConfig.TrendIconConfig trendIconConfig = UIConfigPrefab.GetTrendIconConfig(trend);
            if (trendIconConfig != null)
            {
                if (_seq != null && _seq.IsPlaying())
                {
                    // Killing with complete jumps the running sequence to its end state, so the
                    // sprite copied below is the fully shown previous icon.
                    _seq.Kill(complete: true);
                }

                // The previous icon stays visible in ImageIconTransition at full opacity and fades
                // out from frame 8 while the new icon fades in over it.
                ImageIconTransition.sprite = ImageIcon.sprite;
                ImageIconTransition.SetNativeSize();
                ImageIconTransition.color = Color.white;

                ImageIcon.sprite = trendIconConfig.Icon;
                ImageIcon.SetNativeSize();
                ImageIcon.color = LORVAFENEffect.ZeroAlpha;
                // The new icon starts at scale 1.5, shrinks to 0.9 between frames 8 and 16, then
                // settles to 1 over 4 more frames, which gives a small bounce.
                ImageIcon.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

                _seq = DOTween.Sequence();
                // ImageTransition fades up to 0.6 during the first 8 frames. From frame 8, every
                // colour change, both fades and the icon shrink run together for 8 frames.
                _seq.Insert(0f, ImageTransition.DOFade(0.6f, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageBase.DOColor(trendIconConfig.ColorBase, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageHighlight.DOColor(trendIconConfig.ColorHighlight, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageOutline.DOColor(trendIconConfig.ColorOutline, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageTrendOutline.DOColor(trendIconConfig.ColorOutline, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageTrendBase2.DOColor(trendIconConfig.ColorBase, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageTrendBase2Highlight.DOColor(trendIconConfig.ColorHighlight, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageTransition.DOFade(0f, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageIconTransition.DOFade(0f, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageIcon.transform.DOScale(new Vector3(0.9f, 0.9f, 1f), LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(8), ImageIcon.DOFade(1f, LORVAFENEffect.FrameToSec(8)));
                _seq.Insert(LORVAFENEffect.FrameToSec(16), ImageIcon.transform.DOScale(new Vector3(1f, 1f, 1f), LORVAFENEffect.FrameToSec(4)));

                foreach (Image star in ImageTrendStarArray)
                {
                    star.sprite = trendIconConfig.StarEffectSprite;
                    InsertStarAnimation(star);
                }

                foreach (Image star in ImageStarArray)
                {
                    InsertStarAnimation(star);
                }

                _seq.Play();
            }
            else
            {
                // Only logs. The displayed icon and colours stay as they were.
                Debug.LogError("Error: trend config not found in UIConfig");
            }
        }

        /// <summary>
        /// Adds one star's tweens to _seq, so it must be called after the sequence is created and
        /// before Play. The star is made invisible and jumped to local (30, -30). From frame 4 it
        /// moves back and grows to 1.1, from frame 12 it shrinks to zero over 12 frames, and from
        /// frame 16 it fades out.
        /// </summary>
        private void InsertStarAnimation(Image star)
        {
            _seq.Insert(LORVAFENEffect.FrameToSec(0),star.DOFade(0f, LORVAFENEffect.FrameToSec(0)));
            _seq.Insert(LORVAFENEffect.FrameToSec(8), star.DOFade(0.7f, LORVAFENEffect.FrameToSec(4)));
            _seq.Insert(LORVAFENEffect.FrameToSec(0), star.transform.DOLocalMove(new Vector3(30f, -30f, 0f), 0f));
            // localPosition is read while the tween is built, before the jump at time 0 plays, so
            // the star returns to where it sat beforehand.
            _seq.Insert(LORVAFENEffect.FrameToSec(4), star.transform.DOLocalMove(star.transform.localPosition, LORVAFENEffect.FrameToSec(8)));
            _seq.Insert(LORVAFENEffect.FrameToSec(4), star.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), LORVAFENEffect.FrameToSec(4)));
            _seq.Insert(LORVAFENEffect.FrameToSec(12), star.transform.DOScale(Vector3.zero, LORVAFENEffect.FrameToSec(12)));
            _seq.Insert(LORVAFENEffect.FrameToSec(16), star.DOFade(0f, LORVAFENEffect.FrameToSec(8)));
        }
    }
}
