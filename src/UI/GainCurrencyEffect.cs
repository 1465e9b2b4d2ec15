/*
 * Shows a floating "+amount" popup with an icon for a gained reward and can fly the icon to a
 * target. Init supplies the atlas for Present icons. SetData picks the icon, text and color, and
 * must come first because the animation uses the colors it stores. PlayAnimation builds and plays
 * the sequence after the current frame ends. InsertGainCurrencyAnimation can also add the same
 * timeline to an outside sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class GainCurrencyEffect : MonoBehaviour
    {
        public UIConfig UIConfig;
        public Text TextGain;
        public BetterTextOutline TextOutline;
        public Image ImageGainIcon;
        public Transform GainCurrencyAnchor;

        private Sequence _sequence;
        private Color _textColor;
        private Color _textColorZeroAlpha;
        private SpriteAtlas _spriteAtlas;

        public void Init(SpriteAtlas spriteAtlas)
        {
            _spriteAtlas = spriteAtlas;
        }

        public void SetData(string rewardType, long amount, string message = null, string icon = null)
        {
            switch (rewardType)
            {
                case "Coin":
                case "Gem":
                case "Cash":
                    var sprite = UIConfig.GetCurrencyIcon(rewardType);
                    ImageGainIcon.gameObject.SetActive(true);
                    ImageGainIcon.sprite = sprite;
                    ImageGainIcon.transform.localScale = Vector3.one;
                    // Leading spaces shift the number right within the text. Present uses ten
                    // spaces, four more than the six used by the currency types.
                    TextGain.text = string.Format("      +{0}", Converters.ShortenNumberText(amount));
                    break;
                case "Present":
                    // Present icons are looked up by name in the atlas from Init, so Init must run
                    // before any Present call.
                    var presentIcon = _spriteAtlas.GetSprite(icon);
                    ImageGainIcon.gameObject.SetActive(true);
                    ImageGainIcon.sprite = presentIcon;
                    ImageGainIcon.transform.localScale = Vector3.one;
                    TextGain.text = string.Format("          +{0}",Converters.ShortenNumberText(amount));
                    break;
            }

            // Runs for every reward type, including ones the switch ignores, which keep the icon
            // and text of the previous call.
            _textColor = UIConfig.GetCurrencyColor(rewardType);
            _textColorZeroAlpha = _textColor;
            _textColorZeroAlpha.a = 0f;
        }

        public void PlayAnimation(Transform target = null, System.Action callback=null)
        {
            StartCoroutine(PlayAnimationAfterFrame(target, callback));
        }
        
        private System.Collections.IEnumerator PlayAnimationAfterFrame(Transform target = null, System.Action callback=null)
        {
            // The sequence is built only after the current frame has finished rendering, not
            // during the call.
            yield return new WaitForEndOfFrame();
            
            if (_sequence != null && _sequence.IsPlaying())
            {
                // A running sequence is killed without completing, so its OnComplete callback does
                // not fire.
                _sequence.Kill(false);
            }
            
            _sequence = DOTween.Sequence();
            InsertGainCurrencyAnimation(_sequence, target, LORVAFENEffect.FrameToSec(0));
            _sequence.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }    
            });
            _sequence.Play();
        }

        public void InsertGainCurrencyAnimation(Sequence seq, Transform target, float startTime)
        {
            TextGain.transform.localPosition = Vector3.zero;
            // The text is reset to the local origin, and the icon is placed at the anchor offset
            // plus half its preferred width. This keeps positions from drifting across plays.
            ImageGainIcon.transform.localPosition = TextGain.transform.localPosition + GainCurrencyAnchor.transform.localPosition + new Vector3(ImageGainIcon.preferredWidth / 2f, 0f);

            var posImageGainIcon = ImageGainIcon.transform.localPosition;
            
            InsertBounce(seq, ImageGainIcon.transform, startTime);
            InsertFadeIn(seq, ImageGainIcon, startTime, Color.white);
            // After the bounce, the icon dips 5 units at frame 20 and returns at frame 24. From
            // frame 28 it either flies to the target or fades out. The text starts 2 frames behind
            // the icon and fades out at frame 20.
            seq.Insert(startTime + LORVAFENEffect.FrameToSec(20), ImageGainIcon.transform.DOLocalMoveY(posImageGainIcon.y - 5f, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));
            seq.Insert(startTime + LORVAFENEffect.FrameToSec(24), ImageGainIcon.transform.DOLocalMoveY(posImageGainIcon.y, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));
            
            if (target != null)
                InsertFlyCoinToTarget(seq, startTime + LORVAFENEffect.FrameToSec(28), target);
                                
            else
                InsertFadeOut(seq, ImageGainIcon, startTime + LORVAFENEffect.FrameToSec(28), LORVAFENEffect.ZeroAlpha);

            InsertBounce(seq, TextGain.transform, startTime + LORVAFENEffect.FrameToSec(2));
            InsertFadeIn(seq, TextGain, startTime + LORVAFENEffect.FrameToSec(2), _textColor);
            InsertFadeOut(seq, TextGain, startTime + LORVAFENEffect.FrameToSec(20), _textColorZeroAlpha);
        }

        public void InsertFlyCoinToTarget(Sequence seq, float startTime, Transform target)
        {
            // The target's world position is read once, here. X and Y use different durations and
            // eases, so the path curves. Everything finishes 1.1 seconds after startTime.
            seq.Insert(startTime, ImageGainIcon.transform.DOMoveX(target.transform.position.x, 1f).SetEase(Ease.OutCubic));
            seq.Insert(startTime, ImageGainIcon.transform.DOMoveY(target.transform.position.y, 1.1f).SetEase(Ease.OutQuad));
            seq.Insert(startTime+0.7f, ImageGainIcon.DOFade(0, 0.4f));
            seq.Insert(startTime+0.6f, ImageGainIcon.transform.DOScale(1.1f, 0.5f));
        }

        private void InsertBounce(Sequence seq, Transform obj, float startTime)
        {
            var posObj = obj.localPosition;
            
            // Drops the object 3 units at once. It then rises to +5 over 7 frames, sinks to -2
            // over 4 frames, and rests at its entry y by frame 15; all offsets are relative to
            // that entry y.
            obj.localPosition = new Vector3(posObj.x, posObj.y - 3f, posObj.z);
            seq.Insert(startTime, obj.DOLocalMoveY(posObj.y + 5f, LORVAFENEffect.FrameToSec(7)).SetEase(Ease.Linear));
            seq.Insert(startTime + LORVAFENEffect.FrameToSec(7), obj.DOLocalMoveY(posObj.y - 2f, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));
            seq.Insert(startTime + LORVAFENEffect.FrameToSec(11), obj.DOLocalMoveY(posObj.y, LORVAFENEffect.FrameToSec(4)).SetEase(Ease.Linear));            
        }

        private void InsertFadeIn(Sequence seq, MaskableGraphic obj, float startTime, Color color)
        {
            var duration = LORVAFENEffect.FrameToSec(6);

            // Both fade helpers make the graphic fully transparent immediately, when the sequence
            // is built, not when their tween begins.
            obj.color = LORVAFENEffect.ZeroAlpha;

            seq.Insert(startTime, obj.DOColor(color, duration).SetEase(Ease.Linear));
        }

        private void InsertFadeOut(Sequence seq, MaskableGraphic obj, float startTime, Color color)
        {
            var duration = LORVAFENEffect.FrameToSec(4);
            obj.color = LORVAFENEffect.ZeroAlpha;

            seq.Insert(startTime, obj.DOColor(color, duration).SetEase(Ease.Linear));
        }
    }
}
