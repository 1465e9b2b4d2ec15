/*
 * Describes one tap target on the map: what kind of tap it is, what it pays, the object and effect
 * it belongs to, and the callbacks run when it is clicked or its animation ends. When a tap income
 * source is attached, the payout base and the cooldown are read live from it.
 */
using System;
using System.ComponentModel;
using LORVAFEN.Models;
using LORVAFEN.Views;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LORVAFEN.UI
{
    public class TapContainer : INotifyPropertyChanged
    {
        public TapType Type { get; set; }
        public string RewardType { get; set; }
        public long RewardValueMax { get; set; }
        public decimal RewardMultiplier { get; set; }

        /// <summary>
        /// Uses the tap income's current amount when attached, otherwise falls back to
        /// RewardValueMax.
        /// </summary>
        public long RewardValueBase
        {
            get
            {
                if (TapIncomeData != null)
                {
                    return TapIncomeData.CurrentTapAmount;
                }
                
                return RewardValueMax;
            }
        }

        public long RewardValue
        {
            // Decimal product truncated toward zero by the cast: base 7 with multiplier 0.5 gives
            // 3, base 150 with 1.5 gives 225.
            get { return (long) (RewardValueBase * RewardMultiplier); }
        }

        public long RewardTapGainAmount { get; set; }
        public string Icon { get; set; }
        public string Message { get; set; }
        public ITapIncome TapIncomeData { get; set; }
        public IMapObject Target { get; set; }
        public TapEffectBase Effect { get; set; }
        public Action<TapContainer> OnClickedCb { get; set; }
        public Action<TapContainer> FinishAnimationCb { get; set; }
        public Func<bool> HasIncomeBonusVideoBuff { get; set; }
        public int RewardPresentAmount { get; set; }

        public int ExhibitId { get; set; }

        public string DecorationType { get; set; }

        private string _triggerTrendBonus;

        public string TriggerTrendBonus
        {
            get { return _triggerTrendBonus; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _triggerTrendBonus = value;
                this.RaisePropertyChanged("TriggerTrendBonus", PropertyChanged);
            }
        }

        public float RemainTime
        {
            // Zero when no tap income is attached.
            get
            {
                if (TapIncomeData != null)
                {
                    return TapIncomeData.TapCooldownRemainTime;
                }

                return 0;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public enum TapType
        {
            None,
            TapVisitor,
            TapIncome,
            Cooldown
        }
    }
}
