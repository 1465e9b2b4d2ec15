/*
 * Drives a looping gacha glow. One sequence spins the glow image endlessly, while a second fades
 * and scales each star through a chain of twinkles from that star's own start frame. PlayAnimation
 * discards any playing sequences before rebuilding both. StopAnimation rewinds and kills them and
 * then hides everything. Hide zeroes the alpha of the glow and stars without touching their RGB.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class GachaGlowEffect : MonoBehaviour
    {
        public Image ImageGlow;
        public Image[] ImageStarArray; 
        
        /// <summary>
        /// Per-star start frames (converted to seconds by FrameToSec) and colors, read by star
        /// index modulo the array length. The first five stars are yellow and the next six white.
        /// With more than eleven stars the pattern repeats, so the twelfth star reuses frame 23 and
        /// yellow.
        /// </summary>
        readonly int[] StarStartTimeArray = new[] {23, 15, 30, 7, 0, 16, 24, 20, 5, 9, 14};
        readonly bool[] StarIsYellowArray = new[] {true, true, true, true, true, false, false, false, false, false, false};
        
        private Sequence _rotateSeq;
        private Sequence _starSequence;
            
        public void PlayAnimation()
        {
            // A still-playing sequence is rewound so its targets return to their starting values,
            // then killed before the new one replaces it, so that two sequences do not drive the
            // same transform.
            if (_rotateSeq != null && _rotateSeq.IsPlaying())
            {
                _rotateSeq.Rewind(true);
                _rotateSeq.Kill(false);
            }
            
            _rotateSeq = DOTween.Sequence();
            // A loop count of -1 repeats without end. Each pass turns the glow by -90 degrees
            // about local Z over 2 seconds at linear speed.
            _rotateSeq.SetLoops(-1);
            _rotateSeq.Insert(0f,
                ImageGlow.transform.DOLocalRotate(new Vector3(0f, 0f, -90f), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
            
            _rotateSeq.Play();

            
            if (_starSequence != null && _starSequence.IsPlaying())
            {
                _starSequence.Rewind(true);
                _starSequence.Kill(false);
            }
            
            _starSequence = DOTween.Sequence();
            _starSequence.SetLoops(-1);
            
            for (int i = 0; i < ImageStarArray.Length; i++)
            {
                var startTime = StarStartTimeArray[i % StarStartTimeArray.Length];
                var isYellow = StarIsYellowArray[i % StarIsYellowArray.Length];
                
                if (isYellow)
                {
                    InsertStarAnimationYellow(_starSequence, ImageStarArray[i], LORVAFENEffect.FrameToSec(startTime));    
                }
                else
                {
                    InsertStarAnimationWhite(_starSequence, ImageStarArray[i], LORVAFENEffect.FrameToSec(startTime));
                }
            }
            
            _starSequence.Play();
        }
        
        public void Hide()
        {
            ImageGlow.color = new Color(ImageGlow.color.r, ImageGlow.color.g, ImageGlow.color.b, 0f);
            foreach (var imageStar in ImageStarArray)
            {
                imageStar.color = new Color(imageStar.color.r, imageStar.color.g, imageStar.color.b, 0f);
            }
        }

        public void StopAnimation()
        {
            // Only playing sequences are rewound and killed; Hide clears the alpha in either case.
            if (_rotateSeq != null && _rotateSeq.IsPlaying())
            {
                _rotateSeq.Rewind(true);
                _rotateSeq.Kill(false);
            }
            
            if (_starSequence != null && _starSequence.IsPlaying())
            {
                _starSequence.Rewind(true);
                _starSequence.Kill(false);
            }
            
            Hide();
        }
        
        private void InsertStarAnimationWhite(Sequence seq, Image imageStar, float startTime)
        {
            // Zero-duration tweens snap the star invisible and to 0.6 scale at its start time, so
            // every loop starts from the same pose.
            seq.Insert(startTime, imageStar.DOFade(0f, 0f).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0f).SetEase(Ease.Linear));

            // The twinkles begin a ten-thousandth of a second after the snap instead of at the
            // same instant.
            startTime += 0.0001f;
            // InsertStarTwinkle returns the time it occupies. Adding that return value moves
            // startTime to the end of the twinkle, so the five twinkles play back to back.
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 6, 4, 10);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 6, 4, 10);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 6, 4, 10);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 6, 4, 10);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 6, 4, 10);
            
            seq.Play();
        }

        private void InsertStarAnimationYellow(Sequence seq, Image imageStar, float startTime)
        {
            seq.Insert(startTime, imageStar.DOFade(0f, 0f).SetEase(Ease.Linear));
            seq.Insert(startTime, imageStar.rectTransform.DOScale(0.6f, 0f).SetEase(Ease.Linear));

            startTime += 0.0001f;
            // Yellow stars use the same five-twinkle chain with arguments 9, 4, 11 instead of the
            // white stars' 6, 4, 10.
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            startTime += LORVAFENEffect.InsertStarTwinkle(seq, imageStar, startTime, 9, 4, 11);
            
            seq.Play();
        }
    }
}
