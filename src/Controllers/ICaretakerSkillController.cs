/*
 * Contract for caretaker skill levels and upgrades. It also turns caretaker ability into chances,
 * times, discounts and costs for buying, exploring and guarding.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface ICaretakerSkillController : INotifyPropertyChanged
    {
        int TriggerCaretakerUpgraded { get; }

        IUserCaretakerSkill GetUserCaretakerSkill(int caretakerSkillId);
        CaretakerSkillLevel GetCaretakerSkillLevel(int caretakerSkillId, int level);
        void UpgradeSkill(int caretakerSkillId);
        float GetCaretakerSkillBonusValue(int caretakerId, int caretakerSkillTypeId);
        /// <summary>
        /// Some formulas take a single caretaker's ability and others a total ability, so callers
        /// must pass the kind that each parameter names.
        /// </summary>
        float GetBuyArtifactChance(int caretakerAbility);
        float GetBuyArtifactDiscountPercent(int totalAbility);
        /// <summary>
        /// The cost methods take an unadjusted cost and return it adjusted by the total ability.
        /// </summary>
        long GetBuyArtifactCost(long unadjustedCost, int totalAbility);
        float GetExplorationTimeBonus(int caretakerAbility);
        float GetExplorationTime(float requestTime, int caretakerAbility);
        float GetExplorationDiscountPercent(int totalAbility);
        long GetExplorationCost(long unadjustedCost, int totalAbility);
        float GetGuardArtifactBonusPercent(int totalAbility);
        float GetGuardArtifactRetrieveTimeBonusPercent(int caretakerAbility);
    }
}
