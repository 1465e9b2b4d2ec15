/*
 * Turns caretaker ability values into gameplay numbers: buy cost and chance, retrieve time, guard
 * chance, and exploration time and cost. The tuning constants for each formula are read from
 * ICaretakerSkillService. It also sums skill values per caretaker by walking the caretaker's skill
 * id list and loading each user skill and its level data. UpgradeSkill raises a skill level and
 * then sets TriggerCaretakerUpgraded to the owning caretaker's id so listeners can refresh.
 */
using System.ComponentModel;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Controllers {
    public class CaretakerSkillController : ICaretakerSkillController, INotifyPropertyChanged {
        #region Constructors
        public CaretakerSkillController (ICaretakerSkillService caretakerSkillService, ICaretakerService caretakerService) {
            CaretakerSkillService = caretakerSkillService;
            CaretakerService = caretakerService;
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        private int _TriggerCaretakerUpgraded;
        /// <summary>
        /// No equality check in the setter, so every assignment raises PropertyChanged; repeated
        /// upgrades of one caretaker each notify listeners.
        /// </summary>
        public int TriggerCaretakerUpgraded {
            get { return _TriggerCaretakerUpgraded; }
            set {
                _TriggerCaretakerUpgraded = value;
                PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerCaretakerUpgraded", PropertyChanged);
            }
        }
        #endregion

        #region Properties, Indexers
        private ICaretakerSkillService CaretakerSkillService { get; set; }
        private ICaretakerService CaretakerService { get; set; }
        #endregion

        #region Methods
        public long GetBuyArtifactCost (long unadjustedCost, int totalAbility) {
            // Discount is totalAbility / BuyBonusAbilityBase, e.g. a discount of 0.25 on a cost of
            // 1000 gives 750. The cast to long truncates toward zero, and nothing clamps the
            // discount.
            var cost = unadjustedCost * (decimal) (1.0f - GetBuyArtifactDiscountPercent (totalAbility));
            return (long) cost;
        }

        public float GetBuyArtifactChance (int caretakerAbility) {
            // Starts at BuyChancePercentBase and closes the remaining gap to 1 in proportion to
            // caretakerAbility / BuyChanceAbilityBase. With a base of 0.2 and ability at half the
            // ability base this gives 0.2 + 0.8 * 0.5 = 0.6. The float cast avoids integer
            // division.
            var chance = CaretakerSkillService.BuyChancePercentBase + (1.0f - CaretakerSkillService.BuyChancePercentBase) * ((float)caretakerAbility / CaretakerSkillService.BuyChanceAbilityBase);
            return chance;
        }

        public float GetBuyArtifactDiscountPercent (int totalAbility) {
            var discount = (float)totalAbility / CaretakerSkillService.BuyBonusAbilityBase;
            return discount;
        }

        public float GetRetrieveArtifactTime (int caretakerAbility, long artifactC) {
            var second =
                CaretakerSkillService.RetrieveAbilityBase * UnityEngine.Mathf.Pow (CaretakerSkillService.RetrieveTimeMagicNumber, caretakerAbility * 0.01f - 1.0f);
            return second;
        }

        public float GetGuardArtifactRetrieveTimeBonusPercent (int caretakerAbility) {
            // Linear in ability. At ability 100 the result is 1 - RetrieveTimeMagicNumber, which
            // is the fraction by which one 100-point step in GetRetrieveArtifactTime changes the
            // time.
            var percent = caretakerAbility * (1.0f - CaretakerSkillService.RetrieveTimeMagicNumber) * 0.01f;
            return percent;
        }

        public float GetGuardArtifactChance (int totalAbility, float thiefStealChance) {
            var chance =
                CaretakerSkillService.GuardChanceBase + (1.0f - CaretakerSkillService.GuardChanceBase) * GetGuardArtifactBonusPercent (totalAbility) -
                thiefStealChance;
            return chance;
        }

        public float GetGuardArtifactBonusPercent (int totalAbility) {
            var percent = (float)totalAbility / CaretakerSkillService.GuardAbilityBase;
            return percent;
        }
        public float GetExplorationTime (float requestTime, int caretakerAbility) {
            // Ability shortens time hyperbolically. When caretakerAbility is half of
            // ExploreTimeAbilityBase the divisor is 2 and the time is halved; ability 0 leaves
            // requestTime unchanged.
            return requestTime / (1.0f + (2.0f * caretakerAbility) / CaretakerSkillService.ExploreTimeAbilityBase);
        }

        public float GetExplorationTimeBonus (int caretakerAbility) {
            // Runs the formula on 100 so the result reads as percent of time saved; with the
            // divisor of 2 above this gives 50.
            return 100f - GetExplorationTime (100f, caretakerAbility);
        }

        public float GetExplorationDiscountPercent (int totalAbility) {
            var discount = (float) totalAbility / CaretakerSkillService.ExploreCostAbilityBase;
            return discount;
        }

        public long GetExplorationCost (long unadjustedCost, int totalAbility) {
            // Same discount-then-truncate pattern as GetBuyArtifactCost, except that the float
            // discount is converted to decimal before it is subtracted from 1.
            var cost = unadjustedCost * ((1.0m) - (decimal) GetExplorationDiscountPercent (totalAbility));
            return (long) cost;
        }

        public decimal GetIncomeBonusPercent (int caretakerId) {
            // Sums SkillValue over this caretaker's coin-increase skills at their current user
            // level; an unknown caretaker or missing level data contributes 0.
            var bonus = 0.0m;
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            if (userCaretaker != null) {
                foreach (var caretakerSkillId in userCaretaker.Caretaker.CaretakerSkillList) {
                    var userSkill = CaretakerSkillService.GetUserCaretakerSkill (caretakerSkillId);
                    if (userSkill.CaretakerSkill.SkillType == CaretakerSkillType.CoinIncreaseId) {
                        var levelData = CaretakerSkillService.GetCaretakerSkillLevel (caretakerSkillId, userSkill.UserLevel);
                        if (levelData != null) {
                            bonus += (decimal) levelData.SkillValue;
                        }
                    }
                }
            }
            return bonus;
        }

        public float GetCaretakerSkillBonusValue (int caretakerId, int caretakerSkillTypeId) {
            var ability = 0.0f;
            var userCaretaker = CaretakerService.GetUserCaretaker (caretakerId);
            if (userCaretaker != null) {
                // General form of GetIncomeBonusPercent: it adds the level values of every skill
                // whose type matches caretakerSkillTypeId and returns 0 when none match.
                foreach (var caretakerSkillId in userCaretaker.Caretaker.CaretakerSkillList) {
                    var userSkill = CaretakerSkillService.GetUserCaretakerSkill (caretakerSkillId);
                    if (userSkill.CaretakerSkill.SkillType == caretakerSkillTypeId) {
                        var levelData = CaretakerSkillService.GetCaretakerSkillLevel (caretakerSkillId, userSkill.UserLevel);
                        if (levelData != null) {
                            ability += levelData.SkillValue;
                        }
                    }
                }
            }
            return ability;
        }

        public IUserCaretakerSkill GetUserCaretakerSkill (int caretakerSkillId) {
            return CaretakerSkillService.GetUserCaretakerSkill (caretakerSkillId);
        }

        public CaretakerSkillLevel GetCaretakerSkillLevel (int caretakerSkillId, int level) {
            return CaretakerSkillService.GetCaretakerSkillLevel (caretakerSkillId, level);
        }

        public void UpgradeSkill (int caretakerSkillId) {
            var userCaretakerSkill = CaretakerSkillService.GetUserCaretakerSkill (caretakerSkillId);
            // Levels stop at TotalLevels; at the cap nothing is saved, but the trigger below still
            // fires.
            if (userCaretakerSkill.UserLevel < userCaretakerSkill.CaretakerSkill.TotalLevels) {
                userCaretakerSkill.UserLevel++;
                userCaretakerSkill.Save ();
                // LevelData is reloaded after the increment so that it matches the new UserLevel.
                userCaretakerSkill.LevelData = CaretakerSkillService.GetCaretakerSkillLevel (userCaretakerSkill.CaretakerSkillId, userCaretakerSkill.UserLevel);
            }

            TriggerCaretakerUpgraded = userCaretakerSkill.CaretakerSkill.CaretakerId;
        }
        #endregion
    }
}
