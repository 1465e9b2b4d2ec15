/*
 * Read-only request tuning values: ability bases and percent bases for sell, buy, retrieve, guard
 * and explore, timing and cost multipliers, NPC offer ranges, reward chances, spawn and delivery
 * times, and buy request and artifact pricing ranges. Several names repeat members of
 * ICaretakerSkillService, and the pricing pair repeats IArtifactService.
 */
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IRequestConfig
    {
        int SellChanceAbilityBase { get; }
        float SellChancePercentBase { get; }
        int SellBonusAbilityBase { get; }

        int BuyChanceAbilityBase { get; }
        float BuyChancePercentBase { get; }
        int BuyBonusAbilityBase { get; }

        int RetrieveAbilityBase { get; }

        float GuardChanceBase { get; }
        int GuardAbilityBase { get; }

        float RetrieveTimeMagicNumber { get; }

        int ExploreTimeAbilityBase { get; }
        float ExploreTimeBaseMagicNumber { get; }
        int ExploreTimeBase { get; }
        int ExploreCostAbilityBase { get; }
        float ExploreCostBaseMultiplier { get; }
        /// <summary>
        /// The Min and Max pairs here, and for buy request factors and artifact pricing, each hold
        /// two floats for one range.
        /// </summary>
        float NpcBuyOfferFactorMin { get; }
        float NpcBuyOfferFactorMax { get; }
        /// <summary>
        /// The explore reward chances come as three separate floats for the first, second and third
        /// reward.
        /// </summary>
        float ExploreFirstRewardChance { get; }
        float ExploreSecondRewardChance { get; }
        float ExploreThirdRewardChance { get; }
        float RequestSpawnTime { get; }
        float NpcPlaceRewardFactor { get; }
        float ArtifactDeliverTime { get; }
        float BuyRequestMinFactor { get; }
        float BuyRequestMaxFactor { get; }
        float ExploreCostMultiplier { get; }
        float ArtifactPricingMin { get; }
        float ArtifactPricingMax { get; }
    }
}
