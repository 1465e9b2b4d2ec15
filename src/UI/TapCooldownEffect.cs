/*
 * Shows a bubble for a tap reward on cooldown: base and maximum reward values, the remaining time
 * or READY!, and a multiplier badge colored by the active trend. SetData subscribes to the
 * container's TriggerTrendBonus so the badge follows changes, then fills the display. Each
 * OnUpdateElement call adds its elapsed time to _timeShowed. Once DisplaySeconds is reached, it
 * starts DelayedDespawn, which goes through OnClicked to the click callback. PlayClickedAnimation
 * clears the subscriptions and calls the despawn callback when its sequence completes.
 */
namespace LORVAFEN.UI
{
    using System;
    using System.Collections;
    using DG.Tweening;
    using Melsatra;
    using LORVAFEN.Controllers;
    using UnityEngine;
    using UnityEngine.UI;

    public class TapCooldownEffect : TapEffectBase
    {
        /// <summary>
        /// Seconds of accumulated update time after which the bubble dismisses itself.
        /// </summary>
        private const int DisplaySeconds = 5;

        public UIConfig UIConfig;

        public Image ImageBubbleBg;
        public Image ImageTimer;
        public Text TextRemainTime;

        public Text TextCurrencyGain;
        public LayoutElement LayoutCurrencyGain;

        public Image ImageCurrencyIcon;

        public Image ImageTrendBonusBg;
        public Text TextTrendBonus;
        public BetterTextOutline TextOutlineTrendBonus;

        public CanvasGroup CanvasGroup;

        public TapIncomeTrendConfig[] TrendConfigArray;

        private Sequence _sequence;

        /// <summary>
        /// Reset to 0 in SetData, so every SetData call restarts the display countdown.
        /// </summary>
        private float _timeShowed;

        private string _rewardValueMax;

        public override void SetData(TapContainer tapContainer, Action<TapEffectBase> clickCb, Action<TapEffectBase> despawnCb)
        {
            base.SetData(tapContainer, clickCb, despawnCb);
            // Drops subscriptions from an earlier SetData call before adding the new one, so only
            // the current container's trend changes reach this bubble.
            this.ClearDisposables();
            this._timeShowed = 0;
            this.ImageCurrencyIcon.sprite = this.UIConfig.GetCurrencyIcon(this.TapContainer.RewardType);
            this.TextCurrencyGain.color = this.UIConfig.GetCurrencyColor(this.TapContainer.RewardType);
            this.AddDisposable(PropertyWeakSubscription.Subscribe(tapContainer, () => tapContainer.TriggerTrendBonus, this.OnTrendChanged));
            // Applies the current trend now instead of waiting for a change notification.
            this.OnTrendChanged();
            // Passing zero fills the texts without advancing _timeShowed.
            this.OnUpdateElement(0);
            this.IsClicked = false;
        }

        public override void PlayAnimation()
        {
            if (this._sequence != null && this._sequence.IsPlaying())
            {
                this._sequence.Kill();
            }

            this._sequence = DOTween.Sequence();

            // When this sequence completes, control passes to PlayLoopAnimation.
            this._sequence.OnComplete(() =>
            {
                this.PlayLoopAnimation();
            });
            this._sequence.Play();
        }

        public override void PlayLoopAnimation()
        {
            // Here the loop step only stops a running sequence and starts nothing new.
            if (this._sequence != null && this._sequence.IsPlaying())
            {
                this._sequence.Kill();
            }
        }

        public override void PlayClickedAnimation()
        {
            // Unsubscribing first keeps trend changes from editing the badge while the bubble is
            // leaving.
            this.ClearDisposables();
            if (this._sequence != null && this._sequence.IsPlaying())
            {
                // Kill(true) completes the running sequence before it is killed, so its end values
                // are applied before the new sequence starts.
                this._sequence.Kill(true);
            }

            this._sequence = DOTween.Sequence();
            this._sequence.OnComplete(() =>
            {
                this.DespawnCb?.Invoke(this);
            });
            this._sequence.Play();
        }

        public void OnClicked()
        {
            // The click callback runs only while IsClicked is false; SetData resets it to false.
            if (!this.IsClicked)
            {
                this.ClickCb?.Invoke(this);
            }
        }

        public override void OnUpdateElement(float timePassed)
        {
            // An inactive bubble neither refreshes its text nor accumulates display time.
            if (!this.gameObject.activeSelf)
            {
                return;
            }

            var valueMax = Converters.ShortenNumberText(this.TapContainer.RewardValueMax);
            // The base value is left-padded with spaces to the length of the max text so the two
            // values line up. For example, if the max text has 4 characters and the base text has
            // 2, the base text gets two leading spaces.
            var valueBase = Converters.ShortenNumberText(this.TapContainer.RewardValueBase).PadLeft(valueMax.Length, ' ');

            this.TextCurrencyGain.text = $"{valueBase} <color=white>/ {valueMax}</color>";

            // The cast truncates toward zero, so 0.7 seconds remaining counts as 0 and shows
            // READY!.
            var cooldown = (int)this.TapContainer.RemainTime;
            
            if (cooldown > 0)
            {
                this.TextRemainTime.text = Converters.ShortTimeText((int)this.TapContainer.RemainTime, 2);
            }
            else
            {
                this.TextRemainTime.text = $"<color=#2fff6a>{"READY!"}</color>";
            }

            this._timeShowed += timePassed;
            // Once the threshold is reached, this check stays true for every later update call.
            if (this._timeShowed >= DisplaySeconds)
            {
                this.StartCoroutine(DelayedDespawn());
            }
        }

        public void OnTrendChanged()
        {
            this.SetTrendBonus(this.TapContainer.TriggerTrendBonus);
        }

        public void SetTrendBonus(string trend)
        {
            // A null trend means no trend bonus. The "Default" config is used, and the badge shows
            // only when the multiplier is above 1.
            if (trend == null)
            {
                trend = "Default";
                this.ImageTrendBonusBg.gameObject.SetActive(this.TapContainer.RewardMultiplier > 1);
            }
            else
            {
                this.ImageTrendBonusBg.gameObject.SetActive(true);
            }

            // The first config whose Name matches wins. If none matches, the colors and text stay
            // as they were.
            foreach (var config in this.TrendConfigArray)
            {
                if (config.Name == trend)
                {
                    this.ImageTrendBonusBg.color = config.TextBaseColor;
                    this.TextOutlineTrendBonus.effectColor = config.TextOutlineColor;
                    // The "0" format prints no decimals, so a multiplier of 2 shows as "X2".
                    this.TextTrendBonus.text = $"X{this.TapContainer.RewardMultiplier:0}";
                    break;
                }
            }
        }

        public IEnumerator DelayedDespawn()
        {
            // Waits until the end of the frame, so the click runs after the current update pass
            // instead of inside it.
            yield return new WaitForEndOfFrame();
            this.OnClicked();
        }
    }
}
