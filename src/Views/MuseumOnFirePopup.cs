/*
 * Plays a one-shot thief animation when shown, then reveals the burning background, starts a
 * looping flame-tint pulse and advances the dialogue. Once no dialogue lines remain,
 * CheckLoadNextDialogue runs one long DOTween sequence. It zooms a mask, flashes a shaking "no"
 * image, closes to black and fades in a caption. While the screen is black it turns the fire off
 * and reloads the museum, then fades the caption out and closes with the tutorial flag. Init must
 * run before ShowPopup, because Init hooks the animation's Complete event that drives everything
 * after the first animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class MuseumOnFirePopup : DialoguePopup
    {
        #region UI Variables
        public Image ImageBg;
        public Image ImageFlameTint;
        public Transform MaskContainer;
        public Image ImageBlackCover;
        public Image ImageNo;
        public Text TextAFewDaysLayer;
        public SkeletonGraphic SpineAnimationThiefSkill;
        #endregion

        #region Private Variables

        private Sequence _seq;
        private Sequence _seq2;

        #endregion

        #region Properties

        private IMapController MapController { get; set; }
        private ISwipeController SwipeController { get; set; }
        private IMapActionController MapActionController { get; set; }
        #endregion

        #region View Overrides

        public override void Init()
        {
            base.Init();

            // Add Controller Reference

            MapController = GameLogicController.Instance.MapController;
            SwipeController = GameLogicController.Instance.SwipeController;
            MapActionController = GameLogicController.Instance.MapActionController;
            // Misc
            SpineAnimationThiefSkill.AnimationState.Complete += OnThiefSkillAnimationCompleted;

            ImageNo.gameObject.SetActive(false);
            ImageBg.gameObject.SetActive(false);

            HideDialogueBubble();
            
            IsDestroyOnLeave = true;
        }

        private void OnThiefSkillAnimationCompleted(Spine.TrackEntry trackEntry)
        {

            ImageBg.gameObject.SetActive(true);
            CheckLoadNextDialogue();

            SpineAnimationThiefSkill.gameObject.SetActive(false);

            // The flame tint's alpha goes from 1 to 0.8 over one second, and the infinite yoyo
            // loop plays each pass forward then backward, so the pulse never completes on its own.
            _seq = DOTween.Sequence();
            _seq.Append(ImageFlameTint.DOFade(1, 1).SetEase(Ease.Linear));
            _seq.Append(ImageFlameTint.DOFade(0.8f, 1).SetEase(Ease.Linear));
            _seq.SetLoops(-1, LoopType.Yoyo);
            _seq.Play();

            ImageNo.gameObject.SetActive(false);
            TextAFewDaysLayer.text = TranslationService.GetTranslatedText("UI_DaysLater");
            MapActionController.PlayTutorialFleeAnimation();
            // Fire animation 5 is switched on here and switched off again in the closing
            // sequence's callback.
            MapController.SetFireAnimation(5, true);
        }

        public override void ShowPopup(Dictionary<string, object> param)
        {
            base.ShowPopup(param);

            // The animation plays on track 0 with loop set to false, so Complete fires once per
            // showing.
            SpineAnimationThiefSkill.AnimationState.SetAnimation(0, AnimationKey, false);

            // SFX
            SoundManager.Play("LORVAFEN_SFX_TUTORIAL_wilfred_despair", 0f);
        }

        /// <summary>
        /// Overridden as empty so nothing starts on the base path; the first dialogue step comes
        /// from OnThiefSkillAnimationCompleted.
        /// </summary>
        public override void StartDialogue()
        {
        }

        public override void CheckLoadNextDialogue()
        {
            // ShowNextDialogue returning false means there is nothing left to say, and only then
            // does the closing sequence get built.
            if (!ShowNextDialogue())
            {
                // Character no longer speaks
                DialogueBubble.gameObject.SetActive(false);

                _seq2 = DOTween.Sequence();
                // The zero-duration steps apply at once: the mask jumps to 15x scale and the black
                // cover turns fully transparent before any waiting starts.
                _seq2.Append(MaskContainer.DOScale(new Vector3(15, 15, 1), 0));
                _seq2.Append(ImageBlackCover.DOFade(0, 0));
                // Timing trace: a 2.75 s hold, a 1.5 s shrink and a 1 s wait put the "no" image on
                // screen about 5.25 s after the sequence starts.
                _seq2.AppendInterval(2.75f);
                _seq2.Append(MaskContainer.DOScale(Vector3.one, 1.5f));
                _seq2.AppendInterval(1f);

                _seq2.AppendCallback(() =>
                {
                    ImageNo.gameObject.SetActive(true);
                    CharacterContainer.gameObject.SetActive(true);
                });
                _seq2.Append(ImageNo.rectTransform.DOShakeScale(1));
                _seq2.AppendInterval(1);
                _seq2.AppendCallback(() =>
                {
                    ImageNo.gameObject.SetActive(false);
                });
                // The mask collapses to 0.01 over 0.5 s, then the cover snaps opaque and the mask
                // to zero, leaving a black screen for the caption.
                _seq2.Append(MaskContainer.DOScale(new Vector3(0.01f, 0.01f, 1), 0.5f));
                _seq2.Append(ImageBlackCover.DOFade(1, 0));
                _seq2.Append(MaskContainer.DOScale(Vector3.zero, 0));
                _seq2.AppendInterval(2f);
                _seq2.Append(TextAFewDaysLayer.DOFade(1, 1f));

                // This runs while the screen is black and the caption is visible, so swapping to
                // museum 1 and resetting the swipe block to 0 happens out of view.
                _seq2.AppendCallback(() =>
                {
                    MapController.SetFireAnimation(5, false);
                    MapController.LoadMuseum(1, "Default");
                    SwipeController.SetBlock(0);
                });
                _seq2.AppendInterval(3f);
                
                _seq2.Append(TextAFewDaysLayer.DOFade(0, 1f));

                // The popup closes only after the caption has faded out completely.
                _seq2.OnComplete(() => ClosePopup(_tutorialFlag));
                _seq2.Play();
            }
        }

        public override void OnDialogueAnimationFinished()
        {
            // Waits one second after each line's animation, then shows the next line or, if none
            // remain, starts the closing sequence.
            _seq = DOTween.Sequence();
            _seq.AppendInterval(1f);
            _seq.OnComplete(CheckLoadNextDialogue);
        }

        #endregion
    }
}
