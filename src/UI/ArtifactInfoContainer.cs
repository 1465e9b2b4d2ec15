/*
 * Shows and hides an artifact info panel by scaling it vertically with a DOTween sequence;
 * IsPlaying tells callers whether a scale is still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class ArtifactInfoContainer : MonoBehaviour
    {
        public Text TextCollection;
        public Text TextDescription;
        public TrendIcon TrendIcon1;
        public TrendIcon TrendIcon2;

        public bool IsPlaying { get; private set; }

        private Sequence _seq;

        public void PlayOpenAnimation()
        {
            gameObject.SetActive(true);
            // Starts flat so the panel grows from zero height; 6 frames at 30 per second take 0.2
            // seconds.
            transform.localScale = new Vector3(1f, 0f, 1f);

            IsPlaying = true;
            _seq = DOTween.Sequence();
            _seq.Append(transform.DOScaleY(1f, LORVAFENEffect.FrameToSec(6)));
            _seq.OnComplete(() =>
            {
                IsPlaying = false;
            });
            _seq.Play();
        }

        public void PlayCloseAnimation()
        {
            IsPlaying = true;
            _seq = DOTween.Sequence();
            _seq.Append(transform.DOScaleY(0f, LORVAFENEffect.FrameToSec(6)));
            _seq.OnComplete(() =>
            {
                IsPlaying = false;
                gameObject.SetActive(false);
                // Restores full scale after deactivating, so the panel is not left flat if it is
                // shown another way.
                transform.localScale = Vector3.one;
            });
            _seq.Play();
        }
    }
}
