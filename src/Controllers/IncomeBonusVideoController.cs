/*
 * Exposes the video-reward income buff stored in IIncomeBonusVideoService: its remaining time, its
 * cap, the time gained per video and its multiplier. ProgressTime and ProcessOfflineTime count the
 * remaining time down, and IncreaseBuffTime adds to it, capped at the maximum.
 * TriggerIncomeBuffChanged is set to true, raising a property change, when the buff runs out or
 * starts.
 */
using System.ComponentModel;
using LORVAFEN.Models;
using LORVAFEN.Service;
namespace LORVAFEN.Controllers
{
    public class IncomeBonusVideoController : IIncomeBonusVideoController, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field; the setter raises a change even when the value is unchanged.
        /// </summary>
        bool _TriggerIncomeBuffChanged;
        IIncomeBonusVideoService IncomeBonusVideoService { get; set; }
        public IncomeBonusVideoController(IIncomeBonusVideoService incomeBonusVideoService)
        {
            IncomeBonusVideoService = incomeBonusVideoService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always set to true here and never reset, so listeners react to the change notification
        /// rather than to the value.
        /// </summary>
        public bool TriggerIncomeBuffChanged
        {
            get
            {
                return _TriggerIncomeBuffChanged;
            }
            set
            {
                _TriggerIncomeBuffChanged = value;
                this.RaisePropertyChanged("TriggerIncomeBuffChanged", PropertyChanged);
            }
        }

        #region IIncomeBonusVideoController

        /// <summary>
        /// True only while the remaining time is positive.
        /// </summary>
        public bool HasIncomeBuff
        {
            get
            {
                return BuffRemainTime > 0;
            }
        }
        public float WatchVideoBuffGainTime
        {
            get
            {
                return IncomeBonusVideoService.IncomeBonusVideoBuffGainTime;
            }
        }
        public float BuffMaxTime
        {
            get
            {
                return IncomeBonusVideoService.IncomeBonusVideoBuffMaxTime;
            }
        }
        public float BuffRemainTime
        {
            get
            {
                return IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime;
            }
        }

        public decimal BuffMultiplier
        {
            get
            {
                return IncomeBonusVideoService.IncomeBonusVideoBuffMultiplier;
            }
        }

        /// <summary>
        /// Applies time spent away as one long frame, then clamps any stored remaining time that is
        /// above the current cap.
        /// </summary>
        public void ProcessOfflineTime(float timeDiffInSec)
        {
            if (timeDiffInSec > 0)
            {
                ProgressTime(timeDiffInSec);
            }
            // make sure the remain time is not exceed max
            if (IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime > BuffMaxTime)
            {
                IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime = BuffMaxTime;
            }
        }
        public void ProgressTime(float deltaTime)
        {
            // Counts down only a running buff, so an expired buff does not fire the trigger again.
            if (deltaTime > 0 && IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime > 0)
            {
                IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime -= deltaTime;
                if (IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime <= 0)
                {
                    IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime = 0;
                    // Fires once, at the moment the buff reaches zero.
                    TriggerIncomeBuffChanged = true;
                }
            }
        }

        /// <summary>
        /// Adds reward time capped at the maximum; for example, 3000 remaining plus 1800 with a
        /// 3600 cap gives 3600. The trigger fires only when no buff was active before the addition.
        /// </summary>
        public void IncreaseBuffTime(float amount)
        {
            bool prevHasBuff = HasIncomeBuff;
            IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime += amount;
            if (IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime > BuffMaxTime)
            {
                IncomeBonusVideoService.IncomeBonusVideoBuffRemainTime = BuffMaxTime;
            }
            if (prevHasBuff == false)
            {
                TriggerIncomeBuffChanged = true;
            }
        }

        #endregion IIncomeBonusVideoController
    }
}
