/*
 * Tracks and pays out tap income for museum exhibits (artifacts on map slots) and three decoration
 * types, both while the game runs and across offline gaps. ProgressTime runs down each item's tap
 * cooldown and derives a partial tap amount from it. Once the amount is above zero and no
 * container exists for that slot, it spawns an income container through the Trigger properties.
 * Clicking a container banks its reward and restarts the cooldown, and the finish callback then
 * frees the slot for the next container. Events from other controllers feed recalculation of
 * per-artifact tap value, cooldown and reward multiplier; all of this state lives in four
 * dictionaries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Utility;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    /// <summary>
    /// 处理所有可能对资源进行修改的流程；
    /// 
    /// 被变化影响的资源类型，大致分为：离线时的，放置奖励；继续进行时的，可触发奖励；
    /// </summary>
    public class IncomeController : Disposable, IIncomeController, INotifyPropertyChanged
    {
        /// <summary>
        /// All services and controllers must be assigned before the subscriptions and the initial
        /// recalculation below, because every handler and both recalculation methods read them.
        /// </summary>
        public IncomeController
        (
            LORVAFEN.Service.IIncomeService incomeService,
            LORVAFEN.Service.IArtifactService artifactService,
            LORVAFEN.Service.IDecorationService decorationService,
            LORVAFEN.Service.IUserDataService userDataService,
            IMuseumUpgradeController museumUpgradeController,
            IArtifactController artifactController,
            ITrendController trendController,
            ITapUIController tapUIController,
            IArtifactUpgradeController artifactUpgradeController,
            ICaretakerSkillController caretakerSkillController,
            ICaretakerController caretakerController,
            IIncomeBonusVideoController incomeBonusVideoController
        )
        {
            IncomeService = incomeService;
            ArtifactService = artifactService;
            DecorationService = decorationService;
            UserDataService = userDataService;

            MuseumUpgradeController = museumUpgradeController;
            ArtifactController = artifactController;
            TrendController = trendController;
            TapUIController = tapUIController;
            ArtifactUpgradeController = artifactUpgradeController;
            CaretakerSkillController = caretakerSkillController;
            CaretakerController = caretakerController;
            IncomeBonusVideoController = incomeBonusVideoController;

            // Each subscription runs its handler when the named property of the other controller
            // changes; the handler then reads that property to learn what changed. Adding each
            // subscription through AddDisposable ties it to this object's disposal.
            AddDisposable(PropertyWeakSubscription.Subscribe(this.MuseumUpgradeController, () => this.MuseumUpgradeController.TriggerMuseumUpgraded, this.OnMuseumUpgraded));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.ArtifactController, () => this.ArtifactController.TriggerMapArtifactChanged, this.OnMapArtifactChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.ArtifactController, () => this.ArtifactController.TriggerGainArtifact, this.OnGainArtifact));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.TrendController, () => this.TrendController.TriggerTrendChanged, this.RecalculateArtifactIncomeBonus));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.IncomeBonusVideoController, () => this.IncomeBonusVideoController.TriggerIncomeBuffChanged, this.RecalculateArtifactIncomeBonus));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.TapUIController, () => this.TapUIController.TriggerDecorationClicked, this.OnDecorationClicked));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.TapUIController, () => this.TapUIController.TriggerExhibitIndexClicked, this.OnMapArtifactClicked));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.ArtifactUpgradeController, () => this.ArtifactUpgradeController.TriggerMapArtifactUpgraded, this.OnArtifactUpgraded));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.ArtifactController, () => this.ArtifactController.TriggerMapArtifactCaretakerChanged, this.OnEquippedCaretakerChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(this.CaretakerSkillController, () => this.CaretakerSkillController.TriggerCaretakerUpgraded, this.OnCaretakerUpgraded));

            // Order matters: tap values and cooldowns are computed first, then the multipliers. At
            // this point the dictionaries are still empty, so the bonus pass finds no containers
            // to update.
            RecalculateArtifactIncomeVariables();
            RecalculateArtifactIncomeBonus();

            // Seeds the one-second save clock that ProgressTime measures against.
            _lastSaveTime = Time.time;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        LORVAFEN.Service.IIncomeService IncomeService { get; set; }

        LORVAFEN.Service.IArtifactService ArtifactService { get; set; }

        LORVAFEN.Service.IDecorationService DecorationService { get; set; }

        IArtifactController ArtifactController { get; set; }

        IMuseumUpgradeController MuseumUpgradeController { get; set; }

        LORVAFEN.Service.IUserDataService UserDataService { get; set; }

        ITrendController TrendController { get; set; }

        ITapUIController TapUIController { get; set; }

        IArtifactUpgradeController ArtifactUpgradeController { get; set; }

        ICaretakerSkillController CaretakerSkillController { get; set; }

        ICaretakerController CaretakerController { get; set; }

        IIncomeBonusVideoController IncomeBonusVideoController { get; set; }

        TapContainer _TriggerSpawnTapEffect;
        /// <summary>
        /// Listeners read this property after the change notification to learn which container to
        /// show. The setter has no equality check, so assigning the same container again still
        /// notifies.
        /// </summary>
        public TapContainer TriggerSpawnTapEffect
        {
            get => _TriggerSpawnTapEffect;
            set
            {
                _TriggerSpawnTapEffect = value;
                this.RaisePropertyChanged("TriggerSpawnTapEffect", PropertyChanged);
            }
        }

        TapContainer _TriggerDespawnTapEffect;
        /// <summary>
        /// Carries the container whose effect should be removed, either an income container that is
        /// being replaced or a cooldown container that was clicked off.
        /// </summary>
        public TapContainer TriggerDespawnTapEffect
        {
            get => _TriggerDespawnTapEffect;
            set
            {
                _TriggerDespawnTapEffect = value;
                this.RaisePropertyChanged("TriggerDespawnTapEffect", PropertyChanged);
            }
        }

        bool _TriggerRefreshTapIncomeTime;
        /// <summary>
        /// Only true is ever assigned here. It is used as a pulse: each assignment notifies
        /// listeners again, even when the value was already true.
        /// </summary>
        public bool TriggerRefreshTapIncomeTime
        {
            get => _TriggerRefreshTapIncomeTime;
            set
            {
                _TriggerRefreshTapIncomeTime = value;
                this.RaisePropertyChanged("TriggerRefreshTapIncomeTime", PropertyChanged);
            }
        }

        bool _TriggerIncomeUpdated;
        /// <summary>
        /// Raised after tap values are recalculated: once at the end of a bulk pass, or per
        /// artifact when isTriggerUpdate is true.
        /// </summary>
        public bool TriggerIncomeUpdated
        {
            get => _TriggerIncomeUpdated;
            set
            {
                _TriggerIncomeUpdated = value;
                this.RaisePropertyChanged("TriggerIncomeUpdated", PropertyChanged);
            }
        }

        /// <summary>
        /// 文物点击收益的容器；
        /// </summary>
        Dictionary<int, TapContainer> _mapArtifactIncomeDict;
        /// <summary>
        /// Keyed by exhibit index, with at most one income container per slot. While a key is
        /// present, ProgressTime neither spawns a new container nor saves that slot. The entry is
        /// removed by the currency-finished callback, on slot change, or when an empty slot is
        /// found.
        /// </summary>
        public Dictionary<int, TapContainer> MapArtifactIncomeDict
        {
            get
            {
                if (this._mapArtifactIncomeDict == null)
                {
                    this._mapArtifactIncomeDict = new Dictionary<int, TapContainer>();
                }
                return this._mapArtifactIncomeDict;
            }
        }

        /// <summary>
        /// 文物Cooldown的容器；
        /// </summary>
        Dictionary<int, TapContainer> _mapArtifactCooldownDict;
        /// <summary>
        /// Keyed by exhibit index, it holds Cooldown-type containers spawned by clicking a slot. A
        /// second click on the same slot, or the container's own click callback, removes the entry
        /// again.
        /// </summary>
        public Dictionary<int, TapContainer> MapArtifactCooldownDict
        {
            get
            {
                if (this._mapArtifactCooldownDict == null)
                {
                    this._mapArtifactCooldownDict = new Dictionary<int, TapContainer>();
                }
                return this._mapArtifactCooldownDict;
            }
        }


        /// <summary>
        /// Decoration的点击收益容器；
        /// </summary>
        Dictionary<string, TapContainer> _mapDecorationIncomeDict;
        /// <summary>
        /// Keyed by decoration type string, so each of the three handled types has at most one
        /// income container at a time.
        /// </summary>
        public Dictionary<string, TapContainer> MapDecorationIncomeDict
        {
            get
            {
                if (this._mapDecorationIncomeDict == null)
                {
                    this._mapDecorationIncomeDict = new Dictionary<string, TapContainer>();
                }
                return this._mapDecorationIncomeDict;
            }
        }

        /// <summary>
        /// Decoration的Cooldown容器；
        /// </summary>
        Dictionary<string, TapContainer> _mapDecorationCooldownDict;
        /// <summary>
        /// Same toggle scheme as the artifact cooldown dictionary, keyed by decoration type string.
        /// </summary>
        public Dictionary<string, TapContainer> MapDecorationCooldownDict
        {
            get
            {
                if (this._mapDecorationCooldownDict == null)
                {
                    this._mapDecorationCooldownDict = new Dictionary<string, TapContainer>();
                }
                return this._mapDecorationCooldownDict;
            }
        }

        /// <summary>
        /// 剩余的比率比这个数值低时，点击Cooldown者为点击的；
        /// </summary>
        public float TapBeginRemainPercent
        {
            // Fixed at 0.9; nothing in this class varies it.
            get
            {
                return 0.9f;
            }
        }

        /// <summary>
        /// In Time.time seconds. It advances in whole TickTime steps, not straight to the current
        /// time.
        /// </summary>
        float _lastSaveTime;
        const float TickTime = 1.0f;
        /// <summary>
        /// 离线时的处理
        /// </summary>
        /// <param name="timeDiffInSec"></param>
        public void ProcessOfflineTime(float timeDiffInSec)
        {
            // Subtracts the whole offline gap from each running artifact cooldown and clamps at
            // zero. For example, 30 s remaining and a 45 s gap gives 0. Artifacts are saved only
            // when their cooldown changed.
            var userMapArtifactList = this.ArtifactService.GetUserMapArtifactList();
            foreach (var userMapArtifact in userMapArtifactList)
            {
                // Empty slots (ArtifactId of 0 or less) and finished cooldowns are skipped, so
                // they are neither changed nor saved.
                if (userMapArtifact.ArtifactId > 0 && userMapArtifact.TapCooldownRemainTime > 0)
                {
                    userMapArtifact.TapCooldownRemainTime -= timeDiffInSec;
                    if (userMapArtifact.TapCooldownRemainTime < 0)
                    {
                        userMapArtifact.TapCooldownRemainTime = 0;
                    }
                    userMapArtifact.Save();
                }
            }

            var userMapDecorationList = this.DecorationService.GetUserMapDecorationList();
            foreach (var userMapDecoration in userMapDecorationList)
            {
                // Only these three types carry tap income; decorations of any other type are left
                // untouched.
                switch (userMapDecoration.Type)
                {
                    case "entrance_booth":
                    case "gift_shop":
                    case "fountain":
                        if (userMapDecoration.DecorationId > 0 && userMapDecoration.TapCooldownRemainTime > 0)
                        {
                            userMapDecoration.TapCooldownRemainTime -= timeDiffInSec;
                            if (userMapDecoration.TapCooldownRemainTime < 0)
                            {
                                userMapDecoration.TapCooldownRemainTime = 0;
                            }
                        }
                        // Unlike artifacts, every matching decoration is saved, even one with no
                        // running cooldown.
                        userMapDecoration.Save();
                        break;
                }
            }
            // Resets the save clock so the next ProgressTime does not treat the offline gap as
            // overdue ticks.
            this._lastSaveTime = Time.time;
            this.TriggerRefreshTapIncomeTime = true;
        }

        public void ProgressTime(float deltaTime)
        {
            // A save happens at most once per TickTime. Example: Time.time 10.5 and _lastSaveTime
            // 9.0 gives a gap of 1.5 ≥ 1, so the clock moves to 10.0. After a long stall it
            // catches up one second per call instead of jumping ahead.
            var shouldRefresh = Time.time - this._lastSaveTime >= TickTime;
            if (shouldRefresh)
            {
                this._lastSaveTime += TickTime;
            }

            // Per frame: runs down each placed artifact's cooldown and derives its partial tap
            // amount. It then spawns an income container for slots that have neither an income nor
            // a cooldown container.
            var userMapArtifactList = this.ArtifactService.GetUserMapArtifactList();
            foreach (var userMapArtifact in userMapArtifactList)
            {
                if (userMapArtifact.ArtifactId > 0)
                {
                    var exhibitIndex = userMapArtifact.ExhibitIndex;
                    // An item with a cooldown time of zero or less keeps its remaining time
                    // unchanged.
                    if (userMapArtifact.TapCooldownTime > 0)
                    {
                        userMapArtifact.TapCooldownRemainTime -= deltaTime;
                        if (userMapArtifact.TapCooldownRemainTime < 0)
                        {
                            userMapArtifact.TapCooldownRemainTime = 0;
                        }
                    }
                    // The amount grows linearly as the cooldown elapses. Example: tap value 100,
                    // cooldown 10 s, 4 s remaining gives 100 × 6 / 10 = 60. It is recomputed every
                    // frame, including for slots that already have a container.
                    userMapArtifact.CurrentTapAmount = (long)(userMapArtifact.UserArtifact.ArtifactTapValue * (decimal)((userMapArtifact.TapCooldownTime - userMapArtifact.TapCooldownRemainTime) / userMapArtifact.TapCooldownTime));

                    // update struct
                    if (!MapArtifactIncomeDict.ContainsKey(exhibitIndex) && !MapArtifactCooldownDict.ContainsKey(exhibitIndex))
                    {
                        // Spawning forces a save for this slot and a refresh signal at the end,
                        // even outside the one-second tick. Only slots without a container in
                        // either dictionary are saved.
                        if (userMapArtifact.CurrentTapAmount > 0)
                        {
                            this.TriggerSpawnTapEffect = CreateMapArtifactTapIncome(userMapArtifact);
                            shouldRefresh = true;
                        }
                        //~ update records
                        if (shouldRefresh) userMapArtifact.Save();
                    }
                }
            }

            // Same process as the artifact loop above, but keyed by decoration type. The full
            // value comes from the museum upgrade amount, not from a stored tap value.
            var userMapDecorationList = this.DecorationService.GetUserMapDecorationList();
            foreach (var userMapDecoration in userMapDecorationList)
            {
                var decorationType = userMapDecoration.Type;
                switch (decorationType)
                {
                    case "entrance_booth":
                    case "fountain":
                    case "gift_shop":
                        if (userMapDecoration.DecorationId > 0)
                        {
                            if (userMapDecoration.TapCooldownTime > 0)
                            {
                                userMapDecoration.TapCooldownRemainTime -= deltaTime;
                                if (userMapDecoration.TapCooldownRemainTime < 0)
                                {
                                    userMapDecoration.TapCooldownRemainTime = 0;
                                }
                            }
                            // Example: upgrade amount 50, cooldown 20 s, 5 s remaining gives 50 ×
                            // 15 / 20 = 37 after the cast to long truncates 37.5.
                            userMapDecoration.CurrentTapAmount = (long)(GenerateDecorationIncomeValue(decorationType) * (decimal)((userMapDecoration.TapCooldownTime - userMapDecoration.TapCooldownRemainTime) / userMapDecoration.TapCooldownTime));

                            // update struct
                            if (!MapDecorationIncomeDict.ContainsKey(decorationType) && !MapDecorationCooldownDict.ContainsKey(decorationType))
                            {
                                if (userMapDecoration.CurrentTapAmount > 0)
                                {
                                    this.TriggerSpawnTapEffect = CreateMapDecorationTapIncome(userMapDecoration);
                                    shouldRefresh = true;
                                }
                                //~ update records
                                if (shouldRefresh) userMapDecoration.Save();
                            }
                        }
                        break;
                }
            }

            // The refresh signal fires on a tick or after any spawn, once per call at most.
            if (shouldRefresh)
            {
                this.TriggerRefreshTapIncomeTime = true;
            }

        }

        /// <summary>
        /// For an occupied slot, it reuses or creates the slot's income container and refreshes its
        /// reward data. For an empty slot that still has a container, it removes the entry and
        /// returns the container with its reward cleared. Otherwise it returns null.
        /// </summary>
        TapContainer CreateMapArtifactTapIncome(UserMapArtifact userMapArtifact)
        {
            int exhibitIndex = userMapArtifact.ExhibitIndex;
            // ProgressTime only calls this for occupied slots, so there only this branch runs.
            if (userMapArtifact.ArtifactId > 0)
            {
                if (!MapArtifactIncomeDict.ContainsKey(exhibitIndex))
                {
                    // Both callbacks are wired here: clicking banks the reward, and the end of the
                    // animation moves it to the main balance and frees the slot.
                    var tc = new TapContainer()
                    {
                        Type = TapContainer.TapType.TapIncome,
                        OnClickedCb = this.OnTapIncomeEffectClickedCb,
                        FinishAnimationCb = this.OnGainCurrencyEffectFinished,
                        ExhibitId = exhibitIndex,
                    };
                    this.MapArtifactIncomeDict.Add(exhibitIndex, tc);
                }

                // These fields are refreshed even on a reused container, so the maximum and
                // multiplier follow the current tap value and trend.
                this.MapArtifactIncomeDict[exhibitIndex].TapIncomeData = userMapArtifact;
                this.MapArtifactIncomeDict[exhibitIndex].RewardType = "Coin";
                this.MapArtifactIncomeDict[exhibitIndex].RewardValueMax = userMapArtifact.UserArtifact.ArtifactTapValue;
                // 设置TapIncome的倍率
                var isTrendMatch = this.TrendController.IsTrendMatch(userMapArtifact.UserArtifact);
                this.SetArtifactTapRewardMultiplier(this.MapArtifactIncomeDict[exhibitIndex], isTrendMatch);

                return this.MapArtifactIncomeDict[exhibitIndex];
            }
            else if (MapArtifactIncomeDict.ContainsKey(exhibitIndex))
            {
                // The container leaves the dictionary before its reward fields are cleared, so any
                // caller despawning it gets a zero-value container.
                var tc = this.MapArtifactIncomeDict[exhibitIndex];
                this.MapArtifactIncomeDict.Remove(exhibitIndex);
                tc.RewardType = null;
                tc.RewardValueMax = 0;
                tc.RewardMultiplier = new decimal(0);
                tc.TapIncomeData = null;
                return tc;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the artifact version, but the reward type and maximum depend on the decoration
        /// type and the multiplier is fixed at 1, with no trend or buff.
        /// </summary>
        TapContainer CreateMapDecorationTapIncome(UserMapDecoration userMapDecoration)
        {
            string decorationType = userMapDecoration.Type;
            if (userMapDecoration.DecorationId > 0)
            {
                // A new container is made only once per type; later calls refresh the existing one
                // in place.
                if (!MapDecorationIncomeDict.ContainsKey(decorationType))
                {
                    TapContainer tc = new TapContainer()
                    {
                        Type = TapContainer.TapType.TapIncome,
                        OnClickedCb = this.OnTapIncomeEffectClickedCb,
                        FinishAnimationCb = this.OnGainCurrencyEffectFinished,
                        DecorationType = decorationType
                    };
                    this.MapDecorationIncomeDict.Add(decorationType, tc);
                }

                this.MapDecorationIncomeDict[decorationType].TapIncomeData = userMapDecoration;
                this.MapDecorationIncomeDict[decorationType].RewardType = GenerateDecorationIncomeType(decorationType);
                this.MapDecorationIncomeDict[decorationType].RewardValueMax = GenerateDecorationIncomeValue(decorationType);
                // Decoration rewards never take the trend or video-buff multiplier.
                this.MapDecorationIncomeDict[decorationType].RewardMultiplier = new decimal(1);

                return this.MapDecorationIncomeDict[decorationType];
            }
            else if (MapDecorationIncomeDict.ContainsKey(decorationType))
            {
                // In this branch the entry stays in the dictionary; only its reward fields are
                // cleared.
                TapContainer tc = this.MapDecorationIncomeDict[decorationType];
                tc.RewardType = null;
                tc.RewardValueMax = 0;
                tc.RewardMultiplier = new decimal(0);
                tc.TapIncomeData = null;
                return tc;
            }
            return null;
        }

        /// <summary>
        /// 博物馆升级时，刷新受影响的收益；
        /// </summary>
        public void OnMuseumUpgraded()
        {
            string decorationType = null;
            // Handles only values 5, 2 and 3; any other value changes nothing. Value 5 refreshes
            // every artifact's tap value and the maximum of its live income container. Values 2
            // and 3 rescale one decoration's live income.
            switch (this.MuseumUpgradeController.TriggerMuseumUpgraded)
            {
                case 5:
                    // 文物贡献升级时，需要刷新Relic的收益；
                    RecalculateArtifactIncomeVariables();
                    UpdateMapArtifactIncomeRewards();
                    break;
                case 2:
                    // 换算放置奖励的"类型"
                    decorationType = "entrance_booth";
                    break;
                case 3:
                    decorationType = "gift_shop";
                    break;
            }
            // The fountain is never chosen here, so its live income is not rescaled by this
            // handler.
            if (decorationType != null) UpdateMapDecorationIncomeReward(decorationType);
        }

        /// <summary>
        /// 当趋势变更时，他们的倍率也需要更改;
        /// </summary>
        void RecalculateArtifactIncomeBonus()
        {
            // Reapplies multipliers to every live container of occupied slots, both income and
            // cooldown. This runs on trend changes, buff changes and once at construction.
            var userMapArtifactList = this.ArtifactService.GetUserMapArtifactList();
            foreach (var userMapArtifact in userMapArtifactList)
            {
                if (userMapArtifact.ArtifactId > 0)
                {
                    var exhibitIndex = userMapArtifact.ExhibitIndex;
                    var isTrendMatch = this.TrendController.IsTrendMatch(userMapArtifact.UserArtifact);
                    if (this.MapArtifactCooldownDict.ContainsKey(exhibitIndex))
                    {
                        this.SetArtifactTapRewardMultiplier(this.MapArtifactCooldownDict[exhibitIndex], isTrendMatch);
                    }
                    if (this.MapArtifactIncomeDict.ContainsKey(exhibitIndex))
                    {
                        this.SetArtifactTapRewardMultiplier(this.MapArtifactIncomeDict[exhibitIndex], isTrendMatch);
                    }
                }
            }
        }

        /// <summary>
        /// The multiplier is the product of both bonuses, each falling back to 1 when inactive.
        /// Example: trend match with ATrend 2 and an active buff of 1.5 gives 3; neither active
        /// gives 1.
        /// </summary>
        void SetArtifactTapRewardMultiplier(TapContainer tapContainer, bool isTrendMatch)
        {
            var trendMultiplier = isTrendMatch ? this.IncomeService.ATrend : new decimal(1);
            var buffMultiplier = this.IncomeBonusVideoController.HasIncomeBuff ? this.IncomeBonusVideoController.BuffMultiplier : new decimal(1);
            tapContainer.RewardMultiplier = trendMultiplier * buffMultiplier;
            // Containers not matching the trend get null, which clears any earlier trend marker.
            tapContainer.TriggerTrendBonus = isTrendMatch ? this.TrendController.CurrentTrend : null;
        }

        /// <summary>
        /// 文物放入基座时：
        /// - 基座的Tap事件消失，重新开始Cooldown；
        /// </summary>
        public void OnMapArtifactChanged()
        {
            // A null trigger value is ignored, so resetting the trigger does not fire a
            // recalculation.
            if (this.ArtifactController.TriggerMapArtifactChanged != null)
            {
                var userMapArtifact = this.ArtifactService.GetUserMapArtifact(this.ArtifactController.TriggerMapArtifactChanged.ExhibitIndex);
                if (this.MapArtifactIncomeDict.ContainsKey(userMapArtifact.ExhibitIndex))
                {
                    // Any pending income on the slot is despawned and dropped, so a newly placed
                    // artifact never inherits the old artifact's reward.
                    this.TriggerDespawnTapEffect = this.MapArtifactIncomeDict[userMapArtifact.ExhibitIndex];
                    this.MapArtifactIncomeDict.Remove(userMapArtifact.ExhibitIndex);
                }
                var userArtifact = this.ArtifactService.GetUserArtifact(userMapArtifact.ArtifactId);
                // The recalculation has to come before the next line, so the full cooldown restart
                // uses the new artifact's cooldown time.
                RecalculateArtifactIncome(userArtifact, userMapArtifact.CaretakerId);
                userMapArtifact.TapCooldownRemainTime = userMapArtifact.TapCooldownTime;
            }
        }

        /// <summary>
        /// 获得新文物时需要重新计算一次；
        /// </summary>
        public void OnGainArtifact()
        {
            // Recalculates with caretaker 0, which leaves out any caretaker bonus the artifact may
            // hold on a slot until another event recalculates it.
            var userArtifact = this.ArtifactService.GetUserArtifact(this.ArtifactController.TriggerGainArtifact.Id);
            RecalculateArtifactIncome(userArtifact);
        }

        /// <summary>
        /// 文物等级提升时，文物能升级的最大CollectionPayout将发生变化；
        /// </summary>
        public void OnArtifactUpgraded()
        {
            // The trigger value is an exhibit index, not an artifact id.
            var exhibitIndex = this.ArtifactUpgradeController.TriggerMapArtifactUpgraded;
            var upgradedMapArtifact = this.ArtifactService.GetUserMapArtifact(exhibitIndex);
            if (upgradedMapArtifact.UserArtifact != null)
            {
                // Pieces of a multi-piece artifact resolve to their parent, because the tap value
                // and cooldown are kept on the parent.
                var upgradedUserArtifact = this.ArtifactService.GetUserArtifact(upgradedMapArtifact.UserArtifact.ParentArtifactId > 0 ? upgradedMapArtifact.UserArtifact.ParentArtifactId : upgradedMapArtifact.UserArtifact.Id);
                var upgradedCaretakerId = upgradedMapArtifact.CaretakerId;
                RecalculateArtifactIncome(upgradedUserArtifact, upgradedCaretakerId);
                var max = upgradedUserArtifact.ArtifactTapValue;
                // Keeps the collected amount and rescales the cooldown to match the new maximum.
                // Example: 60 collected, new maximum 200 gives a rate of 0.3; with a 10 s
                // cooldown, 7 s remain.
                var rateTime = (float)((decimal)upgradedMapArtifact.CurrentTapAmount / max);
                upgradedMapArtifact.TapCooldownRemainTime = upgradedMapArtifact.TapCooldownTime * (1 - rateTime);
                upgradedMapArtifact.Save();
            }
        }

        /// <summary>
        /// 文物装载了新的Caretaker，他带来的副作用会改变收益；
        /// </summary>
        public void OnEquippedCaretakerChanged()
        {
            // The trigger carries the slot object itself; the slot is then fetched again by index
            // to change the stored record.
            var userMapArtifact = this.ArtifactController.TriggerMapArtifactCaretakerChanged;
            var userArtifact = this.ArtifactService.GetUserArtifact(userMapArtifact.ArtifactId);
            var caretakerId = userMapArtifact.CaretakerId;
            RecalculateArtifactIncome(userArtifact, caretakerId);

            // 修正集合状态；
            var realUserMapArtifact = this.ArtifactService.GetUserMapArtifact(userMapArtifact.ExhibitIndex);
            if (realUserMapArtifact.UserArtifact != null)
            {
                // A caretaker change can lower the tap value, so the current amount is clamped to
                // the new maximum first.
                if (realUserMapArtifact.CurrentTapAmount > realUserMapArtifact.UserArtifact.ArtifactTapValue)
                {
                    realUserMapArtifact.CurrentTapAmount = realUserMapArtifact.UserArtifact.ArtifactTapValue;

                }
                // Back-solves the remaining time from the amount. Example: maximum 120, amount 30,
                // cooldown 9 s gives 9 × 90 / 120 = 6.75 s; a clamped amount gives 0.
                realUserMapArtifact.TapCooldownRemainTime = realUserMapArtifact.TapCooldownTime * (float)((realUserMapArtifact.UserArtifact.ArtifactTapValue - realUserMapArtifact.CurrentTapAmount) / (decimal)realUserMapArtifact.UserArtifact.ArtifactTapValue);
            }
        }

        /// <summary>
        /// 由Caretaker的升级触发，会带来收益上的副作用，应重新进行计算；
        /// </summary>
        public void OnCaretakerUpgraded()
        {
            // Only the first slot whose caretaker matches the upgraded caretaker id is
            // recalculated.
            var userMapArtifact = this.ArtifactController.GetUserMapArtifactList().Where(x => x.CaretakerId == this.CaretakerSkillController.TriggerCaretakerUpgraded).FirstOrDefault();
            if (userMapArtifact != null && userMapArtifact.UserArtifact != null)
            {
                // Checking for a caretaker id above zero rules out a match on empty caretaker id
                // 0.
                if (userMapArtifact.CaretakerId > 0)
                {
                    var userArtifact = this.ArtifactService.GetUserArtifact(userMapArtifact.ArtifactId);
                    var caretakerId = userMapArtifact.CaretakerId;
                    RecalculateArtifactIncome(userArtifact, caretakerId);
                }
            }
        }

        /// <summary>
        /// 转换UserArtifact为真正的产出值；
        /// </summary>
        public void RecalculateArtifactIncomeVariables()
        {
            // Relic需要考虑Caretake的等级情况及单件时的情况来进行计算；
            var userArtifactList = this.ArtifactService.GetUserArtifactList();
            // Bulk pass over every owned artifact, each with the caretaker currently equipped on
            // it. Updates are suppressed per item so TriggerIncomeUpdated fires once at the end.
            foreach (var userArtifact in userArtifactList)
            {
                var realCaretakerId = this.ArtifactController.GetEquippedCaretaker(userArtifact.ArtifactId);
                RecalculateArtifactIncome(userArtifact, realCaretakerId, false);
            }
            this.TriggerIncomeUpdated = true;
        }

        /// <summary>
        /// Rebuilds the tap value, cooldown and income per second of an artifact, applied to its
        /// parent when it is one piece of a set. A null artifact is ignored.
        /// </summary>
        void RecalculateArtifactIncome(UserArtifact userArtifact, int caretakerId = 0, bool isTriggerUpdate = true)
        {
            if (userArtifact == null)
            {
                return;
            }

            //~ upgrade pure numbers
            if (userArtifact.ParentArtifactId > 0)
            {
                // From here on the parent object is changed, not the piece passed in.
                userArtifact = this.ArtifactService.GetUserArtifact(userArtifact.ParentArtifactId);
            }

            // A multi-piece parent gets the sum over its owned pieces. Each piece uses the
            // parent's BaseCoinPayout and Ac with its own Ar multiplier; cooldowns add up. With no
            // owned pieces, both totals are 0.
            if (userArtifact.IsMultiplePiece)
            {
                long sum = 0;
                float tapCooldownTime = 0.0f;
                var subUserArtifacts = this.ArtifactService.GetUserArtifactList().Where(x => x.ParentArtifactId == userArtifact.ArtifactId && x.IsOwned);
                foreach (var uA in subUserArtifacts)
                {
                    sum += ArtifactValueController.CalculateArtifactTapRewardNew(userArtifact.LevelData.BaseCoinPayout, this.ArtifactUpgradeController.GetPayoutMultiplier((int)uA.Artifact.Ar).Multiplier, userArtifact.Artifact.Ac);
                    tapCooldownTime += uA.Artifact.TapCooldownTime;
                }
                userArtifact.ArtifactTapValue = sum;
                userArtifact.TapCooldownTime = tapCooldownTime;
            }
            else
            {
                // The error is only logged; the next line runs anyway.
                if (userArtifact.Artifact == null || userArtifact.LevelData == null || userArtifact.NextLevelData == null) Debug.LogError("artifact has null");
                userArtifact.ArtifactTapValue = ArtifactValueController.CalculateArtifactTapRewardNew(userArtifact.LevelData.BaseCoinPayout, this.ArtifactUpgradeController.GetPayoutMultiplier((int)userArtifact.Artifact.Ar).Multiplier, userArtifact.Artifact.Ac);
                userArtifact.TapCooldownTime = userArtifact.Artifact.TapCooldownTime;
            }

            // artifact level
            decimal artifactBonus = (decimal)this.CaretakerSkillController.GetCaretakerSkillBonusValue(caretakerId, CaretakerSkillType.CoinIncreaseId);
            // skill level
            float caretakerCDReduce = this.CaretakerSkillController.GetCaretakerSkillBonusValue(caretakerId, CaretakerSkillType.TimerDecreaseId);
            // Bonuses are looked up by caretaker id; id 0 is passed when no caretaker is given.
            float caretakerCDIncrease = this.CaretakerSkillController.GetCaretakerSkillBonusValue(caretakerId, CaretakerSkillType.TimerIncreaseId);

            if (userArtifact.TapCooldownTime > 0)
            {
                // The rate is taken before caretaker bonuses. Example: value 100 and cooldown 10 s
                // give 10 per second. A cooldown of zero or less leaves the previous rate in
                // place.
                userArtifact.IncomePerSecond = (long)(userArtifact.ArtifactTapValue / (decimal)userArtifact.TapCooldownTime);
            }
            // Example: value 100, coin bonus 0.2 and timer increase 0 give 120. The timer increase
            // is added here as well as on the cooldown below.
            userArtifact.ArtifactTapValue = (long)(userArtifact.ArtifactTapValue * (1.0m + artifactBonus + (decimal)caretakerCDIncrease));
            // Example: cooldown 10 s, reduce 0.1 and increase 0 give 9 s.
            userArtifact.TapCooldownTime = userArtifact.TapCooldownTime * (1 - caretakerCDReduce + caretakerCDIncrease);
            if (isTriggerUpdate)
            {
                this.TriggerIncomeUpdated = true;
            }
        }

        /// <summary>
        /// Refreshes the maximum and multiplier of live income containers only. Slots with no
        /// container, or empty slots, are skipped, and cooldown containers keep their old maximum.
        /// </summary>
        public void UpdateMapArtifactIncomeRewards()
        {
            var userMapArtifactList = this.ArtifactService.GetUserMapArtifactList();
            foreach (var userMapArtifact in userMapArtifactList)
            {
                var exhibitIndex = userMapArtifact.ExhibitIndex;
                if (MapArtifactIncomeDict.ContainsKey(exhibitIndex) && userMapArtifact.ArtifactId > 0)
                {
                    var tc = this.MapArtifactIncomeDict[exhibitIndex];
                    tc.RewardValueMax = userMapArtifact.UserArtifact.ArtifactTapValue;
                    var isTrendMatch = this.TrendController.IsTrendMatch(userMapArtifact.UserArtifact);
                    this.SetArtifactTapRewardMultiplier(tc, isTrendMatch);
                }
            }
        }

        /// <summary>
        /// 博物馆升级时，Decoration的收益会发生变化，如果已经产出，改变当前收益；
        /// </summary>
        /// <param name="type"></param>
        public void UpdateMapDecorationIncomeReward(string type)
        {
            // Only a decoration with a live income container is rescaled; otherwise the new amount
            // is picked up at the next spawn.
            if (this.MapDecorationIncomeDict.ContainsKey(type))
            {
                this.MapDecorationIncomeDict[type].RewardValueMax = this.GenerateDecorationIncomeValue(type);
                var userMapDecoration = DecorationService.GetUserMapDecoration(type);
                if (userMapDecoration != null)
                {
                    // Keeps the collected amount and rescales the cooldown. Example: 50 collected,
                    // new maximum 200 gives a rate of 0.25; with a 20 s cooldown, 15 s remain.
                    var rateTime = (float)((decimal)userMapDecoration.CurrentTapAmount / this.MapDecorationIncomeDict[type].RewardValueMax);
                    userMapDecoration.TapCooldownRemainTime = userMapDecoration.TapCooldownTime * (1 - rateTime);
                }
            }
        }

        /// <summary>
        /// 点击所有需要点击下来的收益时：Artifact收益，Decoration收益；统一进行UserData的调整；
        /// </summary>
        /// <param name="tapContainer"></param>
        void OnTapIncomeEffectClickedCb(TapContainer tapContainer)
        {
            // The gained amount is fixed at click time; OnGainCurrencyEffectFinished later moves
            // exactly this amount, so both calls must see the same value.
            tapContainer.RewardTapGainAmount = tapContainer.RewardValue;

            // A positive ExhibitId marks an artifact container. Anything else falls through to the
            // decoration check; a container with neither is not paid out.
            if (tapContainer.ExhibitId > 0)
            {
                var userMapArtifact = ArtifactService.GetUserMapArtifact(tapContainer.ExhibitId);

                //~ update userdata
                this.UserDataService.AddToBuffer(Common.GetCurrencyByString(tapContainer.RewardType), tapContainer.RewardTapGainAmount);
                //~ update tap state
                userMapArtifact.TapCooldownRemainTime = userMapArtifact.TapCooldownTime;
                // The full cooldown restart is saved right away, so the next ProgressTime starts
                // the amount again from zero.
                userMapArtifact.Save();
            }
            else if (tapContainer.DecorationType != null)
            {
                //~ update userdata
                this.UserDataService.AddToBuffer(Common.GetCurrencyByString(tapContainer.RewardType), tapContainer.RewardTapGainAmount);
                // The reward is added to the buffer before the decoration record is fetched.
                var userMapDecoration = DecorationService.GetUserMapDecoration(tapContainer.DecorationType);
                userMapDecoration.TapCooldownRemainTime = userMapDecoration.TapCooldownTime;
                userMapDecoration.Save();
            }
        }

        void OnGainCurrencyEffectFinished(TapContainer tapContainer)
        {
            // Buffer and main balance stay in step only if this runs after the click callback for
            // the same container, using the same reward type and amount.
            this.UserDataService.MoveBufferToMain(Common.GetCurrencyByString(tapContainer.RewardType), tapContainer.RewardTapGainAmount);
            if (tapContainer.ExhibitId > 0)
            {
                // Removing the entry here, not at click time, keeps ProgressTime from spawning a
                // second container while the animation is still playing.
                this.MapArtifactIncomeDict.Remove(tapContainer.ExhibitId);
            }
            else if (tapContainer.DecorationType != null)
            {
                this.MapDecorationIncomeDict.Remove(tapContainer.DecorationType);
            }
        }

        /// <summary>
        /// 计算Decoration的产出值;
        /// </summary>
        /// <returns></returns>
        public long GenerateDecorationIncomeValue(string type)
        {
            // Each decoration's full reward is the current amount of its museum upgrade, so it
            // changes whenever that upgrade changes.
            switch (type)
            {
                case "entrance_booth":
                    return MuseumUpgradeController.GetUserMuseumUpgrade(MuseumUpgradeType.EntranceUpgradeId).Amount;
                case "gift_shop":
                    return MuseumUpgradeController.GetUserMuseumUpgrade(MuseumUpgradeType.GiftShopUpgradeId).Amount;
                case "fountain":
                    return MuseumUpgradeController.GetUserMuseumUpgrade(MuseumUpgradeType.FountainUpgradeId).Amount;
            }
            // An unknown type logs an error and yields 0; the caller still gets a value.
            UnityEngine.Debug.LogError(string.Format("get decoration income failed: {0}", type));
            return 0;
        }

        public string GenerateDecorationIncomeType(string type)
        {
            // Only the fountain pays in "Gem"; every other type, including unknown ones, pays in
            // "Coin".
            switch (type)
            {
                case "fountain":
                    return "Gem";
                default:
                    return "Coin";
            }
        }

        /// <summary>
        /// Toggles a cooldown container on a slot: a first click spawns one, and a second click
        /// despawns and removes it. Empty or missing slots are ignored.
        /// </summary>
        public void OnMapArtifactClicked()
        {
            bool isClick = false;
            var exhibitIndexClicked = this.TapUIController.TriggerExhibitIndexClicked;
            var userMapArtifact = this.ArtifactService.GetUserMapArtifact(exhibitIndexClicked);
            if (userMapArtifact != null && userMapArtifact.ArtifactId > 0)
            {
                // The container is removed from the dictionary before the despawn signal, so
                // listeners already see the slot as free.
                if (MapArtifactCooldownDict.ContainsKey(exhibitIndexClicked))
                {
                    var cooldown = MapArtifactCooldownDict[exhibitIndexClicked];
                    this.MapArtifactCooldownDict.Remove(exhibitIndexClicked);
                    this.TriggerDespawnTapEffect = cooldown;
                }
                else
                {
                    isClick = true;
                }
                if (isClick)
                {
                    var isTrendMatch = this.TrendController.IsTrendMatch(userMapArtifact.UserArtifact);
                    // Cooldown containers take the same maximum and multiplier as income
                    // containers, but have no finish callback and are not tied to currency.
                    var tc = new TapContainer()
                    {
                        Type = TapContainer.TapType.Cooldown,
                        TapIncomeData = userMapArtifact,
                        RewardType = "Coin",
                        RewardValueMax = userMapArtifact.UserArtifact.ArtifactTapValue,
                        ExhibitId = exhibitIndexClicked,
                        OnClickedCb = this.OnCooldownClickedCb,
                        FinishAnimationCb = null,
                    };
                    this.SetArtifactTapRewardMultiplier(tc, isTrendMatch);
                    this.MapArtifactCooldownDict.Add(exhibitIndexClicked, tc);
                    this.TriggerSpawnTapEffect = tc;
                }
            }
        }

        /// <summary>
        /// Same toggle as for artifacts, keyed by decoration type. The decoration record is looked
        /// up but not checked for null.
        /// </summary>
        public void OnDecorationClicked()
        {
            var decorationType = this.TapUIController.TriggerDecorationClicked;
            bool isClick = false;
            var userMapDecoration = this.DecorationService.GetUserMapDecoration(decorationType);
            if (MapDecorationCooldownDict.ContainsKey(decorationType))
            {
                this.TriggerDespawnTapEffect = MapDecorationCooldownDict[decorationType];
                this.MapDecorationCooldownDict.Remove(decorationType);
            }
            else
            {
                isClick = true;
            }
            if (isClick)
            {
                // The multiplier is fixed at 1 and the reward type follows the decoration type, so
                // fountain cooldowns show "Gem".
                var tc = new TapContainer()
                {
                    Type = TapContainer.TapType.Cooldown,
                    DecorationType = decorationType,
                    RewardType = GenerateDecorationIncomeType(decorationType),
                    RewardValueMax = this.GenerateDecorationIncomeValue(decorationType),
                    RewardMultiplier = 1,
                    TapIncomeData = userMapDecoration,
                    OnClickedCb = this.OnCooldownClickedCb,
                    FinishAnimationCb = null,
                };
                // Add is safe from duplicate keys here, because this branch runs only when the key
                // is absent.
                this.MapDecorationCooldownDict.Add(decorationType, tc);
                this.TriggerSpawnTapEffect = tc;
            }
        }

        /// <summary>
        /// Clicking a cooldown container removes its entry without sending a despawn signal, unlike
        /// the slot-click toggles above.
        /// </summary>
        private void OnCooldownClickedCb(TapContainer tapContainer)
        {
            // Same dispatch as the income callback: a positive ExhibitId means an artifact;
            // otherwise the decoration type is used if it is set.
            if (tapContainer.ExhibitId > 0)
            {
                this.MapArtifactCooldownDict.Remove(tapContainer.ExhibitId);
            }
            else if (tapContainer.DecorationType != null)
            {
                this.MapDecorationCooldownDict.Remove(tapContainer.DecorationType);
            }
        }

    }
}
