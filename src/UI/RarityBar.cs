/*
 * Displays a star rating with an optional amount label and can play a small hop. PlayAnimation
 * lifts the number text and the star row 6 units over 0.15 s, then drops them back to 0 over 0.075
 * s, with both hops starting together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class RarityBar : MonoBehaviour
    {
        public Text TextNumber;
        public Image ImageAmountTextBg;
        public Image[] ImageStarArray;
        public RectTransform StarContainer;

        private Sequence _animationSeq;

        public RarityBar()
        {
        }

        public void PlayAnimation()
        {
            if (this._animationSeq != null && this._animationSeq.IsPlaying())
            {
                // Kill(false) leaves an interrupted hop wherever it stopped, and the new tweens
                // start moving from that position.
                this._animationSeq.Kill(false);
            }
            this._animationSeq = DOTween.Sequence();

            var textAnimationSeq = DOTween.Sequence();
            textAnimationSeq.Append(TextNumber.rectTransform.DOLocalMoveY(6, 0.15f));
            textAnimationSeq.Append(TextNumber.rectTransform.DOLocalMoveY(0, 0.075f));
            _animationSeq.Insert(0, textAnimationSeq);

            var starAnimationSeq = DOTween.Sequence();
            starAnimationSeq.Append(StarContainer.DOLocalMoveY(6, 0.15f));
            starAnimationSeq.Append(StarContainer.DOLocalMoveY(0, 0.075f));
            _animationSeq.Insert(0, starAnimationSeq);

            _animationSeq.Play();
        }

        public void ShowAmountText(bool isShow)
        {
            ImageAmountTextBg.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Setting the text also reveals its background.
        /// </summary>
        public void SetAmountText(string text)
        {
            TextNumber.text = text;
            ShowAmountText(true);
        }

        /// <summary>
        /// Shows the first rarity stars and hides the rest. For example, rarity 3 with five stars
        /// shows indices 0 to 2, while 0 or less hides all.
        /// </summary>
        public void SetRarity(int rarity)
        {
            for (int i = 0; i < ImageStarArray.Length; i++)
            {
                ImageStarArray[i].gameObject.SetActive(i < rarity);
            }
        }
    }
}
