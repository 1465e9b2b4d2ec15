/*
 * Drives one skill-point indicator made of a base image and an overlay "light" image, with a
 * canvas group controlling overall visibility. SetState chooses which sprite each image shows and
 * which images are active. ShowAnimation and ShowYellowAnimation then fade the overlay with a
 * DOTween sequence held in _showSeq. Each of these entry points first calls ResetAnimation, so a
 * running fade cannot overwrite what the new call sets. Both animations end by hiding the overlay,
 * restoring its color to white and invoking the optional callback.
 */
namespace LORVAFEN.UI
{
    using DG.Tweening;
    using Melsatra;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class SkillPointContainer : MonoBehaviour
    {
        public Sprite GreyBg;
        public Sprite GreenBg;
        public Sprite YellowBg;

        public Sprite GreenLightBg;
        public Sprite YellowLightBg;

        public Image ImageSkillPointBg;
        public Image ImageSkillPointLightBg;
        public CanvasGroup CanvasGroup;

        /// <summary>
        /// The single sequence currently animating this indicator; each Show call replaces it.
        /// </summary>
        private Sequence _showSeq;

        public enum State
        {
            Grey,
            Green,
            GreenLight,
            Yellow,
        }

        public void SetState(State state)
        {
            // Stops a running fade first, so it cannot change the overlay's color or active state
            // after the sprites below are set.
            ResetAnimation();
            switch (state)
            {
                case State.Grey:
                    this.ImageSkillPointBg.gameObject.SetActive(true);
                    this.ImageSkillPointBg.sprite = this.GreyBg;
                    this.ImageSkillPointLightBg.gameObject.SetActive(false);
                    break;
                case State.Green:
                    this.ImageSkillPointBg.gameObject.SetActive(true);
                    this.ImageSkillPointBg.sprite = this.GreenBg;
                    this.ImageSkillPointLightBg.gameObject.SetActive(false);
                    break;
                // GreenLight shows both images, with the green light overlay on top of the green
                // base.
                case State.GreenLight:
                    this.ImageSkillPointLightBg.gameObject.SetActive(true);
                    this.ImageSkillPointLightBg.sprite = this.GreenLightBg;
                    this.ImageSkillPointBg.gameObject.SetActive(true);
                    this.ImageSkillPointBg.sprite = this.GreenBg;
                    break;
                case State.Yellow:
                    this.ImageSkillPointLightBg.gameObject.SetActive(true);
                    // Yellow activates the overlay but gives it the ZeroAlpha color, so it stays
                    // invisible until ShowYellowAnimation fades it in.
                    this.ImageSkillPointLightBg.color = LORVAFENEffect.ZeroAlpha;
                    this.ImageSkillPointLightBg.sprite = this.YellowLightBg;
                    this.ImageSkillPointBg.gameObject.SetActive(true);
                    this.ImageSkillPointBg.sprite = this.YellowBg;
                    break;
                // Any other value leaves both images as they were.
                default:
                    break;
            }
        }

        public void SetVisible(bool visible)
        {
            // Only the alpha changes; the game objects stay active either way.
            this.CanvasGroup.alpha = visible ? 1f : 0f;
        }

        private void ResetAnimation()
        {
            // Only a sequence that is still playing is killed. Kill() without arguments leaves the
            // tweened properties where they stopped and does not run OnComplete, so the callback
            // of a cut-off animation never fires.
            if (this._showSeq != null && this._showSeq.IsPlaying())
            {
                this._showSeq.Kill();
            }
        }

        public void ShowAnimation(Action cb = null)
        {
            this.ResetAnimation();
            // The group is hidden and the overlay set opaque, so the group fades in with the light
            // fully lit.
            this.SetVisible(false);
            this.ImageSkillPointLightBg.color = Color.white;
            this._showSeq = DOTween.Sequence();
            // Append runs the steps one after another: 9 frames fading the group in, then 40
            // frames fading the overlay out, 49 frames in all.
            this._showSeq.Append(this.CanvasGroup.DOFade(1f, LORVAFENEffect.FrameToSec(9)));
            this._showSeq.Append(this.ImageSkillPointLightBg.DOFade(0f, LORVAFENEffect.FrameToSec(40)));
            this._showSeq.OnComplete(() =>
            {
                this.ImageSkillPointLightBg.color = Color.white;
                this.ImageSkillPointLightBg.gameObject.SetActive(false);
                cb?.Invoke();
            });

            this._showSeq.Play();
        }

        public void ShowYellowAnimation(float delay, Action cb = null)
        { 
            this.ResetAnimation();
            // The overlay starts transparent. The canvas group's alpha is not touched here, unlike
            // ShowAnimation.
            this.ImageSkillPointLightBg.color = LORVAFENEffect.ZeroAlpha;
            this._showSeq = DOTween.Sequence();
            // Timeline: wait for delay seconds, fade the overlay in over 9 frames, hold for 6
            // frames, then fade out over 9 frames. For example, a delay of 0.5 gives 0.5 s plus 24
            // frames.
            this._showSeq.AppendInterval(delay);
            this._showSeq.Append(this.ImageSkillPointLightBg.DOFade(1f, LORVAFENEffect.FrameToSec(9)));
            this._showSeq.AppendInterval(LORVAFENEffect.FrameToSec(6));
            this._showSeq.Append(this.ImageSkillPointLightBg.DOFade(0f, LORVAFENEffect.FrameToSec(9)));
            this._showSeq.OnComplete(() =>
            {
                this.ImageSkillPointLightBg.color = Color.white;
                this.ImageSkillPointLightBg.gameObject.SetActive(false);
                cb?.Invoke();
            });

            this._showSeq.Play();
        }
    }
}
