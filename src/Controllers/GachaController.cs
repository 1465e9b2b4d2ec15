/*
 * Runs gacha draws and free-draw cooldowns. A draw picks a rarity by weight, narrows the
 * caretakers to that rarity and the gacha's event, then either unlocks a new caretaker or, for an
 * owned one, upgrades a random unmaxed skill or pays cash. Each successful draw increments the
 * gacha's Attempts and re-reads its cost, which the service prices by attempt count. ProgressTime
 * counts free-draw cooldowns down and throttles saves to one per SaveInterval of game time,
 * tracked in _lastSaveTime.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using LORVAFEN.Controllers;
using LORVAFEN.Enums;
using LORVAFEN.Service;
using LORVAFEN.Models;
using Melsatra.Data;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class GachaController : Disposable, IGachaController
    {
        /// <summary>
        /// Seconds of Time.time between throttled saves in ProgressTime.
        /// </summary>
        private const float SaveInterval = 1f;

        public GachaController(IGachaService gachaService, ICaretakerController caretakerController, ICaretakerSkillController caretakerSkillController,
            IUserDataService userDataService, IPresentService presentService, IChallengeService challengeService)
        {
            GachaService = gachaService;
            UserDataService = userDataService;
            CaretakerController = caretakerController;
            CaretakerSkillController = caretakerSkillController;
            PresentService = presentService;
            ChallengeService = challengeService;

            // Costs are filled in at construction so every UserGacha carries a price matching its
            // current Attempts before the first draw.
            RecalculateAllGachaCost();
            _lastSaveTime = Time.time;
        }

        private IGachaService GachaService { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private ICaretakerSkillController CaretakerSkillController { get; set; }
        private IUserDataService UserDataService { get; set; }
        private IMuseumUpgradeController MuseumUpgradeController { get; set; }

        private IPresentService PresentService { get; set; }

        private IChallengeService ChallengeService { get; set; }

        /// <summary>
        /// Offline time is applied as one large delta; zero or negative gaps are ignored.
        /// </summary>
        public void ProcessOfflineTime(float timeDiffInSec)
        {
            if (timeDiffInSec > 0)
            {
                ProgressTime(timeDiffInSec);
            }
        }

        public void ProgressTime(float deltaTime)
        {
            // The mark advances by exactly one interval, not to the current time, so after a stall
            // saves fire on successive calls until it catches up. Example: mark 10 and Time.time
            // 12.5 saves and moves the mark to 11; a call at 12.6 saves again and moves it to 12.
            bool isSaveRequired = Time.time - _lastSaveTime >= SaveInterval;

            if (isSaveRequired)
            {
                _lastSaveTime += SaveInterval;
            }
            
            List<UserGacha> userGachaList = GachaService.GetUserGachaList();
            foreach (var userGacha in userGachaList)
            {
                // Only free gachas still cooling down are touched; paid ones and finished
                // cooldowns are skipped.
                if (userGacha.GachaType == "Free" && userGacha.FreeGachaRemainTime > 0)
                {
                    userGacha.FreeGachaRemainTime -= deltaTime;
                    // Overshoot is clamped to 0 and forces a save, so the expiry is persisted even
                    // between throttled saves.
                    if (userGacha.FreeGachaRemainTime < 0)
                    {
                        userGacha.FreeGachaRemainTime = 0;
                        isSaveRequired = true;
                    }

                    if (isSaveRequired)
                    {
                        userGacha.Save();
                    }
                }
            }
        }

        public IUserGacha GetUserGacha(int gachaId)
        {
            return GachaService.GetUserGacha(gachaId);
        }


        private void RecalculateAllGachaCost()
        {
            List<UserGacha> userGachaList = GachaService.GetUserGachaList();
            foreach (var userGacha in userGachaList)
            {
                RecalculateGachaCost(userGacha);
            }
        }

        private void RecalculateGachaCost(UserGacha userGacha)
        {
            // Price is looked up by gacha id and attempt count, so it changes as Attempts grows.
            userGacha.Cost = GachaService.GetGachaCost(userGacha.GachaId, userGacha.Attempts).BasePrice;
        }


        public IGachaItem Gacha(int gachaId)
        {
            GachaItem result = null;

            UserGacha userGacha = GachaService.GetUserGacha(gachaId);
            List<IWeightedItem> weightList = new List<IWeightedItem>();
            // One weighted entry per rarity from MinRarity to MaxRarity inclusive, e.g. 1 to 3
            // gives three entries.
            for (int r = userGacha.MinRarity; r <= userGacha.MaxRarity; r++)
            {
                weightList.Add(new GachaContainer() {Rarity = r, Weight = userGacha.GetRarityWeight(r)});
            }

            GachaContainer targetRarity = (GachaContainer) WeightController.PickWeightedItem(weightList);

            if (targetRarity != null)
            {
                // Candidates match the rolled rarity and the gacha's EventId, and must be either
                // drawable or already owned.
                List<IUserCaretaker> candidateCaretakerList = CaretakerController.GetUserCaretakerList()
                    .Where(x => x.Rarity == targetRarity.Rarity && x.EventId == userGacha.EventId && (x.CanGacha || x.IsOwned)).ToList();

                List<int> challengeIdList = ChallengeService.GetChallengeIdList();
                // Caretakers offered as a challenge's final reward are dropped while still
                // unowned, so they cannot be unlocked here; once owned they stay in and count as
                // duplicates.
                foreach (int challengeId in challengeIdList)
                {
                    var challenge = ChallengeService.GetChallenge(challengeId);
                    if (challenge.FinalRewardType == "Caretaker")
                    {
                        var userCaretaker = CaretakerController.GetUserCaretaker((int) challenge.FinalRewardValue);
                        if (userCaretaker != null && userCaretaker.IsOwned == false)
                        {
                            candidateCaretakerList.Remove(userCaretaker);
                        }
                    }
                }

                if (candidateCaretakerList.Count > 0)
                {
                    // Integer Random.Range excludes its upper bound, so the index covers 0 to
                    // Count - 1.
                    int gainItemIndex = Random.Range(0, candidateCaretakerList.Count);
                    var gainCaretaker = candidateCaretakerList[gainItemIndex];

                    if (gainCaretaker.IsOwned)
                    {
                        result = IncreaseCaretakerSkill(gainCaretaker.CaretakerId);
                    }
                    else
                    {
                        CaretakerController.UnlockCaretaker(gainCaretaker.CaretakerId);
                        result = new GachaItem() {CaretakerId = gainCaretaker.CaretakerId, Rarity = targetRarity.Rarity};
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Not artifacts in this rarity: {0}", targetRarity.Rarity));
                }
            }
            else
            {
                Debug.LogError("run weights failed");
            }

            // Attempts and cost change only when a reward was produced; a failed rarity roll or an
            // empty candidate list leaves them untouched.
            if (result != null)
            {
                userGacha.Attempts++;
                userGacha.Save();

                RecalculateGachaCost(userGacha);
            }

            return result;
        }

        /// <summary>
        /// Handles a duplicate draw: a random skill below TotalLevels is upgraded, or, when every
        /// skill is maxed, the rarity's duplicate cash amount is paid, 0 if the service has no
        /// entry.
        /// </summary>
        private GachaItem IncreaseCaretakerSkill(int duplicateCaretakerId)
        {
            GachaItem result = null;

            List<IUserCaretakerSkill> notMaxedSkillList = new List<IUserCaretakerSkill>();
            IUserCaretaker userCaretaker = CaretakerController.GetUserCaretaker(duplicateCaretakerId);
            for (int i = 0; i < userCaretaker.CaretakerSkillList.Count; i++)
            {
                IUserCaretakerSkill userCaretakerSkill = CaretakerSkillController.GetUserCaretakerSkill(userCaretaker.CaretakerSkillList[i]);
                if (userCaretakerSkill != null && userCaretakerSkill.UserLevel < userCaretakerSkill.CaretakerSkill.TotalLevels)
                {
                    notMaxedSkillList.Add(userCaretakerSkill);
                }
            }

            if (notMaxedSkillList.Count > 0)
            {
                IUserCaretakerSkill skill = notMaxedSkillList[Random.Range(0, notMaxedSkillList.Count)];
                CaretakerSkillController.UpgradeSkill(skill.CaretakerSkillId);

                // Level is read from the skill after UpgradeSkill has run.
                result = new GachaItem()
                {
                    CaretakerId = userCaretaker.CaretakerId,
                    IsDuplicateReward = true,
                    Level = skill.UserLevel,
                    CaretakerSkillId = skill.CaretakerSkillId,
                    Rarity = userCaretaker.Rarity
                };
            }
            else
            {
                var duplicate = GachaService.GetGachaDuplicate(userCaretaker.Rarity);
                long cashAmount = duplicate != null ? duplicate.CashAmount : 0;
                // GainCurrency is called even when the amount is 0.
                UserDataService.GainCurrency(Currency.Cash, cashAmount);
                result = new GachaItem()
                {
                    CaretakerId = userCaretaker.CaretakerId,
                    IsDuplicateReward = true,
                    Level = 0,
                    GainCashAmount = cashAmount,
                    Rarity = userCaretaker.Rarity
                };
            }

            return result;
        }

        public void SetGachaToCooldown(int gachaId)
        {
            UserGacha userGacha = GachaService.GetUserGacha(gachaId);
            if (userGacha != null)
            {
                // Starts the cooldown at the gacha's FreeGachaCooldownTime; ProgressTime counts it
                // down.
                userGacha.FreeGachaRemainTime = userGacha.Gacha.FreeGachaCooldownTime;
                userGacha.Save();
            }
        }

        public void ResetGachaCooldowns()
        {
            var userGachaRecords = GachaService.GetUserGachaList();
            foreach (var userGacha in userGachaRecords)
            {
                // Only gachas still cooling down are zeroed and saved.
                if (userGacha.FreeGachaRemainTime > 0)
                {
                    userGacha.FreeGachaRemainTime = 0;
                    userGacha.Save();
                }
            }
        }

        private float _lastSaveTime = 0f;

        /// <summary>
        /// Pairs a rarity with its weight for WeightController.PickWeightedItem; the picked item is
        /// cast back to read Rarity.
        /// </summary>
        public class GachaContainer : IWeightedItem
        {
            public int Rarity { get; set; }
            public float Weight { get; set; }
        }
    }
}
