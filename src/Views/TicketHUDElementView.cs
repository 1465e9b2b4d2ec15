/*
 * Toggles a remaining-time bubble on a HUD ticket element. Each click finishes any running tween
 * and then scales the timer background in or out. A shown timer hides itself after a 5 second
 * hold.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class TicketHUDElementView : HUDElementView
    {
        public Image ImageTimerBg;
        public Text TextRemainTime;

        private Sequence _seq;

        private bool _isShowingTimer;

        public void Awake()
        {
            // Starts hidden at zero scale, so the first click shows it.
            ImageTimerBg.transform.localScale = new Vector3(0f, 0f, 1f);
        }

        public void OnClicked()
        {
            // The state is read before Complete because completing a show sequence runs its
            // OnComplete, which clears the flag and starts a hide. A click during the show
            // animation therefore still ends hidden.
            bool isShowingTimer = _isShowingTimer;
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Complete();
            }

            if (isShowingTimer)
            {
                PlayHideAnimation();
            }
            else
            {
                PlayShowAnimation();
            }

            _isShowingTimer = !isShowingTimer;
        }

        private void PlayShowAnimation()
        {
            _seq = DOTween.Sequence();
            _seq.Append(ImageTimerBg.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f));
            _seq.Append(ImageTimerBg.transform.DOScale(new Vector3(0.95f, 0.95f, 1f), 0.1f));
            _seq.Append(ImageTimerBg.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
            _seq.AppendInterval(5f);
            // Auto-hide clears the flag itself, so the next click shows the timer again.
            _seq.OnComplete(() => { _isShowingTimer = false; PlayHideAnimation(); });

            _seq.Play();
        }

        private void PlayHideAnimation()
        {
            _seq = DOTween.Sequence();
            _seq.Append(ImageTimerBg.transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f));
            _seq.Play();
        }

        /// <summary>
        /// Both setters write the same label.
        /// </summary>
        public void SetTimerText(string strValue)
        {
            TextRemainTime.text = strValue;
        }

        public void SetText(string v)
        {
            TextRemainTime.text = v;
        }

    }
}
