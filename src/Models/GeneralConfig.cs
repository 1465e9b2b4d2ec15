/*
 * Maps a wide general_config row of tuning values covering visitor entrance, income, artifact
 * value and freshness, auctions, trends, caretaker ability bases, exploration, NPC offers,
 * requests, tapping, theft, tickets, tutorial setup, pricing curves and video bonuses. The class
 * also implements IRequestConfig from LORVAFEN.Service, which is why that namespace is imported.
 * Values load by the strings in the Column attributes, not by property names, and several of those
 * names differ here. Nothing in the class limits the table to a single row.
 */
using SQLite4Unity3d;
using Melsatra.Data;
using LORVAFEN.Service;

namespace LORVAFEN.Models
{
    [Table("general_config")]
    public class GeneralConfig : IDataAccessObject, IRequestConfig
    {
        [PrimaryKey, AutoIncrement]
        [Column("general_config_id")]
        public int GeneralConfigId { get; set; }

        /// <summary>
        /// MinEntranceTime and MaxEntranceTime are two independent columns, like the other min and
        /// max pairs in this row. The order between each pair rests on the stored data, not on this
        /// class.
        /// </summary>
        [Column("min_entrance_time")]
        public float MinEntranceTime { get; set; }

        [Column("max_entrance_time")]
        public float MaxEntranceTime { get; set; }

        [Column("fountain_chance")]
        public float FountainChance { get; set; }

        [Column("gift_shop_chance")]
        public float GiftShopChance { get; set; }

        /// <summary>
        /// Times here are floats, while money amounts such as ArtifactMaxValueInitial and
        /// ArtifactMaxValueIncrement are longs, which leaves room for values past the int range.
        /// </summary>
        [Column("income_time")]
        public float IncomeTime { get; set; }

        /// <summary>
        /// The column is spelled "intitial" while the property says Initial. Changing the column
        /// string would stop this value loading from the existing table.
        /// </summary>
        [Column("artifact_max_value_intitial")]
        public long ArtifactMaxValueInitial { get; set; }

        [Column("artifact_max_value_increment")]
        public long ArtifactMaxValueIncrement { get; set; }

        [Column("trend_match_yes")]
        public float TrendMatchYes { get; set; }

        [Column("trend_match_no")]
        public float TrendMatchNo { get; set; }

        [Column("artifact_freshness_max")]
        public float ArtifactFreshnessMax { get; set; }

        [Column("artifact_refresh_time")]
        public float ArtifactRefreshTime { get; set; }

        [Column("artifact_hot_value")]
        public float ArtifactHotValue { get; set; }

        [Column("artifact_cold_value")]
        public float ArtifactColdValue { get; set; }

        [Column("auction_entry_duration")]
        public float AuctionEntryDuration { get; set; }

        [Column("auction_expire_duration")]
        public float AuctionExpireDuration { get; set; }

        [Column("max_auction_count")]
        public int MaxAuctionCount { get; set; }

        [Column("auction_refresh_time")]
        public float AuctionRefreshTime { get; set; }

        [Column("trend_min_time")]
        public float TrendMinTime { get; set; }

        [Column("trend_max_time")]
        public float TrendMaxTime { get; set; }

        /// <summary>
        /// Each ability base in this block is an int, while the matching chance bases are floats.
        /// The pairs carry different units, so swapping them when read would mix scales.
        /// </summary>
        [Column("sell_chance_ability_base")]
        public int SellChanceAbilityBase { get; set; }

        [Column("sell_chance_percent_base")]
        public float SellChancePercentBase { get; set; }

        [Column("sell_bonus_ability_base")]
        public int SellBonusAbilityBase { get; set; }

        [Column("buy_chance_ability_base")]
        public int BuyChanceAbilityBase { get; set; }

        [Column("buy_chance_percent_base")]
        public float BuyChancePercentBase { get; set; }

        /// <summary>
        /// The column is buy_discount_ability_base but the property is BuyBonusAbilityBase. Code
        /// reading the property gets the buy_discount value.
        /// </summary>
        [Column("buy_discount_ability_base")]
        public int BuyBonusAbilityBase { get; set; }

        [Column("retrieve_ability_base")]
        public int RetrieveAbilityBase { get; set; }

        [Column("guard_chance_base")]
        public float GuardChanceBase { get; set; }

        [Column("guard_ability_base")]
        public int GuardAbilityBase { get; set; }

        [Column("retrieve_time_magic_number")]
        public float RetrieveTimeMagicNumber { get; set; }

        [Column("explore_time_ability_base")]
        public int ExploreTimeAbilityBase { get; set; }

        [Column("explore_time_base_magic_number")]
        public float ExploreTimeBaseMagicNumber { get; set; }

        [Column("explore_time_base")]
        public int ExploreTimeBase { get; set; }

        [Column("explore_cost_ability_base")]
        public int ExploreCostAbilityBase { get; set; }

        [Column("explore_cost_base_multiplier")]
        public float ExploreCostBaseMultiplier { get; set; }

        [Column("npc_buy_offer_factor_min")]
        public float NpcBuyOfferFactorMin { get; set; }

        [Column("npc_buy_offer_factor_max")]
        public float NpcBuyOfferFactorMax { get; set; }

        [Column("npc_sell_offer_factor_min")]
        public float NpcSellOfferFactorMin { get; set; }

        [Column("npc_sell_offer_factor_max")]
        public float NpcSellOfferFactorMax { get; set; }

        [Column("npc_place_reward_factor")]
        public float NpcPlaceRewardFactor { get; set; }

        /// <summary>
        /// The three explore reward chances sit in fixed first, second and third columns rather
        /// than a list, so another reward slot would need a new column.
        /// </summary>
        [Column("explore_first_reward_chance")]
        public float ExploreFirstRewardChance { get; set; }

        [Column("explore_second_reward_chance")]
        public float ExploreSecondRewardChance { get; set; }

        [Column("explore_third_reward_chance")]
        public float ExploreThirdRewardChance { get; set; }

        [Column("request_spawn_time")]
        public float RequestSpawnTime { get; set; }

        [Column("request_rush_gem_cost")]
        public int RequestRushGemCost { get; set; }

        [Column("tap_visitor_time_t")]
        public float TapVisitorTimeT { get; set; }

        /// <summary>
        /// The column reads map_tap_percent while the property reads MaxTapPercent. The value comes
        /// from the column as spelled.
        /// </summary>
        [Column("tap_visitor_map_tap_percent")]
        public float TapVisitorMaxTapPercent { get; set; }

        [Column("tap_visitor_proc_chance")]
        public float TapVisitorProcChance { get; set; }

        [Column("steal_min_interval")]
        public float StealMinInterval { get; set; }

        [Column("steal_max_interval")]
        public float StealMaxInterval { get; set; }

        [Column("starter_pack_id")]
        public int StarterPackId { get; set; }

        [Column("ticket_spawn_time")]
        public float TicketSpawnTime { get; set; }

        [Column("max_user_ticket")]
        public int MaxUserTicket { get; set; }

        [Column("start_character_male_id")]
        public int StartCharacterMaleId { get; set; }

        [Column("start_character_female_id")]
        public int StartCharacterFemaleId { get; set; }

        [Column("tutorial_give_coin")]
        public long TutorialGiveCoin { get; set; }

        /// <summary>
        /// These tutorial fields hold ids of rows kept elsewhere. This class stores only the
        /// numbers and does not look them up.
        /// </summary>
        [Column("tutorial_auction_id")]
        public int TutorialAuctionId { get; set; }

        /// <summary>
        /// The column ends in _id, but the property is named TutorialLoanCoin and is typed long,
        /// unlike the int tutorial ids around it.
        /// </summary>
        [Column("tutorial_loan_coin_id")]
        public long TutorialLoanCoin { get; set; }

        [Column("tutorial_gain_caretaker_id")]
        public int TutorialGainCaretakerId { get; set; }

        [Column("tutorial_request_id")]
        public int TutorialRequestId { get; set; }
        
        [Column("tutorial_artifact_id")]
        public int TutorialArtifactId { get; set; }

        [Column("tutorial_thief_id")]
        public int TutorialThiefId { get; set; }

        [Column("artifact_deliver_time")]
        public float ArtifactDeliverTime { get; set; }

        [Column("tutorial_layout_id")]
        public int TutorialLayoutId { get; set; }

        /// <summary>
        /// The tutorial artifact list is stored as one string. Splitting or parsing it is left to
        /// whatever reads it.
        /// </summary>
        [Column("tutorial_artifact_list")]
        public string TutorialArtifactList { get; set; }

        /// <summary>
        /// ATrend, An, Vn and IncomeBonusVideoBuffMultiplier are decimal while most factors are
        /// float. Arithmetic on these in C# therefore keeps base-10 fractions exact rather than
        /// binary-rounded.
        /// </summary>
        [Column("a_trend")]
        public decimal ATrend { get; set; }

        [Column("a_linear_base")]
        public int ALinearBase { get; set; }

        [Column("a_power_base")]
        public float APowerBase { get; set; }

        [Column("a_n")]
        public decimal An { get; set; }

        [Column("v_n")]
        public decimal Vn { get; set; }

        [Column("rounding_factor")]
        public int RoundingFactor { get; set; }

        [Column("buy_request_min_factor")]
        public float BuyRequestMinFactor { get; set; }

        [Column("buy_request_max_factor")]
        public float BuyRequestMaxFactor { get; set; }

        /// <summary>
        /// The tap coin values come as a linear base and power base pair plus a min and max range,
        /// in the same shape as ALinearBase and APowerBase.
        /// </summary>
        [Column("tap_coin_linear_base")]
        public int TapCoinLinearBase { get; set; }

        [Column("tap_coin_power_base")]
        public float TapCoinPowerBase { get; set; }

        [Column("tap_coin_range_min")]
        public float TapCoinRangeMin { get; set; }

        [Column("tap_coin_range_max")]
        public float TapCoinRangeMax { get; set; }

        [Column("explore_cost_multiplier")]
        public float ExploreCostMultiplier { get; set; }

        [Column("facebook_login_reward")]
        public int FacebookLoginReward { get; set; }

        [Column("artifact_pricing_min")]
        public float ArtifactPricingMin { get; set; }

        [Column("artifact_pricing_max")]
        public float ArtifactPricingMax { get; set; }

        [Column("unlock_thief_request_id")]
        public int UnlockThiefRequestId { get; set; }

        [Column("income_bonus_video_buff_max_time")]
        public float IncomeBonusVideoBuffMaxTime { get; set; }

        [Column("income_bonus_video_buff_gain_time")]
        public float IncomeBonusVideoBuffGainTime { get; set; }

        [Column("income_bonus_video_buff_multiplier")]
        public decimal IncomeBonusVideoBuffMultiplier { get; set; }

        /// <summary>
        /// This column name mixes snake_case with a capital T.
        /// </summary>
        [Column("rush_video_reduce_Time")]
        public float RushVideoReduceTime { get; set; }
    }
}
