using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public static class LORVAFENEffect
    {
        /// <summary>
        /// Effects are timed in frames at 30 fps: FrameToSec(9) is 0.3 s.
        /// </summary>
        private const float FramesPerSecond = 30f;

        private const float StarBaseScale = 0.6f;
        private const float StarScalePerAmplitude = 0.1f;

        /// <summary>
        /// White at zero alpha, used as the target when fading a star out.
        /// </summary>
        public static readonly Color ZeroAlpha = new Color(1f, 1f, 1f, 0f);

        public static float FrameToSec(int frame)
        {
            return frame / FramesPerSecond;
        }

        /// <summary>
        /// Inserts one twinkle of a star into the sequence: the star fades in while it grows and turns, stays
        /// at its peak for frameTwinkle frames, fades out, then rests for frameBetween frames.
        /// Returns the time the twinkle takes, so calls can be chained.
        /// </summary>
        public static float InsertStarTwinkle(Sequence seq, Image image, float startTime, int duration = 9, int amplitude = 4, int offsetSize = 11, int frameBetween = 0, int frameTwinkle = 0)
        {
            float halfTime = FrameToSec(duration) / 2f;
            // With the default amplitude of 4, the peak is 0.6 + 0.4 = 1.0.
            float peakScale = StarBaseScale + amplitude * StarScalePerAmplitude;
            // The fade-out begins after the fade-in half and the hold. With duration 9 and
            // frameTwinkle 11, that is start + 0.15 + 0.367 s.
            float fadeOutTime = startTime + halfTime + FrameToSec(frameTwinkle);

            seq.Insert(startTime, image.DOFade(1f, halfTime));
            seq.Insert(startTime, image.transform.DOScale(new Vector3(peakScale, peakScale, 1f), halfTime));
            seq.Insert(startTime, image.transform.DOLocalRotate(new Vector3(0f, 0f, offsetSize), halfTime));

            seq.Insert(fadeOutTime, image.DOFade(0f, halfTime));
            seq.Insert(fadeOutTime, image.transform.DOScale(new Vector3(StarBaseScale, StarBaseScale, 1f), halfTime));
            seq.Insert(fadeOutTime, image.transform.DOLocalRotate(Vector3.zero, halfTime));

            // The fade-out ends at duration + frameTwinkle, then frameBetween frames of rest
            // follow. 9 + 11 + 4 = 24 frames, which is 0.8 s.
            return FrameToSec(duration + frameTwinkle + frameBetween);
        }
    }
}
