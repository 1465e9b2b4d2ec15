/*
 * A speech bubble that shows either text or a random emoji and plays a timed pop. SetText or
 * SetRandomEmoji chooses which bubble background is visible. PlayAnimation then hides the bubble,
 * waits for the delay, shows it with a brief vertical shake and holds it for two seconds. Finally
 * it shrinks the bubble to zero and passes it to the caller's callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class QuipBubble : MonoBehaviour
    {
        public Image ImageTextBubbleBg;
        public Text Text;
        public Image ImageEmojiBubbleBg;
        public Image ImageEmojiIcon;

        public Sprite[] PositiveEmojiIconArray;
        public Sprite[] NegativeEmojiIconArray;

        Sequence _seq;

        public void SetText(string text)
        {
            ImageTextBubbleBg.gameObject.SetActive(true);
            ImageEmojiBubbleBg.gameObject.SetActive(false);
            Text.gameObject.SetActive(true);
            Text.text = text;
        }

        public void PlayAnimation(Action<QuipBubble> onFinishCb, float delay)
        {
            if (_seq != null && _seq.IsPlaying())
            {
                // An interrupted run is rewound and killed before restarting. The scale is then
                // reset to one because a previous run may have left it shrunk.
                _seq.Rewind(true);
                _seq.Kill(true);
            }
            transform.gameObject.SetActive(false);
            transform.localScale = Vector3.one;

            _seq = DOTween.Sequence();
            _seq.AppendInterval(delay);
            _seq.AppendCallback(() => { transform.gameObject.SetActive(true); });
            _seq.Append(transform.transform.DOShakeScale(0.1f, new Vector3(0, 0.5f, 0), 10, 90, true));
            _seq.AppendInterval(2);
            _seq.Append(transform.transform.DOScale(0, 0.33f));
            _seq.OnComplete(() =>
            {
                if (onFinishCb != null)
                {
                    onFinishCb(this);
                }
            });
            _seq.Play();
        }

        internal void SetRandomEmoji(bool isReal)
        {
            ImageTextBubbleBg.gameObject.SetActive(false);
            ImageEmojiBubbleBg.gameObject.SetActive(true);
            // isReal chooses the positive set. The int overload of Random.Range excludes its upper
            // bound, so the index stays within the array, which must not be empty.
            if (isReal)
            {
                int index = UnityEngine.Random.Range(0, PositiveEmojiIconArray.Length);
                ImageEmojiIcon.sprite = PositiveEmojiIconArray[index];
            }
            else
            {
                int index = UnityEngine.Random.Range(0, NegativeEmojiIconArray.Length);
                ImageEmojiIcon.sprite = NegativeEmojiIconArray[index];
            }
        }
    }
}
