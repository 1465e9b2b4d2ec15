/*
 * Runs a tap-reward bubble that pops in, pulses in a loop, and on click bursts with a spark,
 * fading its contents and sending three stars along fixed paths before calling the despawn
 * callback. SetData picks a present or currency icon, subscribes to trend changes and empties the
 * fill. SetTrendBonus colors the fill and outline from the matching trend config. When a trend is
 * active, it also calls Refresh, which maps the cooldown progress of TapIncomeData onto the two
 * fill images. All animations share _sequence, and each start kills a running one so that only one
 * timeline moves the transforms.
 */
namespace LORVAFEN.UI
{
    using System;
    using DG.Tweening;
    using Melsatra;
    using LORVAFEN.Config;
    using LORVAFEN.Controllers;
    using LORVAFEN.Model;
    using UnityEngine;
    using UnityEngine.UI;
    using Random = UnityEngine.Random;

    public class TapEffect : TapEffectBase
    {
        /// <summary>
        /// Heights used by Refresh to turn the outline's fill fraction into the inner fill's
        /// fraction; BottomDelta is subtracted before dividing by BaseHeight.
        /// </summary>
        private const float OutlineHeight = 91 ;
        private const float BaseHeight = 79;
        private const float BottomDelta = 6f;
        /// <summary>
        /// The fill never starts below 20%; the remaining 80% follows the cooldown progress.
        /// </summary>
        private const float PrefillPercent = 0.2f;

        /// <summary>
        /// Waypoints passed to InsertStarAnimation for the click burst. The blue and purple paths
        /// head to negative x and the pink path to positive x.
        /// </summary>
        private static readonly Vector2[] BlueStarPathArray = new Vector2[]
        {
            new Vector2(-60f, 30f),
            new Vector2(-90f, 0f),
        };

        private static readonly Vector2[] PurpleStarPathArray = new Vector2[]
        {
            new Vector2(-60f, 5),
            new Vector2(-90f, -30f),
        };

        private static readonly Vector2[] PinkStarPathArray = new Vector2[]
        {
            new Vector2(60f, 30f),
            new Vector2(90f, 0f),
        };

        public UIConfig UIConfig;

        public CanvasGroup Container;
        public Image ImageOutlineFillBg;
        public Image ImageFillBg;

        public Image ImageStarBlue;
        public Image ImageStarPink;
        public Image ImageStarPurple;
        public Image ImageSpark;

        public Image ImageCurrencyIcon;

        public Text TextGain;
        public Image ImageGainIcon;
        public Transform GainCurrencyAnchor;
        public Sprite SpriteBubbleBg;

        public Text TextTrendBonus;
        public BetterTextOutline TextOutlineTrendBonus;

        public TapIncomeTrendConfig[] TrendConfigArray;

        private Sequence _sequence;

        public void SetData(TapContainer tapContainer, Action<TapEffectBase> clickCb, Action<TapEffectBase> despawnCb, string trendBonus)
        {
            base.SetData(tapContainer, clickCb, despawnCb);
            // A "Present" reward takes its icon from SpriteAtlas by the container's Icon name.
            // Every other type uses the UIConfig icon for its reward type.
            switch (this.TapContainer.RewardType)
            {
                case "Present":
                    this.ImageCurrencyIcon.sprite = this.SpriteAtlas.GetSprite(this.TapContainer.Icon);
                    break;
                default:
                    this.ImageCurrencyIcon.sprite = this.UIConfig.GetCurrencyIcon(this.TapContainer.RewardType);
                    break;
            }

            this.AddDisposable(PropertyWeakSubscription.Subscribe(this.TapContainer, () => this.TapContainer.TriggerTrendBonus, this.OnTrendChanged));
            // Applies the current trend immediately instead of waiting for a change notification.
            this.SetTrendBonus(this.TapContainer.TriggerTrendBonus);
            // Runs after SetTrendBonus, so any fill that Refresh set for an active trend is reset
            // to zero here until the next Refresh.
            this.ImageOutlineFillBg.fillAmount = this.ImageFillBg.fillAmount = 0;
        }

        public void OnTrendChanged()
        {
            this.SetTrendBonus(this.TapContainer.TriggerTrendBonus);
        }

        public override void PlayAnimation()
        {
            if (this._sequence != null && this._sequence.IsPlaying())
            {
                this._sequence.Kill();
            }

            // Start pose: tilted 18.4 degrees, squashed to 0.926 by 0.636, with the container
            // transparent and the icon, gain icon and gain text hidden.
            this.Container.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 18.4f));
            this.Container.transform.localScale = new Vector3(0.926f, 0.636f, 1f);
            this.Container.alpha = 0f;
            this.ImageCurrencyIcon.color = LORVAFENEffect.ZeroAlpha;
            this.ImageCurrencyIcon.transform.localPosition = Vector3.zero;
            this.ImageCurrencyIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            this.ImageGainIcon.color = LORVAFENEffect.ZeroAlpha;
            this.TextGain.color = LORVAFENEffect.ZeroAlpha;

            this._sequence = DOTween.Sequence();
            // Insert places tweens at absolute times, so they overlap. The rotation returns to
            // zero over frames 0–14. Fade-in and overshoot to 1.045 by 1.117 take frames 0–10,
            // then the scale settles to 1 by frame 16. The icon fades in over frames 4–10 rising
            // to y 10, then drops to y 5 by frame 16.
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.Container.transform.DOLocalRotate(Vector3.zero, LORVAFENEffect.FrameToSec(14)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.Container.DOFade(1f, LORVAFENEffect.FrameToSec(10)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.Container.transform.DOScale(new Vector3(1.045f, 1.117f, 1f), LORVAFENEffect.FrameToSec(10)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(10), this.Container.transform.DOScale(new Vector3(1f, 1f, 1f), LORVAFENEffect.FrameToSec(6)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(4), this.ImageCurrencyIcon.DOColor(Color.white, LORVAFENEffect.FrameToSec(6)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(4), this.ImageCurrencyIcon.transform.DOLocalMoveY(10f, LORVAFENEffect.FrameToSec(6)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(10), this.ImageCurrencyIcon.transform.DOLocalMoveY(5f, LORVAFENEffect.FrameToSec(6)));
            // After the pop-in, the looping pulse takes over.
            this._sequence.OnComplete(() =>
            {
                this.PlayLoopAnimation();
            });
            this._sequence.Play();
        }

        public override void PlayLoopAnimation()
        {
            if (this._sequence != null && this._sequence.IsPlaying())
            {
                this._sequence.Kill();
            }

            this._sequence = DOTween.Sequence();
            // One cycle takes 36 frames: over 18 frames the container and icon grow to 1.15 while
            // the icon rises to y 12.5, then over 18 frames they return to 1 and y 5, all linear.
            // SetLoops(-1) repeats it until another animation kills the sequence.
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.Container.transform.DOScale(new Vector3(1.15f, 1.15f, 1f), LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.ImageCurrencyIcon.transform.DOLocalMoveY(12.5f, LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.ImageCurrencyIcon.transform.DOScale(new Vector3(1.15f, 1.15f, 1f), LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(18), this.Container.transform.DOScale(new Vector3(1f, 1f, 1f), LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(18), this.ImageCurrencyIcon.transform.DOLocalMoveY(5f, LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(18), this.ImageCurrencyIcon.transform.DOScale(new Vector3(1f, 1f, 1f), LORVAFENEffect.FrameToSec(18)).SetEase(Ease.Linear));
            this._sequence.SetLoops(-1);
        }

        public override void PlayClickedAnimation()
        {
            base.PlayClickedAnimation();
            
            // Unsubscribing keeps trend changes from recoloring the bubble during the burst.
            this.ClearDisposables();
            // Forces full opacity, because the pop-in or pulse may have been cut off midway; the
            // burst then always fades from the same state.
            this.Container.alpha = 1f;
            this.ImageCurrencyIcon.color = Color.white;
            this.TextTrendBonus.color = Color.white;

            this.ImageStarPink.transform.localPosition = Vector3.zero;
            this.ImageStarPurple.transform.localPosition = Vector3.zero;

            if (this._sequence != null && this._sequence.IsPlaying())
            {
                this._sequence.Kill();
            }

            this._sequence = DOTween.Sequence();
            // Spark: it grows to 1.2 and becomes opaque over frames 0–6, then shrinks to 0.85 over
            // frames 7–11 and fades out over frames 7–13.
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.ImageSpark.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), LORVAFENEffect.FrameToSec(6)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(7), this.ImageSpark.transform.DOScale(new Vector3(0.85f, 0.85f, 1f), LORVAFENEffect.FrameToSec(4)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.ImageSpark.DOColor(Color.white, LORVAFENEffect.FrameToSec(6)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(7), this.ImageSpark.DOColor(LORVAFENEffect.ZeroAlpha, LORVAFENEffect.FrameToSec(6)));

            // The icon, the container and the trend text all fade out together over 13 frames.
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.ImageCurrencyIcon.DOColor(LORVAFENEffect.ZeroAlpha, LORVAFENEffect.FrameToSec(13)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.Container.DOFade(0, LORVAFENEffect.FrameToSec(13)));
            this._sequence.Insert(LORVAFENEffect.FrameToSec(0), this.TextTrendBonus.DOColor(LORVAFENEffect.ZeroAlpha, LORVAFENEffect.FrameToSec(13)));

            // The stars start 3 frames apart, at frames 3, 6 and 9. The pink star uses the
            // opposite signs for the last two arguments along with its rightward path.
            this.InsertStarAnimation(this._sequence, this.ImageStarBlue, LORVAFENEffect.FrameToSec(3), new Vector2(-5f, 20f), TapEffect.BlueStarPathArray, -15, 30);
            this.InsertStarAnimation(this._sequence, this.ImageStarPurple, LORVAFENEffect.FrameToSec(6), new Vector2(-5f, -20f), TapEffect.PurpleStarPathArray, -15, 30);
            this.InsertStarAnimation(this._sequence, this.ImageStarPink, LORVAFENEffect.FrameToSec(9), new Vector2(5f, 10f), TapEffect.PinkStarPathArray, 15, -30);
            
            // OnComplete fires only after the longest tween ends, including the star tweens.
            this._sequence.OnComplete(() =>
            {
               this.DespawnCb?.Invoke(this);
            });
            this._sequence.Play();

            // The sound is started at the moment of the click, independent of the sequence.
            GameLogicController.Instance.ViewManager.SoundManager.Play("LORVAFEN_SFX_GENERAL_TapBubble", 0);
        }

        public void OnClicked()
        {
            // The click callback runs only while IsClicked is false.
            if (IsClicked == false)
            {
                this.ClickCb?.Invoke(this);
            }
        }

        public void SetTrendBonus(string trend)
        {
            if (trend == null)
            {
                // With no trend, the config is chosen by the reward type's name, and the
                // multiplier text shows only when the multiplier is above 1.
                trend = this.TapContainer.RewardType;
                this.TextTrendBonus.gameObject.SetActive(this.TapContainer.RewardMultiplier > 1);
                this.TextTrendBonus.color = Color.white;
            }
            else
            {
                this.TextTrendBonus.gameObject.SetActive(true);
                this.TextTrendBonus.color = Color.white;
                // Only an active trend updates the cooldown fill here.
                this.Refresh();
            }

            // The first config whose Name matches sets the colors. If none matches, the previous
            // colors and text stay.
            foreach (var config in this.TrendConfigArray)
            {
                if (config.Name == trend)
                {
                    this.ImageFillBg.color = config.TextBaseColor;
                    this.ImageOutlineFillBg.color = config.TextOutlineColor;
                    this.TextOutlineTrendBonus.effectColor = config.TextOutlineColor;
                    this.TextTrendBonus.text = $"X{this.TapContainer.RewardMultiplier:0}";
                    break;
                }
            }
        }

        public override void Refresh()
        {
            // Without TapIncomeData, both fills keep their current amounts.
            if (this.TapContainer.TapIncomeData != null)
            {
                float cooldown = this.TapContainer.TapIncomeData.TapCooldownRemainTime;
                float cooldownTime = this.TapContainer.TapIncomeData.TapCooldownTime;

                // Example: with cooldownTime 10 and 5 s remaining, percent = 0.2 + 0.8 × 0.5 =
                // 0.6, and the inner fill is (91 × 0.6 − 6) / 79 = 48.6 / 79 ≈ 0.615. With 0
                // remaining, the inner value is 85 / 79 ≈ 1.076; Unity's Image clamps fillAmount
                // to 1.
                var percent = PrefillPercent + 0.8f * ((cooldownTime - cooldown) / cooldownTime);
                this.ImageOutlineFillBg.fillAmount = percent;
                this.ImageFillBg.fillAmount = (OutlineHeight * percent - BottomDelta) / BaseHeight;
            }
        }
    }
}
