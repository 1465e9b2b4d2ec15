/*
 * Flipbook animation for an Image. An endlessly looping DOTween sequence waits 0.33 seconds and
 * then shows the next sprite in SpriteArray, wrapping to the start. PlayAnimation ignores calls
 * while the sequence is already playing, and StopAnimation kills it and hides the image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class UISpriteAnimation : MonoBehaviour
    {
        public Image ImageTarget;
        public Sprite[] SpriteArray;

        private int _spriteIndex;
        private Sequence _seq;

        public void PlayAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                return;
            }

            _seq = DOTween.Sequence();
            _seq.AppendInterval(0.33f);
            _seq.AppendCallback(() =>
            {
                // The index advances before the sprite is set, so the first frame shown after the
                // delay is index 1. The index is kept across stop and play. SpriteArray must not
                // be empty, because modulo by zero throws.
                _spriteIndex = (_spriteIndex + 1) % SpriteArray.Length;
                ImageTarget.sprite = SpriteArray[_spriteIndex];
            });
            // -1 makes the interval-and-callback pair repeat until the sequence is killed.
            _seq.SetLoops(-1);
            _seq.Play();
            ImageTarget.gameObject.SetActive(true);
        }

        public void StopAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }
            ImageTarget.gameObject.SetActive(false);
        }
    }
}
