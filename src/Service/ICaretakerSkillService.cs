/*
 * Observable skill service exposing sell, buy, retrieve, guard and explore base values and
 * multipliers, plus skill level and user skill lookups. The base members carry the same names and
 * types as those in IRequestConfig.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface ICaretakerSkillService : INotifyPropertyChanged
    {
        float SellChancePercentBase { get; }
        int SellChanceAbilityBase { get; }
        int SellBonusAbilityBase { get; }
        float BuyChancePercentBase { get; }
        int BuyChanceAbilityBase { get; }
        int BuyBonusAbilityBase { get; }
        float RetrieveTimeMagicNumber { get; }
        int RetrieveAbilityBase { get; }
        int GuardAbilityBase { get; }
        float GuardChanceBase { get; }
        int ExploreTimeBase { get; }
        int ExploreTimeAbilityBase { get; }
        float ExploreTimeBaseMagicNumber { get; }
        float ExploreCostBaseMultiplier { get; }
        int ExploreCostAbilityBase { get; }
        /// <summary>
        /// Level data takes both a skillId and a level, while GetUserCaretakerSkill takes only the
        /// skillId.
        /// </summary>
        CaretakerSkillLevel GetCaretakerSkillLevel(int skillId, int level);
        UserCaretakerSkill GetUserCaretakerSkill(int skillId);
    }
}
