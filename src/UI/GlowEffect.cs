/*
 * Plays a looping twinkle on a set of star images while a glow image fades in and slowly rotates,
 * and can stop the effect and hide everything. PlayAnimation ends any running sequence, calls Hide
 * to zero every alpha, then builds one DOTween sequence. The sequence is stored in _seq so that
 * StopAnimation or a later PlayAnimation can rewind and kill it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LORVAFEN.UI
{
    public class GlowEffect : MonoBehaviour
    {
        public Image ImageGlow;
        public Image[] ImageStarArray;

        private Sequence _seq;

        public void PlayAnimation()
        {
            // Rewinding before killing returns the tweened scales, colours and rotation to their
            // starting values, so a replay does not begin from a half-animated state.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind(true);
                _seq.Kill(false);
            }

            Hide();

            _seq = DOTween.Sequence();
            // A loop count of -1 restarts the sequence forever until it is killed.
            _seq.SetLoops(-1, LoopType.Restart);
            float pos = 0f;
            // Each star starts 0.3 s after the previous one. With three stars they begin at 0, 0.3
            // and 0.6 s, and each grows by 0.2 and fades to full alpha over 0.3 s before shrinking
            // back and fading out.
            foreach (Image starImage in ImageStarArray)
            {
                Color starColor = starImage.color;
                // The base scale is picked once per PlayAnimation call, so every loop repeats the
                // same sizes.
                float scale = UnityEngine.Random.Range(0.3f, 0.8f);
                starImage.transform.localScale = new Vector3(scale, scale, 1f);
                _seq.Insert(pos, starImage.transform.DOScale(new Vector3(scale + 0.2f, scale + 0.2f, 1f), 0.3f).SetEase(Ease.Linear));
                starColor.a = 1f;
                _seq.Insert(pos, starImage.DOColor(starColor, 0.3f).SetEase(Ease.Linear));
                _seq.Insert(pos + 0.3f, starImage.transform.DOScale(new Vector3(scale, scale, 1f), pos + 0.3f).SetEase(Ease.Linear));
                starColor.a = 0f;
                _seq.Insert(pos + 0.3f, starImage.DOColor(starColor, pos + 0.3f).SetEase(Ease.Linear));
                pos += 0.3f;
            }

            // The rotation runs alongside the stars from time 0. With three stars it takes 3 * 0.6
            // + 0.3 = 2.1 s to turn 90 degrees.
            _seq.Insert(0f, ImageGlow.transform.DOLocalRotate(new Vector3(0f, 0f, 90f), ImageStarArray.Length * 0.6f + 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
            _seq.Play();

            Color glowColor = ImageGlow.color;
            glowColor.a = 0.35f;
            // This fade is its own tween outside _seq, so it plays once and is not looped. Hide
            // resets its alpha to zero.
            ImageGlow.DOColor(glowColor, 0.5f);
        }

        public void Hide()
        {
            // Only alpha is changed, so the RGB tint set in the editor is kept for the next
            // fade-in.
            ImageGlow.color = new Color(ImageGlow.color.r, ImageGlow.color.g, ImageGlow.color.b, 0f);
            foreach (Image starImage in ImageStarArray)
            {
                starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0f);
            }
        }

        public void StopAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Rewind(true);
                _seq.Kill(false);
            }

            Hide();
        }
    }
}
