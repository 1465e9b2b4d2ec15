-- LORVAFEN game data (app.gamedata): config tables and the plainest rows that let every job run.

-- General settings
CREATE TABLE "general_config" ("general_config_id" INTEGER PRIMARY KEY, "min_entrance_time" REAL, "max_entrance_time" REAL, "fountain_chance" REAL, "gift_shop_chance" REAL, "income_time" REAL, "artifact_max_value_intitial" INTEGER, "artifact_max_value_increment" INTEGER, "trend_match_yes" REAL, "trend_match_no" REAL, "artifact_freshness_max" REAL, "artifact_refresh_time" REAL, "artifact_hot_value" REAL, "artifact_cold_value" REAL, "auction_entry_duration" REAL, "auction_expire_duration" REAL, "max_auction_count" INTEGER, "auction_refresh_time" REAL, "trend_min_time" REAL, "trend_max_time" REAL, "sell_chance_ability_base" INTEGER, "sell_chance_percent_base" REAL, "sell_bonus_ability_base" INTEGER, "buy_chance_ability_base" INTEGER, "buy_chance_percent_base" REAL, "buy_discount_ability_base" INTEGER, "retrieve_ability_base" INTEGER, "guard_chance_base" REAL, "guard_ability_base" INTEGER, "retrieve_time_magic_number" REAL, "explore_time_ability_base" INTEGER, "explore_time_base_magic_number" REAL, "explore_time_base" INTEGER, "explore_cost_ability_base" INTEGER, "explore_cost_base_multiplier" REAL, "npc_buy_offer_factor_min" REAL, "npc_buy_offer_factor_max" REAL, "npc_sell_offer_factor_min" REAL, "npc_sell_offer_factor_max" REAL, "npc_place_reward_factor" REAL, "explore_first_reward_chance" REAL, "explore_second_reward_chance" REAL, "explore_third_reward_chance" REAL, "request_spawn_time" REAL, "request_rush_gem_cost" INTEGER, "tap_visitor_time_t" REAL, "tap_visitor_map_tap_percent" REAL, "tap_visitor_proc_chance" REAL, "steal_min_interval" REAL, "steal_max_interval" REAL, "starter_pack_id" INTEGER, "ticket_spawn_time" REAL, "max_user_ticket" INTEGER, "start_character_male_id" INTEGER, "start_character_female_id" INTEGER, "tutorial_give_coin" INTEGER, "tutorial_auction_id" INTEGER, "tutorial_loan_coin_id" INTEGER, "tutorial_gain_caretaker_id" INTEGER, "tutorial_request_id" INTEGER, "tutorial_artifact_id" INTEGER, "tutorial_thief_id" INTEGER, "artifact_deliver_time" REAL, "tutorial_layout_id" INTEGER, "tutorial_artifact_list" TEXT, "a_trend" REAL, "a_linear_base" INTEGER, "a_power_base" REAL, "a_n" REAL, "v_n" REAL, "rounding_factor" INTEGER, "buy_request_min_factor" REAL, "buy_request_max_factor" REAL, "tap_coin_linear_base" INTEGER, "tap_coin_power_base" REAL, "tap_coin_range_min" REAL, "tap_coin_range_max" REAL, "explore_cost_multiplier" REAL, "facebook_login_reward" INTEGER, "artifact_pricing_min" REAL, "artifact_pricing_max" REAL, "unlock_thief_request_id" INTEGER, "income_bonus_video_buff_max_time" REAL, "income_bonus_video_buff_gain_time" REAL, "income_bonus_video_buff_multiplier" REAL, "rush_video_reduce_Time" REAL);
INSERT INTO "general_config" ("general_config_id", "min_entrance_time", "max_entrance_time", "fountain_chance", "gift_shop_chance", "income_time", "artifact_max_value_intitial", "artifact_max_value_increment", "trend_match_yes", "trend_match_no", "artifact_freshness_max", "artifact_refresh_time", "artifact_hot_value", "artifact_cold_value", "auction_entry_duration", "auction_expire_duration", "max_auction_count", "auction_refresh_time", "trend_min_time", "trend_max_time", "sell_chance_ability_base", "sell_chance_percent_base", "sell_bonus_ability_base", "buy_chance_ability_base", "buy_chance_percent_base", "buy_discount_ability_base", "retrieve_ability_base", "guard_chance_base", "guard_ability_base", "retrieve_time_magic_number", "explore_time_ability_base", "explore_time_base_magic_number", "explore_time_base", "explore_cost_ability_base", "explore_cost_base_multiplier", "npc_buy_offer_factor_min", "npc_buy_offer_factor_max", "npc_sell_offer_factor_min", "npc_sell_offer_factor_max", "npc_place_reward_factor", "explore_first_reward_chance", "explore_second_reward_chance", "explore_third_reward_chance", "request_spawn_time", "request_rush_gem_cost", "tap_visitor_time_t", "tap_visitor_map_tap_percent", "tap_visitor_proc_chance", "steal_min_interval", "steal_max_interval", "starter_pack_id", "ticket_spawn_time", "max_user_ticket", "start_character_male_id", "start_character_female_id", "tutorial_give_coin", "tutorial_auction_id", "tutorial_loan_coin_id", "tutorial_gain_caretaker_id", "tutorial_request_id", "tutorial_artifact_id", "tutorial_thief_id", "artifact_deliver_time", "tutorial_layout_id", "tutorial_artifact_list", "a_trend", "a_linear_base", "a_power_base", "a_n", "v_n", "rounding_factor", "buy_request_min_factor", "buy_request_max_factor", "tap_coin_linear_base", "tap_coin_power_base", "tap_coin_range_min", "tap_coin_range_max", "explore_cost_multiplier", "facebook_login_reward", "artifact_pricing_min", "artifact_pricing_max", "unlock_thief_request_id", "income_bonus_video_buff_max_time", "income_bonus_video_buff_gain_time", "income_bonus_video_buff_multiplier", "rush_video_reduce_Time") VALUES
(1, 5.0, 10.0, 0.5, 0.5, 1.0, 1000, 100, 1.5, 1.0, 1.0, 60.0, 1.2, 0.8, 60.0, 60.0, 1, 60.0, 300.0, 600.0, 100, 0.5, 100, 100, 0.5, 100, 100, 0.1, 100, 0.9, 100, 0.9, 60, 100, 1.0, 0.9, 1.1, 0.9, 1.1, 1.0, 1.0, 0.5, 0.25, 60.0, 5, 5.0, 1.0, 1.0, 600.0, 1200.0, 4, 600.0, 2, 101, 102, 1000, 1, 500, 1, 1, 1, 401, 60.0, 1, '1,2', 2.0, 10, 1.5, 1.0, 1.0, 10, 0.9, 1.1, 10, 1.5, 0.5, 1.5, 1.0, 20, 0.9, 1.1, 3, 14400.0, 3600.0, 2.0, 600.0);
CREATE TABLE "auction_config" ("auction_config_id" INTEGER PRIMARY KEY, "intro_time" REAL, "npc_quip_time" REAL, "bid_time" REAL, "sold_time" REAL, "not_sold_time" REAL, "show_result_time" REAL, "trending_factor" REAL, "current_bid_factor" REAL, "bid_amount_factor" REAL, "decisive_yellow_range" REAL, "decisive_red_range" REAL, "decisive_giveup_range" REAL, "max_cunning_attempts" INTEGER, "ui_yellow_bar_percentage" REAL, "ui_red_bar_percentage" REAL, "auction_max_items" INTEGER, "skip_time" REAL, "can_preview_previous" INTEGER, "enable_timer" INTEGER);
INSERT INTO "auction_config" ("auction_config_id", "intro_time", "npc_quip_time", "bid_time", "sold_time", "not_sold_time", "show_result_time", "trending_factor", "current_bid_factor", "bid_amount_factor", "decisive_yellow_range", "decisive_red_range", "decisive_giveup_range", "max_cunning_attempts", "ui_yellow_bar_percentage", "ui_red_bar_percentage", "auction_max_items", "skip_time", "can_preview_previous", "enable_timer") VALUES
(1, 3.0, 2.0, 10.0, 2.0, 2.0, 2.0, 10.0, 20.0, -50.0, 60.0, 30.0, 10.0, 2, 0.6, 0.3, 3, 1.0, 1, 1);

-- Museum upgrades, layouts and map
CREATE TABLE "museum_upgrade" ("museum_upgrade_id" INTEGER PRIMARY KEY, "level" INTEGER, "unlock_museum_level" INTEGER, "sequence" INTEGER);
INSERT INTO "museum_upgrade" ("museum_upgrade_id", "level", "unlock_museum_level", "sequence") VALUES
(1, 2, 1, 1),
(2, 2, 1, 2),
(3, 2, 1, 3),
(4, 2, 1, 4),
(5, 2, 1, 5),
(6, 2, 1, 6);
CREATE TABLE "museum_upgrade_level" ("museum_upgrade_level_id" INTEGER PRIMARY KEY, "museum_upgrade_id" INTEGER, "level" INTEGER, "amount" INTEGER, "float_amount" REAL, "coin_cost" INTEGER, "gem_cost" INTEGER, "param_1" INTEGER);
INSERT INTO "museum_upgrade_level" ("museum_upgrade_level_id", "museum_upgrade_id", "level", "amount", "float_amount", "coin_cost", "gem_cost", "param_1") VALUES
(11, 1, 1, 5, 1.0, 0, 0, 0),
(12, 1, 2, 10, 2.0, 1000, 0, 0),
(21, 2, 1, 10, 1.0, 0, 0, 0),
(22, 2, 2, 20, 2.0, 500, 0, 0),
(31, 3, 1, 15, 1.0, 0, 0, 0),
(32, 3, 2, 30, 2.0, 800, 0, 0),
(41, 4, 1, 1, 1.0, 0, 0, 0),
(42, 4, 2, 2, 2.0, 0, 20, 0),
(51, 5, 1, 1, 1.0, 0, 0, 0),
(52, 5, 2, 2, 2.0, 1500, 0, 0),
(61, 6, 1, 50, 1.0, 0, 0, 0),
(62, 6, 2, 100, 2.0, 1000, 0, 0);
CREATE TABLE "museum_block" ("museum_block_id" INTEGER PRIMARY KEY, "layout" INTEGER, "sequence" INTEGER, "unlock_order" INTEGER, "type" TEXT, "exhibit_index" INTEGER, "param" TEXT);
INSERT INTO "museum_block" ("museum_block_id", "layout", "sequence", "unlock_order", "type", "exhibit_index", "param") VALUES
(1, 1, 1, 0, 'buffer', 0, '{"slots":["interior"]}'),
(2, 1, 2, 1, 'exhibit', 1, '{"slots":["interior","lights","entrance_booth"]}'),
(9, 1, 3, 1, 'exhibit', 5, '{"slots":["interior","lights","gift_shop"]}'),
(3, 1, 4, 2, 'exhibit', 6, '{"slots":["interior","lights"],"lights_2":"lights"}'),
(4, 1, 5, 0, 'fountain', 0, '{"slots":["interior","fountain"]}'),
(5, 1, 6, 0, 'construction', 0, '{"slots":["interior"]}'),
(6, 2, 1, 0, 'buffer', 0, '{"slots":["interior"]}'),
(7, 2, 2, 1, 'exhibit', 1, '{"slots":["interior","lights"]}'),
(8, 2, 3, 0, 'buffer', 0, '{"slots":["interior"]}');
CREATE TABLE "map_slot_config" ("map_slot_config_id" INTEGER PRIMARY KEY, "slot_name" TEXT, "x" REAL, "y" REAL, "z" REAL);
INSERT INTO "map_slot_config" ("map_slot_config_id", "slot_name", "x", "y", "z") VALUES
(1, 'lights_2', 200.0, 0.0, 0.0);
CREATE TABLE "map_deco_config" ("map_deco_config_id" INTEGER PRIMARY KEY, "layout" INTEGER, "type" TEXT, "decoration_id" INTEGER);
INSERT INTO "map_deco_config" ("map_deco_config_id", "layout", "type", "decoration_id") VALUES
(1, 1, 'interior', 1),
(2, 1, 'lights', 2),
(3, 1, 'entrance_booth', 3),
(4, 1, 'gift_shop', 4),
(5, 1, 'fountain', 5),
(6, 2, 'interior', 1),
(7, 2, 'lights', 2),
(8, 2, 'entrance_booth', 3),
(9, 2, 'gift_shop', 4),
(10, 2, 'fountain', 5);
CREATE TABLE "map_action" ("map_action_id" INTEGER PRIMARY KEY, "name" TEXT, "deco_type" TEXT, "param" TEXT);
INSERT INTO "map_action" ("map_action_id", "name", "deco_type", "param") VALUES
(5, 'observe_artifact', 'artifact', '{"slots":["(0,0,0)"],"sequence":[{"animation":"GuestStandIdleBack","duration":2}],"end":{"animation":"GuestStandIdleBack","duration":1},"snap_delta":"(0,0,0)"}'),
(6, 'gift_shop_buy', 'gift_shop', '{"slots":["(0,0,0)"],"sequence":[{"animation":"GuestStandIdleBack","duration":2}],"end":{"animation":"GuestStandIdleBack","duration":1},"snap_delta":"(0,0,0)"}'),
(7, 'fountain_toss_coin', 'fountain', '{"slots":["(0,0,0)"],"sequence":[{"animation":"GuestStandIdleBack","duration":2}],"end":{"animation":"GuestStandIdleBack","duration":1},"snap_delta":"(0,0,0)"}');
CREATE TABLE "map_action_chance" ("map_action_chance_id" INTEGER PRIMARY KEY, "set_id" INTEGER, "map_action_id" INTEGER, "count" INTEGER, "chance" REAL);
INSERT INTO "map_action_chance" ("map_action_chance_id", "set_id", "map_action_id", "count", "chance") VALUES
(1, 1, 5, 1, 1.0),
(2, 1, 6, 1, 0.5),
(3, 1, 7, 1, 0.5);
CREATE TABLE "map_character_slot" ("map_character_slot_id" INTEGER PRIMARY KEY, "x" REAL, "y" REAL, "character_id" INTEGER, "animation" TEXT, "block_id" INTEGER, "is_left" INTEGER, "type" TEXT, "is_walking" INTEGER, "is_back_facing" INTEGER);
INSERT INTO "map_character_slot" ("map_character_slot_id", "x", "y", "character_id", "animation", "block_id", "is_left", "type", "is_walking", "is_back_facing") VALUES
(1, 0.0, -450.0, 301, 'WheelChairNPCIdleFront', 1, 0, 'Default', 0, 0),
(2, 100.0, -450.0, 0, 'StandIdleFront', 2, 1, 'Default', 0, 0),
(3, 100.0, -450.0, 0, 'StandIdleFront', 3, 1, 'Default', 0, 0),
(4, 0.0, -450.0, 301, 'WheelChairNPCIdleFront', 1, 0, 'Tutorial', 0, 0),
(5, 100.0, -450.0, 0, 'StandIdleFront', 9, 1, 'Default', 0, 0);

-- Decorations
CREATE TABLE "decoration_type" ("decoration_type_id" INTEGER PRIMARY KEY, "type" TEXT, "parent_type" INTEGER, "customizable" INTEGER);
INSERT INTO "decoration_type" ("decoration_type_id", "type", "parent_type", "customizable") VALUES
(1, 'interior', 0, 1),
(2, 'lights', 0, 1),
(3, 'entrance_booth', 0, 0),
(4, 'gift_shop', 0, 0),
(5, 'fountain', 0, 0);
CREATE TABLE "decoration" ("decoration_id" INTEGER PRIMARY KEY, "type" TEXT, "prefab" TEXT, "param" TEXT, "x" REAL, "y" REAL, "z" REAL, "trend_1" TEXT, "trend_2" TEXT, "cost_currency" TEXT, "cost" INTEGER, "parent_id" INTEGER, "is_default" INTEGER, "tap_cooldown_time" REAL, "icon" TEXT, "theme_music" TEXT);
INSERT INTO "decoration" ("decoration_id", "type", "prefab", "param", "x", "y", "z", "trend_1", "trend_2", "cost_currency", "cost", "parent_id", "is_default", "tap_cooldown_time", "icon", "theme_music") VALUES
(1, 'interior', 'interior_1', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 0, 0, 1, 0.0, 'icon_decoration_1', 'MainTheme'),
(2, 'lights', 'lights_1', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 0, 0, 1, 0.0, 'icon_decoration_2', NULL),
(3, 'entrance_booth', 'entrance_booth_1', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 0, 0, 1, 10.0, 'icon_decoration_3', NULL),
(4, 'gift_shop', 'gift_shop_1', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 0, 0, 1, 20.0, 'icon_decoration_4', NULL),
(5, 'fountain', 'fountain_1', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 0, 0, 1, 30.0, 'icon_decoration_5', NULL),
(6, 'interior', 'interior_2', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Coin', 500, 0, 0, 0.0, 'icon_decoration_6', 'MainTheme'),
(7, 'lights', 'lights_2', NULL, 0.0, 0.0, 0.0, NULL, NULL, 'Gem', 10, 0, 0, 0.0, 'icon_decoration_7', NULL);

-- Artifacts
CREATE TABLE "artifact_collection" ("artifact_collection_id" INTEGER PRIMARY KEY);
INSERT INTO "artifact_collection" ("artifact_collection_id") VALUES
(1);
CREATE TABLE "artifact" ("artifact_id" INTEGER PRIMARY KEY, "name" TEXT, "type" TEXT, "image" TEXT, "prefab" TEXT, "auction_prefab" TEXT, "param" TEXT, "trend_1" TEXT, "trend_2" TEXT, "collection_id" INTEGER, "request_id" INTEGER, "fake_chance" REAL, "bid_percent" REAL, "price_update_interval" REAL, "default_want_chance" REAL, "icon" TEXT, "map_position_y" REAL, "auction_map_position_y" REAL, "trend_sign_position_y" REAL, "trend_sign_position_x" REAL, "auction_scale" REAL, "a_r" REAL, "tap_cooldown_time" REAL, "parent_artifact_id" INTEGER, "is_multiple_piece" INTEGER, "tip" TEXT, "fake_pattern_count" INTEGER, "a_c" REAL, "artifact_retrieve_time" REAL);
INSERT INTO "artifact" ("artifact_id", "name", "type", "image", "prefab", "auction_prefab", "param", "trend_1", "trend_2", "collection_id", "request_id", "fake_chance", "bid_percent", "price_update_interval", "default_want_chance", "icon", "map_position_y", "auction_map_position_y", "trend_sign_position_y", "trend_sign_position_x", "auction_scale", "a_r", "tap_cooldown_time", "parent_artifact_id", "is_multiple_piece", "tip", "fake_pattern_count", "a_c", "artifact_retrieve_time") VALUES
(1, 'vase', 'Floor', 'image_artifact_1', 'artifact_1', 'artifact_1', NULL, 'Historical', 'Art', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_1', 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 10.0, 0, 0, 'vase', 2, 1.0, 300.0),
(2, 'sword', 'Floor', 'image_artifact_2', 'artifact_2', 'artifact_2', NULL, 'Historical', 'Fantasy', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_2', 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 10.0, 0, 0, 'sword', 2, 1.0, 300.0),
(3, 'statue', 'Floor', 'image_artifact_3', 'artifact_3', 'artifact_3', NULL, 'Art', 'Historical', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_3', 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 10.0, 0, 0, 'statue', 2, 1.0, 300.0),
(4, 'robot', 'Floor', 'image_artifact_4', 'artifact_4', 'artifact_4', NULL, 'Science', 'Fantasy', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_4', 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 10.0, 0, 0, 'robot', 2, 1.0, 300.0),
(5, 'painting', 'Floor', 'image_artifact_5', 'artifact_5', 'artifact_5', NULL, 'Art', 'Science', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_5', 0.0, 0.0, 0.0, 0.0, 1.0, 2.0, 10.0, 0, 0, 'painting', 2, 1.0, 300.0),
(6, 'globe', 'Floor', 'image_artifact_6', 'artifact_6', 'artifact_6', NULL, 'Science', 'Historical', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_6', 0.0, 0.0, 0.0, 0.0, 1.0, 2.0, 10.0, 0, 0, 'globe', 2, 1.0, 300.0),
(7, 'map', 'Floor', 'image_artifact_7', 'artifact_7', 'artifact_7', NULL, 'Fantasy', 'Science', 1, 0, 0.0, 0.1, 60.0, 0.8, 'icon_artifact_7', 0.0, 0.0, 0.0, 0.0, 1.0, 1.0, 10.0, 0, 0, 'map', 2, 1.0, 300.0);
CREATE TABLE "artifact_level" ("level" INTEGER PRIMARY KEY, "base_coin_payout" INTEGER, "coin_cost" INTEGER);
INSERT INTO "artifact_level" ("level", "base_coin_payout", "coin_cost") VALUES
(1, 10, 0),
(2, 20, 100),
(3, 40, 300);
CREATE TABLE "artifact_payout_multiplier" ("a_r" INTEGER PRIMARY KEY, "multiplier" REAL);
INSERT INTO "artifact_payout_multiplier" ("a_r", "multiplier") VALUES
(1, 1.0),
(2, 1.5);
CREATE TABLE "artifact_cost" ("artifact_count" INTEGER PRIMARY KEY, "artifact_cost_factor" INTEGER);
INSERT INTO "artifact_cost" ("artifact_count", "artifact_cost_factor") VALUES
(0, 100);
CREATE TABLE "artifact_pricing" ("artifact_pricing_id" INTEGER PRIMARY KEY, "artifact_count" INTEGER, "price" INTEGER);
INSERT INTO "artifact_pricing" ("artifact_pricing_id", "artifact_count", "price") VALUES
(1, 0, 1000),
(2, 5, 3000);

-- Auctions
CREATE TABLE "auction" ("auction_id" INTEGER PRIMARY KEY, "event_chance" REAL, "request_id" INTEGER, "event_id" INTEGER, "icon" TEXT, "item_count" INTEGER, "cooldown_time" REAL, "auction_value_level" INTEGER, "unlock_artifact_count" INTEGER, "auctioneer_prefab" TEXT, "min_npc_count" INTEGER, "max_npc_count" INTEGER, "choices" INTEGER, "preview_time" REAL, "artifact_pricing_id" INTEGER);
INSERT INTO "auction" ("auction_id", "event_chance", "request_id", "event_id", "icon", "item_count", "cooldown_time", "auction_value_level", "unlock_artifact_count", "auctioneer_prefab", "min_npc_count", "max_npc_count", "choices", "preview_time", "artifact_pricing_id") VALUES
(1, 1.0, 0, 0, 'icon_auction_1', 3, 600.0, 1, 0, 'auctioneer', 1, 3, 3, 5.0, 1);
CREATE TABLE "auction_pool_item" ("auction_pool_item_id" INTEGER PRIMARY KEY, "auction_id" INTEGER, "weight" REAL, "unlock_museum_level" INTEGER, "artifact_id" INTEGER);
INSERT INTO "auction_pool_item" ("auction_pool_item_id", "auction_id", "weight", "unlock_museum_level", "artifact_id") VALUES
(1, 1, 1.0, 1, 3),
(2, 1, 1.0, 1, 4),
(3, 1, 1.0, 1, 5);
CREATE TABLE "auction_rigging" ("auction_rigging_id" INTEGER PRIMARY KEY, "auction_id" INTEGER, "rig_order" INTEGER, "artifact_id" INTEGER, "is_fake" INTEGER, "sequence" INTEGER);
INSERT INTO "auction_rigging" ("auction_rigging_id", "auction_id", "rig_order", "artifact_id", "is_fake", "sequence") VALUES
(1, 1, 1, 3, 0, 1);
CREATE TABLE "auction_npc" ("auction_npc_id" INTEGER PRIMARY KEY, "cunning_bid_chance" REAL, "double_bid_chance" REAL, "ai_decisiveness" INTEGER, "unlock_museum_level" INTEGER, "wallet_factor" REAL, "reference_name" TEXT, "bid_price_factor_min" REAL, "bid_price_factor_max" REAL);
INSERT INTO "auction_npc" ("auction_npc_id", "cunning_bid_chance", "double_bid_chance", "ai_decisiveness", "unlock_museum_level", "wallet_factor", "reference_name", "bid_price_factor_min", "bid_price_factor_max") VALUES
(1, 0.2, 0.1, 50, 1, 0.9, 'npc_a', 0.8, 1.2),
(2, 0.2, 0.1, 40, 1, 0.9, 'npc_b', 0.8, 1.2);
CREATE TABLE "auction_detail" ("auction_detail_id" INTEGER PRIMARY KEY, "auction_id" INTEGER, "auction_npc_id" INTEGER, "apperance_id" INTEGER);
INSERT INTO "auction_detail" ("auction_detail_id", "auction_id", "auction_npc_id", "apperance_id") VALUES
(1, 1, 1, 1),
(2, 1, 2, 2);
CREATE TABLE "auction_event" ("auction_event_id" INTEGER PRIMARY KEY, "event_type" TEXT, "success_chance" REAL);
INSERT INTO "auction_event" ("auction_event_id", "event_type", "success_chance") VALUES
(1, 'Donation', 1.0);
CREATE TABLE "auction_event_outcome" ("auction_event_outcome_id" INTEGER PRIMARY KEY, "auction_event_id" INTEGER, "outcome_type" TEXT, "effect_type" TEXT, "X" INTEGER, "currency_type" TEXT);
INSERT INTO "auction_event_outcome" ("auction_event_outcome_id", "auction_event_id", "outcome_type", "effect_type", "X", "currency_type") VALUES
(1, 1, 'AcceptSuccess', 'GainCurrency', 5, 'Coin'),
(2, 1, 'AcceptFail', 'LoseCurrency', 2, 'Coin'),
(3, 1, 'Decline', 'Nothing', 0, NULL);
CREATE TABLE "auction_event_chance" ("auction_event_chance_id" INTEGER PRIMARY KEY, "auction_id" INTEGER, "auction_event_id" INTEGER, "weight" REAL);
INSERT INTO "auction_event_chance" ("auction_event_chance_id", "auction_id", "auction_event_id", "weight") VALUES
(1, 1, 1, 1.0);

-- Characters, caretakers and skills
CREATE TABLE "character" ("character_id" INTEGER PRIMARY KEY, "type" TEXT, "icon" TEXT, "skin_name" TEXT, "dialog_set_id" INTEGER);
INSERT INTO "character" ("character_id", "type", "icon", "skin_name", "dialog_set_id") VALUES
(1, 'Knowledge', 'icon_character_1', 'skin_1', 0),
(2, 'Knowledge', 'icon_character_2', 'skin_2', 0),
(3, 'Knowledge', 'icon_character_3', 'skin_3', 0),
(4, 'Guard', 'icon_character_4', 'skin_4', 0),
(5, 'Guard', 'icon_character_5', 'skin_5', 0),
(6, 'Knowledge', 'icon_character_6', 'skin_6', 0),
(101, 'Knowledge', 'icon_character_101', 'skin_101', 0),
(102, 'Knowledge', 'icon_character_102', 'skin_102', 0),
(201, 'Knowledge', 'icon_character_201', 'skin_201', 0),
(202, 'Knowledge', 'icon_character_202', 'skin_202', 0),
(203, 'Knowledge', 'icon_character_203', 'skin_203', 0),
(301, 'WheelChairNpc', 'icon_character_301', 'skin_301', 0),
(401, 'Thief', 'icon_character_401', 'skin_401', 0),
(501, 'Guard', 'icon_character_501', 'skin_501', 0);
CREATE TABLE "caretaker" ("caretaker_id" INTEGER PRIMARY KEY, "rarity" INTEGER, "type1" TEXT, "type2" TEXT, "character_id" INTEGER, "abiltiy_stat" INTEGER, "present_type" TEXT, "event_id" INTEGER, "favorite_present_icon" TEXT, "can_gacha" INTEGER);
INSERT INTO "caretaker" ("caretaker_id", "rarity", "type1", "type2", "character_id", "abiltiy_stat", "present_type", "event_id", "favorite_present_icon", "can_gacha") VALUES
(1, 1, 'Buyer', NULL, 1, 10, 'Book', 0, 'icon_present_1', 1),
(2, 2, 'Seller', NULL, 2, 20, 'Book', 0, 'icon_present_1', 1),
(3, 3, 'Seeker', NULL, 3, 30, 'Book', 0, 'icon_present_1', 1),
(4, 1, 'Guard', NULL, 4, 10, 'Book', 0, 'icon_present_1', 1),
(5, 3, 'Guard', NULL, 5, 30, 'Book', 0, 'icon_present_1', 0),
(6, 2, 'Seller', NULL, 6, 20, 'Book', 0, 'icon_present_1', 0);
CREATE TABLE "caretaker_skill" ("TotalLevels" INTEGER, "caretaker_skill_id" INTEGER PRIMARY KEY, "caretaker_id" INTEGER, "caretaker_skill_type" INTEGER, "icon" TEXT, "initial_level" INTEGER, "target_id" INTEGER);
INSERT INTO "caretaker_skill" ("TotalLevels", "caretaker_skill_id", "caretaker_id", "caretaker_skill_type", "icon", "initial_level", "target_id") VALUES
(3, 1, 1, 1, 'icon_skill_1', 1, 0),
(3, 2, 2, 2, 'icon_skill_2', 1, 0),
(3, 3, 3, 6, 'icon_skill_6', 1, 2),
(3, 4, 4, 4, 'icon_skill_4', 1, 0),
(3, 5, 5, 5, 'icon_skill_5', 1, 0),
(3, 6, 6, 7, 'icon_skill_7', 1, 0),
(3, 7, 6, 3, 'icon_skill_3', 1, 0);
CREATE TABLE "caretaker_skill_level" ("caretaker_skill_level_id" INTEGER PRIMARY KEY, "caretaker_skill_id" INTEGER, "level" INTEGER, "skill_value" REAL);
INSERT INTO "caretaker_skill_level" ("caretaker_skill_level_id", "caretaker_skill_id", "level", "skill_value") VALUES
(11, 1, 1, 0.1),
(12, 1, 2, 0.2),
(13, 1, 3, 0.3),
(21, 2, 1, 0.1),
(22, 2, 2, 0.2),
(23, 2, 3, 0.3),
(31, 3, 1, 1.0),
(32, 3, 2, 1.0),
(33, 3, 3, 1.0),
(41, 4, 1, 0.3),
(42, 4, 2, 0.5),
(43, 4, 3, 0.7),
(51, 5, 1, 0.1),
(52, 5, 2, 0.2),
(53, 5, 3, 0.3),
(61, 6, 1, 0.1),
(62, 6, 2, 0.2),
(63, 6, 3, 0.3),
(71, 7, 1, 0.1),
(72, 7, 2, 0.2),
(73, 7, 3, 0.3);
CREATE TABLE "caretaker_slot" ("caretaker_slot_id" INTEGER PRIMARY KEY, "sequence" INTEGER, "type" TEXT, "unlock_cost" INTEGER, "UnlockMuseumLevel" INTEGER);
INSERT INTO "caretaker_slot" ("caretaker_slot_id", "sequence", "type", "unlock_cost", "UnlockMuseumLevel") VALUES
(1, 1, 'Buyer', 0, 1),
(2, 2, 'Seller', 0, 1),
(3, 3, 'Seeker', 0, 1),
(4, 4, 'Guard', 0, 1),
(5, 5, 'Guard', 1000, 1);
CREATE TABLE "present" ("present_id" INTEGER PRIMARY KEY, "rarity" INTEGER, "type" TEXT, "icon" TEXT);
INSERT INTO "present" ("present_id", "rarity", "type", "icon") VALUES
(1, 1, 'Book', 'icon_present_1'),
(2, 2, 'Book', 'icon_present_2');
CREATE TABLE "present_config" ("present_config_id" INTEGER PRIMARY KEY, "rarity" INTEGER, "ability_gain_min" INTEGER, "abinity_gain_max" INTEGER);
INSERT INTO "present_config" ("present_config_id", "rarity", "ability_gain_min", "abinity_gain_max") VALUES
(1, 1, 1, 3),
(2, 2, 3, 5);

-- Gacha
CREATE TABLE "gacha" ("gacha_id" INTEGER PRIMARY KEY, "currency_type" TEXT, "weight_rarity_1" REAL, "weight_rarity_2" REAL, "weight_rarity_3" REAL, "weight_rarity_4" REAL, "weight_rarity_5" REAL, "weight_rarity_6" REAL, "event_id" INTEGER, "gacha_type" TEXT, "free_gacha_cooldown_time" REAL);
INSERT INTO "gacha" ("gacha_id", "currency_type", "weight_rarity_1", "weight_rarity_2", "weight_rarity_3", "weight_rarity_4", "weight_rarity_5", "weight_rarity_6", "event_id", "gacha_type", "free_gacha_cooldown_time") VALUES
(1, 'Coin', 0.7, 0.25, 0.05, 0.0, 0.0, 0.0, 0, 'Free', 3600.0),
(2, 'Gem', 0.5, 0.35, 0.15, 0.0, 0.0, 0.0, 0, 'Currency', 0.0);
CREATE TABLE "gacha_cost" ("gacha_cost_id" INTEGER PRIMARY KEY, "gacha_id" INTEGER, "gacha_count" INTEGER, "base_price" INTEGER);
INSERT INTO "gacha_cost" ("gacha_cost_id", "gacha_id", "gacha_count", "base_price") VALUES
(1, 1, 0, 0),
(2, 2, 0, 30),
(3, 2, 1, 50);
CREATE TABLE "gacha_duplicate" ("gacha_duplicate_id" INTEGER PRIMARY KEY, "rarity" INTEGER, "cash_amount" INTEGER);
INSERT INTO "gacha_duplicate" ("gacha_duplicate_id", "rarity", "cash_amount") VALUES
(1, 1, 10),
(2, 2, 20),
(3, 3, 50);

-- Requests and NPCs
CREATE TABLE "npc" ("npc_id" INTEGER PRIMARY KEY, "character_id" INTEGER, "unlock_museum_id" INTEGER, "unlock_request_id" INTEGER);
INSERT INTO "npc" ("npc_id", "character_id", "unlock_museum_id", "unlock_request_id") VALUES
(201, 201, 0, 0),
(202, 202, 0, 0),
(203, 203, 0, 0);
CREATE TABLE "explore_location" ("explore_location_id" INTEGER PRIMARY KEY, "icon" TEXT, "flag_icon" TEXT, "is_skill_only" INTEGER);
INSERT INTO "explore_location" ("explore_location_id", "icon", "flag_icon", "is_skill_only") VALUES
(1, 'icon_location_1', 'icon_location_flag_1', 0),
(2, 'icon_location_2', 'icon_location_flag_2', 1);
CREATE TABLE "request" ("request_id" INTEGER PRIMARY KEY, "request_type" TEXT, "is_repeating" INTEGER, "prev_quest_id" INTEGER, "min_museum_level" INTEGER, "max_museum_level" INTEGER, "request_character_type" TEXT, "request_character_id" INTEGER, "target_pool_id" INTEGER, "reward_pool_id" INTEGER, "request_time" INTEGER, "request_order" INTEGER, "quest_line_id" INTEGER, "has_custom_dialogue" INTEGER, "cost_modifier" REAL);
INSERT INTO "request" ("request_id", "request_type", "is_repeating", "prev_quest_id", "min_museum_level", "max_museum_level", "request_character_type", "request_character_id", "target_pool_id", "reward_pool_id", "request_time", "request_order", "quest_line_id", "has_custom_dialogue", "cost_modifier") VALUES
(1, 'PlaceArtifact', 0, 0, 0, 99, 'Npc', 201, 1, 1, 0, 1, 1, 0, 1.0),
(2, 'EnterAuction', 0, 1, 0, 99, 'Npc', 201, 2, 2, 0, 2, 1, 0, 1.0),
(3, 'UpgradeMuseum', 0, 2, 0, 99, 'Npc', 201, 3, 3, 0, 3, 1, 0, 1.0),
(4, 'TotalArtifact', 0, 3, 0, 99, 'Npc', 201, 4, 4, 0, 4, 1, 0, 1.0),
(5, 'PayLoan', 0, 4, 0, 99, 'Npc', 201, 5, 5, 0, 5, 1, 0, 1.0),
(6, 'BuyArtifact', 1, 0, 0, 99, 'Npc', 0, 6, 6, 60, 6, 0, 0, 1.0),
(7, 'SellArtifact', 1, 0, 0, 99, 'Npc', 0, 7, 7, 60, 7, 0, 0, 1.0),
(8, 'Explore', 1, 0, 0, 99, 'Caretaker', 0, 8, 8, 120, 8, 0, 0, 1.0),
(9, 'TapVisitor', 1, 0, 0, 99, 'Npc', 0, 9, 9, 0, 9, 0, 0, 1.0),
(10, 'RetrieveArtifact', 1, 0, 0, 99, 'Npc', 0, 0, 0, 0, 10, 0, 0, 1.0),
(11, 'DeliverArtifact', 1, 0, 0, 0, 'Npc', 0, 0, 0, 0, 11, 0, 0, 1.0);
CREATE TABLE "request_requirement" ("request_requirement_id" INTEGER PRIMARY KEY, "request_id" INTEGER, "prev_request_id" INTEGER, "unlock_museum_level" INTEGER);
CREATE TABLE "request_target_pool" ("request_target_pool_id" INTEGER PRIMARY KEY, "pool_id" INTEGER, "target_type" TEXT, "target_value" INTEGER, "weight" REAL);
INSERT INTO "request_target_pool" ("request_target_pool_id", "pool_id", "target_type", "target_value", "weight") VALUES
(1, 1, 'Artifact', 1, 1.0),
(2, 2, 'Auction', 1, 1.0),
(3, 3, 'Upgrade', 1, 1.0),
(4, 3, 'UpgradeLevel', 2, 1.0),
(5, 4, 'TotalArtifact', 3, 1.0),
(6, 5, 'Coin', 500, 1.0),
(7, 6, 'Artifact', 6, 1.0),
(8, 7, 'Artifact', 2, 1.0),
(9, 8, 'ExploreLocation', 1, 1.0),
(10, 9, 'Tap', 5, 1.0);
CREATE TABLE "request_reward_pool" ("request_reward_pool_id" INTEGER PRIMARY KEY, "pool_id" INTEGER, "reward_type" TEXT, "reward_value" INTEGER, "weight" REAL);
INSERT INTO "request_reward_pool" ("request_reward_pool_id", "pool_id", "reward_type", "reward_value", "weight") VALUES
(1, 1, 'Coin', 200, 1.0),
(2, 2, 'Coin', 300, 1.0),
(3, 3, 'Gem', 5, 1.0),
(4, 4, 'Coin', 500, 1.0),
(5, 5, 'Gem', 10, 1.0),
(6, 6, 'Artifact', 6, 1.0),
(7, 7, 'Coin', 1000, 1.0),
(8, 8, 'Artifact', 7, 1.0),
(9, 9, 'Gem', 5, 1.0);
CREATE TABLE "request_reward_caretaker" ("request_reward_caretaker_id" INTEGER PRIMARY KEY, "pool_id" INTEGER, "dialogue_id" INTEGER, "reward_caretaker_id" INTEGER);
INSERT INTO "request_reward_caretaker" ("request_reward_caretaker_id", "pool_id", "dialogue_id", "reward_caretaker_id") VALUES
(1, 4, 30, 6);

-- Thief, visitors and tap rewards
CREATE TABLE "thief" ("character_id" INTEGER PRIMARY KEY, "success_chance" REAL, "break_in_animation" INTEGER, "attack_type" INTEGER, "steal_type" INTEGER, "weight" REAL, "unlock_artifact_count" INTEGER);
INSERT INTO "thief" ("character_id", "success_chance", "break_in_animation", "attack_type", "steal_type", "weight", "unlock_artifact_count") VALUES
(401, 0.5, 1, 1, 1, 1.0, 0);
CREATE TABLE "visitor" ("visitor_id" INTEGER PRIMARY KEY, "name" TEXT, "level" INTEGER, "entrance_chance" REAL, "visitor_action_chance_set_id" INTEGER, "skin_name" TEXT, "walk_speed" REAL);
INSERT INTO "visitor" ("visitor_id", "name", "level", "entrance_chance", "visitor_action_chance_set_id", "skin_name", "walk_speed") VALUES
(1, 'visitor_1', 1, 1.0, 1, 'visitor_1', 100.0);
CREATE TABLE "visitor_animation" ("visitor_animation" INTEGER PRIMARY KEY, "set_id" INTEGER, "type" TEXT, "count" INTEGER, "chance" REAL, "duration" REAL);
INSERT INTO "visitor_animation" ("visitor_animation", "set_id", "type", "count", "chance", "duration") VALUES
(1, 1, 'GuestAmazeBack', 1, 0.5, 2.0),
(2, 1, 'GuestTakePhotoBack', 1, 0.5, 2.0);
CREATE TABLE "tap_visitor_reward" ("tap_visitor_reward_id" INTEGER PRIMARY KEY, "reward_type" TEXT, "reward_value" INTEGER, "weight" REAL, "rarity" INTEGER);
INSERT INTO "tap_visitor_reward" ("tap_visitor_reward_id", "reward_type", "reward_value", "weight", "rarity") VALUES
(1, 'Coin', 0, 70.0, 1),
(2, 'Gem', 1, 10.0, 1),
(3, 'Cash', 1, 10.0, 1),
(4, 'Present', 1, 10.0, 1);

-- Challenges
CREATE TABLE "challenge" ("challenge_id" INTEGER PRIMARY KEY, "final_reward_type" TEXT, "final_reward_value" INTEGER);
INSERT INTO "challenge" ("challenge_id", "final_reward_type", "final_reward_value") VALUES
(1, 'Caretaker', 5);
CREATE TABLE "challenge_page" ("challenge_page_id" INTEGER PRIMARY KEY, "challenge_id" INTEGER, "page" INTEGER, "reward_type" TEXT, "reward_value" INTEGER, "unlock_artifact_count" INTEGER);
INSERT INTO "challenge_page" ("challenge_page_id", "challenge_id", "page", "reward_type", "reward_value", "unlock_artifact_count") VALUES
(1, 1, 1, 'Coin', 500, 0),
(2, 1, 2, 'Gem', 10, 3);
CREATE TABLE "challenge_page_target" ("challenge_page_target_id" INTEGER PRIMARY KEY, "challenge_page_id" INTEGER, "sequence" INTEGER, "target_type" TEXT, "target_value" INTEGER);
INSERT INTO "challenge_page_target" ("challenge_page_target_id", "challenge_page_id", "sequence", "target_type", "target_value") VALUES
(1, 1, 1, 'Artifact', 1),
(2, 1, 2, 'Artifact', 2),
(3, 2, 1, 'Artifact', 3),
(4, 2, 2, 'Artifact', 4);

-- Shop and gem conversion
CREATE TABLE "iap_coin_base" ("iap_coin_base_id" INTEGER PRIMARY KEY, "income_per_second" INTEGER, "base_iap_coin" INTEGER);
INSERT INTO "iap_coin_base" ("iap_coin_base_id", "income_per_second", "base_iap_coin") VALUES
(1, 0, 1000);
CREATE TABLE "shop_coin_base" ("shop_coin_base_id" INTEGER PRIMARY KEY, "unlock_artifact_count" INTEGER, "amount" INTEGER);
INSERT INTO "shop_coin_base" ("shop_coin_base_id", "unlock_artifact_count", "amount") VALUES
(1, 0, 1000);
CREATE TABLE "iap_store" ("iap_store_id" INTEGER PRIMARY KEY, "sequence" INTEGER, "is_store_display" INTEGER, "icon" TEXT, "product_type" TEXT, "amount" INTEGER, "scale_factor" INTEGER, "sku" TEXT, "purchase_type" TEXT, "purchase_cost" REAL, "is_enable" INTEGER, "bundle_duration" REAL, "bundle_value" REAL, "flag_type" TEXT, "frame_style" TEXT, "is_non_consumable" INTEGER, "original_cost" REAL, "starter_pack_order" INTEGER, "discount_reference_product_sku" TEXT);
INSERT INTO "iap_store" ("iap_store_id", "sequence", "is_store_display", "icon", "product_type", "amount", "scale_factor", "sku", "purchase_type", "purchase_cost", "is_enable", "bundle_duration", "bundle_value", "flag_type", "frame_style", "is_non_consumable", "original_cost", "starter_pack_order", "discount_reference_product_sku") VALUES
(1, 1, 1, 'icon_shop_1', 'Coin', 0, 10, 'lorvafen.coin.1', 'IAP', 0.99, 1, 0.0, 0.0, 'None', 'Normal', 0, 0.99, 0, NULL),
(2, 2, 1, 'icon_shop_2', 'Gem', 100, 1, 'lorvafen.gem.1', 'IAP', 0.99, 1, 0.0, 0.0, 'None', 'Normal', 0, 0.99, 0, NULL),
(3, 3, 1, 'icon_shop_3', 'Bundle', 0, 1, 'lorvafen.bundle.1', 'IAP', 4.99, 1, 0.0, 10.0, 'BestValue', 'Normal', 0, 4.99, 0, NULL),
(4, 4, 0, 'icon_shop_4', 'Bundle', 0, 1, 'lorvafen.starter.1', 'IAP', 1.99, 1, 86400.0, 10.0, 'None', 'Normal', 1, 9.99, 1, 'lorvafen.bundle.1'),
(5, 5, 1, 'icon_shop_5', 'Coin', 0, 50, 'lorvafen.coin.2', 'IAP', 4.99, 1, 0.0, 0.0, 'None', 'Normal', 0, 4.99, 0, NULL),
(6, 6, 1, 'icon_shop_6', 'Gem', 600, 1, 'lorvafen.gem.2', 'IAP', 4.99, 1, 0.0, 0.0, 'None', 'Normal', 0, 4.99, 0, NULL);
CREATE TABLE "iap_store_bundle" ("iap_store_bundle_id" INTEGER PRIMARY KEY, "iap_store_id" INTEGER, "product_type" TEXT, "amount" INTEGER, "scale_factor" INTEGER, "frame_style" TEXT, "icon" TEXT);
INSERT INTO "iap_store_bundle" ("iap_store_bundle_id", "iap_store_id", "product_type", "amount", "scale_factor", "frame_style", "icon") VALUES
(1, 3, 'Coin', 0, 20, 'Normal', 'icon_shop_coin'),
(2, 3, 'Gem', 50, 1, 'Normal', 'icon_shop_gem'),
(3, 4, 'Coin', 0, 10, 'Normal', 'icon_shop_coin'),
(4, 4, 'Gem', 100, 1, 'Normal', 'icon_shop_gem'),
(5, 4, 'Caretaker', 6, 1, 'Normal', 'icon_character_6');
CREATE TABLE "gem_to_time" ("gem_to_time_id" INTEGER PRIMARY KEY, "seconds" INTEGER, "gems" INTEGER);
INSERT INTO "gem_to_time" ("gem_to_time_id", "seconds", "gems") VALUES
(1, 60, 1),
(2, 86400, 20);
CREATE TABLE "gem_to_coin" ("artifact_count" INTEGER PRIMARY KEY, "coin_unit" INTEGER, "gems_per_coin_unit" INTEGER);
INSERT INTO "gem_to_coin" ("artifact_count", "coin_unit", "gems_per_coin_unit") VALUES
(0, 1000, 1);

-- Facebook invite rewards and achievements
CREATE TABLE "facebook_invite_reward" ("facebook_invite_reward_id" INTEGER PRIMARY KEY, "invite_amount" INTEGER, "reward_type" TEXT, "reward_value" INTEGER);
INSERT INTO "facebook_invite_reward" ("facebook_invite_reward_id", "invite_amount", "reward_type", "reward_value") VALUES
(1, 1, 'Gem', 10),
(2, 3, 'Coin', 1000);
CREATE TABLE "achievement_type" ("achievement_type_id" INTEGER PRIMARY KEY, "type" TEXT, "is_accumulative" INTEGER);
INSERT INTO "achievement_type" ("achievement_type_id", "type", "is_accumulative") VALUES
(1, 'OwnCaretaker', 0),
(2, 'OwnArtifact', 0),
(3, 'EnterAuction', 1),
(4, 'UpgradeMuseum', 1),
(5, 'UpgradeCaretaker', 1);
CREATE TABLE "achievement" ("achievement_id" INTEGER PRIMARY KEY, "achievement_type_id" INTEGER, "apple_achievement_id" TEXT, "google_achievement_id" TEXT, "needed_amount" INTEGER, "sequence" INTEGER);
INSERT INTO "achievement" ("achievement_id", "achievement_type_id", "apple_achievement_id", "google_achievement_id", "needed_amount", "sequence") VALUES
(1, 1, 'lorvafen.achievement.1', 'lorvafen_achievement_1', 3, 1),
(2, 2, 'lorvafen.achievement.2', 'lorvafen_achievement_2', 5, 1),
(3, 3, 'lorvafen.achievement.3', 'lorvafen_achievement_3', 1, 1),
(4, 4, 'lorvafen.achievement.4', 'lorvafen_achievement_4', 1, 1),
(5, 5, 'lorvafen.achievement.5', 'lorvafen_achievement_5', 1, 1);

-- Tutorial steps, dialogue sets and cutscene scripts
CREATE TABLE "tutorial" ("tutorial_id" INTEGER PRIMARY KEY, "tutorial_flag" TEXT, "dialogue_set_id" INTEGER, "tooltip_count" INTEGER);
INSERT INTO "tutorial" ("tutorial_id", "tutorial_flag", "dialogue_set_id", "tooltip_count") VALUES
(1, 'IntroDialogue', 10, 0),
(2, 'SelectCharacter', 0, 0),
(3, 'PanMuseum', 12, 0),
(4, 'GoToAuction', 11, 1),
(5, 'Auction', 28, 2),
(6, 'GoToPlaceArtifact', 0, 2),
(7, 'ScrollToArtifact', 0, 0),
(8, 'StolenMonaLisaDialogue', 13, 0),
(9, 'StolenMonaLisa', 0, 0),
(10, 'MuseumOnFire', 14, 0),
(11, 'NewMuseumDialogue', 15, 0),
(12, 'PanToArtifact', 0, 0),
(13, 'NewMuseumDialogue2', 19, 0),
(14, 'LoanDialogue', 16, 0),
(15, 'LoanCoin', 0, 0),
(16, 'ThiefCardDialogue', 17, 0),
(17, 'ThiefCardCutscene', 0, 0),
(18, 'ChallengeDialogue1', 20, 0),
(19, 'ChallengeInvite', 0, 0),
(20, 'Challenge', 21, 2),
(21, 'HireCaretaker', 22, 1),
(22, 'AppointCaretaker', 0, 2),
(23, 'FirstRequest', 0, 1),
(24, 'EndTutorial', 0, 0);
CREATE TABLE "tutorial_tooltip_dialogue" ("tutorial_tooltip_dialogue_id" INTEGER PRIMARY KEY, "tutorial_flag" TEXT, "dialogue_set_id" INTEGER, "tooltip_index" INTEGER);
INSERT INTO "tutorial_tooltip_dialogue" ("tutorial_tooltip_dialogue_id", "tutorial_flag", "dialogue_set_id", "tooltip_index") VALUES
(1, 'Challenge', 27, 1),
(2, 'AppointCaretaker', 29, 0);
CREATE TABLE "dialogue" ("dialogue_id" INTEGER PRIMARY KEY, "script_id" INTEGER, "sequence" INTEGER, "type" TEXT, "cutscene" TEXT, "animation" TEXT, "translation_key" TEXT, "character_id" INTEGER, "speaker" TEXT, "branch" INTEGER, "action" TEXT, "skip_target" INTEGER, "can_skip" INTEGER, "dialogue_set_id" INTEGER, "text_key" TEXT, "is_left_side" INTEGER);
INSERT INTO "dialogue" ("dialogue_id", "script_id", "sequence", "type", "cutscene", "animation", "translation_key", "character_id", "speaker", "branch", "action", "skip_target", "can_skip", "dialogue_set_id", "text_key", "is_left_side") VALUES
(1, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 10, 'Dialogue_10_1', 0),
(2, 0, 2, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 10, 'Dialogue_10_2', 0),
(3, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 11, 'Dialogue_11_1', 0),
(4, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 12, 'Dialogue_12_1', 0),
(5, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 13, 'Dialogue_13_1', 0),
(6, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 14, 'Dialogue_14_1', 0),
(7, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 15, 'Dialogue_15_1', 0),
(8, 0, 1, NULL, NULL, 'StandIdleFront', NULL, 201, NULL, 0, NULL, 0, 0, 16, 'Dialogue_16_1', 1),
(9, 0, 2, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 16, 'Dialogue_16_2', 0),
(10, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 17, 'Dialogue_17_1', 0),
(11, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 19, 'Dialogue_19_1', 0),
(12, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 20, 'Dialogue_20_1', 0),
(13, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 21, 'Dialogue_21_1', 0),
(14, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 22, 'Dialogue_22_1', 0),
(15, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 23, 'Dialogue_23_1', 0),
(16, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 24, 'Dialogue_24_1', 0),
(17, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 25, 'Dialogue_25_1', 0),
(18, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 26, 'Dialogue_26_1', 0),
(19, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 27, 'Dialogue_27_1', 0),
(20, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 28, 'Dialogue_28_1', 0),
(21, 0, 1, NULL, NULL, 'WheelChairNPCIdleFront', NULL, 301, NULL, 0, NULL, 0, 0, 29, 'Dialogue_29_1', 0),
(22, 0, 1, NULL, NULL, 'StandIdleFront', NULL, 6, NULL, 0, NULL, 0, 0, 30, 'Dialogue_30_1', 0),
(23, 1, 1, 'Cutscene', 'ThiefEnter', NULL, NULL, 0, NULL, 0, NULL, 0, 1, 0, NULL, 0),
(24, 1, 2, 'Dialogue', NULL, 'ThiefHappyFront', 'ThiefDialogue_{0}', 0, '[Thief]', 0, NULL, 0, 1, 0, NULL, 0),
(25, 1, 3, 'Action', NULL, NULL, NULL, 0, NULL, 0, 'LoadArtifact', 0, 1, 0, NULL, 0),
(26, 1, 4, 'Cutscene', 'ThiefProceed', NULL, NULL, 0, NULL, 0, NULL, 0, 1, 0, NULL, 0),
(27, 1, 5, 'Action', NULL, NULL, NULL, 0, NULL, 0, 'LoadGuards', 0, 1, 0, NULL, 0),
(28, 1, 6, 'Cutscene', 'ThiefEncounterGuard', NULL, NULL, 0, NULL, 0, NULL, 0, 1, 0, NULL, 0),
(29, 1, 7, 'Dialogue', NULL, 'GuardThreatFront', 'GuardDialogue_{0}', 0, '[Guard1]', 0, NULL, 0, 1, 0, NULL, 0),
(30, 1, 8, 'Cutscene', 'ThiefGuardBattle', NULL, NULL, 0, NULL, 0, NULL, 0, 1, 0, NULL, 0),
(31, 1, 9, 'Action', NULL, NULL, NULL, 0, NULL, 0, 'CheckGuards', 0, 1, 0, NULL, 0),
(32, 1, 10, 'Cutscene', 'ThiefTakeArtifact', NULL, NULL, 0, NULL, 1, NULL, 1, 0, 0, NULL, 0),
(33, 1, 11, 'InfoText', NULL, NULL, 'ThiefWinMessage', 0, NULL, 1, NULL, 0, 0, 0, NULL, 0),
(34, 1, 10, 'Cutscene', 'ThiefArrested', NULL, NULL, 0, NULL, 2, NULL, 2, 0, 0, NULL, 0),
(35, 1, 11, 'InfoText', NULL, NULL, 'ThiefLoseMessage', 0, NULL, 2, NULL, 0, 0, 0, NULL, 0),
(36, 2, 1, 'Cutscene', 'ThiefEnter', NULL, NULL, 0, NULL, 0, NULL, 0, 0, 0, NULL, 0),
(37, 2, 2, 'Dialogue', NULL, 'ThiefHappyFront', 'ThiefDialogue_{0}', 0, '[Thief]', 0, NULL, 0, 0, 0, NULL, 0),
(38, 2, 3, 'Action', NULL, NULL, NULL, 0, NULL, 0, 'LoadArtifact', 0, 0, 0, NULL, 0),
(39, 2, 4, 'Cutscene', 'ThiefTakeArtifact', NULL, NULL, 0, NULL, 0, NULL, 1, 0, 0, NULL, 0),
(40, 2, 5, 'InfoText', NULL, NULL, 'ThiefWinMessage', 0, NULL, 0, NULL, 0, 0, 0, NULL, 0),
(41, 3, 1, 'Cutscene', 'ThiefCard', NULL, NULL, 0, NULL, 0, NULL, 0, 0, 0, NULL, 0),
(42, 3, 2, 'Dialogue', NULL, 'ThiefHappyFront', 'ThiefDialogue_{0}', 0, '[Thief]', 0, NULL, 0, 0, 0, NULL, 0),
(43, 3, 3, 'InfoText', NULL, NULL, 'ThiefCardMessage', 0, NULL, 0, NULL, 0, 0, 0, NULL, 0);

-- English texts
CREATE TABLE "translation_text" ("translation_text_id" INTEGER PRIMARY KEY, "key" TEXT, "eng" TEXT, "s_chi" TEXT, "t_chi" TEXT, "ko" TEXT, "jp" TEXT, "fr" TEXT, "de" TEXT);
INSERT INTO "translation_text" ("translation_text_id", "key", "eng", "s_chi", "t_chi", "ko", "jp", "fr", "de") VALUES
(1, 'AuctionBeginShipmentMessage', 'Your items are being shipped.', 'Your items are being shipped.', 'Your items are being shipped.', 'Your items are being shipped.', 'Your items are being shipped.', 'Your items are being shipped.', 'Your items are being shipped.'),
(2, 'AuctionBid1Message', 'Going once!', 'Going once!', 'Going once!', 'Going once!', 'Going once!', 'Going once!', 'Going once!'),
(3, 'AuctionBid2Message', 'Going twice!', 'Going twice!', 'Going twice!', 'Going twice!', 'Going twice!', 'Going twice!', 'Going twice!'),
(4, 'AuctionBid3Message', 'Last call!', 'Last call!', 'Last call!', 'Last call!', 'Last call!', 'Last call!', 'Last call!'),
(5, 'AuctionFindFakeMessage', 'Find the real piece before you bid.', 'Find the real piece before you bid.', 'Find the real piece before you bid.', 'Find the real piece before you bid.', 'Find the real piece before you bid.', 'Find the real piece before you bid.', 'Find the real piece before you bid.'),
(6, 'AuctionMarketPriceMessage', 'Market price: [Amount]', 'Market price: [Amount]', 'Market price: [Amount]', 'Market price: [Amount]', 'Market price: [Amount]', 'Market price: [Amount]', 'Market price: [Amount]'),
(7, 'AuctionNoBid1Message', 'No bids yet.', 'No bids yet.', 'No bids yet.', 'No bids yet.', 'No bids yet.', 'No bids yet.', 'No bids yet.'),
(8, 'AuctionNoBid2Message', 'Anyone?', 'Anyone?', 'Anyone?', 'Anyone?', 'Anyone?', 'Anyone?', 'Anyone?'),
(9, 'AuctionNoBid3Message', 'Last chance to bid.', 'Last chance to bid.', 'Last chance to bid.', 'Last chance to bid.', 'Last chance to bid.', 'Last chance to bid.', 'Last chance to bid.'),
(10, 'AuctionNotSoldMessage', 'Not sold.', 'Not sold.', 'Not sold.', 'Not sold.', 'Not sold.', 'Not sold.', 'Not sold.'),
(11, 'AuctionResultCheckMessage', 'Checking your items.', 'Checking your items.', 'Checking your items.', 'Checking your items.', 'Checking your items.', 'Checking your items.', 'Checking your items.'),
(12, 'AuctionResultFakeMessage', 'This one is a fake.', 'This one is a fake.', 'This one is a fake.', 'This one is a fake.', 'This one is a fake.', 'This one is a fake.', 'This one is a fake.'),
(13, 'AuctionResultGotNothing_Desc', 'You did not win anything.', 'You did not win anything.', 'You did not win anything.', 'You did not win anything.', 'You did not win anything.', 'You did not win anything.', 'You did not win anything.'),
(14, 'AuctionResultGotNothing_Title', 'No items', 'No items', 'No items', 'No items', 'No items', 'No items', 'No items'),
(15, 'AuctionResultMessage', 'The auction is over.', 'The auction is over.', 'The auction is over.', 'The auction is over.', 'The auction is over.', 'The auction is over.', 'The auction is over.'),
(16, 'AuctionResultNoneMessage', 'You won nothing.', 'You won nothing.', 'You won nothing.', 'You won nothing.', 'You won nothing.', 'You won nothing.', 'You won nothing.'),
(17, 'AuctionResultRealMessage', 'This one is real.', 'This one is real.', 'This one is real.', 'This one is real.', 'This one is real.', 'This one is real.', 'This one is real.'),
(18, 'AuctionSkipMessage', 'Skipped.', 'Skipped.', 'Skipped.', 'Skipped.', 'Skipped.', 'Skipped.', 'Skipped.'),
(19, 'AuctionSoldMessage', 'Sold to [Name]!', 'Sold to [Name]!', 'Sold to [Name]!', 'Sold to [Name]!', 'Sold to [Name]!', 'Sold to [Name]!', 'Sold to [Name]!'),
(20, 'AuctioneerQuipBeginMessage', 'Welcome to the auction!', 'Welcome to the auction!', 'Welcome to the auction!', 'Welcome to the auction!', 'Welcome to the auction!', 'Welcome to the auction!', 'Welcome to the auction!'),
(21, 'AuctioneerQuipEndMessage', 'Let the bidding begin!', 'Let the bidding begin!', 'Let the bidding begin!', 'Let the bidding begin!', 'Let the bidding begin!', 'Let the bidding begin!', 'Let the bidding begin!'),
(22, 'UI_ArtifactCountLockMessage', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.'),
(23, 'UI_ArtifactInfo_Title', 'Artifact', 'Artifact', 'Artifact', 'Artifact', 'Artifact', 'Artifact', 'Artifact'),
(24, 'UI_ArtifactLevel', 'Level [Amount]', 'Level [Amount]', 'Level [Amount]', 'Level [Amount]', 'Level [Amount]', 'Level [Amount]', 'Level [Amount]'),
(25, 'UI_ArtifactLevelMax', 'Max level', 'Max level', 'Max level', 'Max level', 'Max level', 'Max level', 'Max level'),
(26, 'UI_ArtifactSwap_Title', 'Choose an artifact', 'Choose an artifact', 'Choose an artifact', 'Choose an artifact', 'Choose an artifact', 'Choose an artifact', 'Choose an artifact'),
(27, 'UI_Artifact_SpotAvailable', 'Empty spot', 'Empty spot', 'Empty spot', 'Empty spot', 'Empty spot', 'Empty spot', 'Empty spot'),
(28, 'UI_Artifact_SpotLocked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked'),
(29, 'UI_Artifact_SpotLocked_Desc', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.', 'Upgrade the museum to unlock.'),
(30, 'UI_AuctionEntry_Title', 'Auction House', 'Auction House', 'Auction House', 'Auction House', 'Auction House', 'Auction House', 'Auction House'),
(31, 'UI_AuctionResultLeave_Dialogue', 'Leave the auction?', 'Leave the auction?', 'Leave the auction?', 'Leave the auction?', 'Leave the auction?', 'Leave the auction?', 'Leave the auction?'),
(32, 'UI_AuctionResultLeave_Title', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave'),
(33, 'UI_AuctionSkipPopup_Dialogue', 'Skip this item?', 'Skip this item?', 'Skip this item?', 'Skip this item?', 'Skip this item?', 'Skip this item?', 'Skip this item?'),
(34, 'UI_AuctionSkipPopup_Title', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip'),
(35, 'UI_AuctionSkip_Desc', 'Skip this item.', 'Skip this item.', 'Skip this item.', 'Skip this item.', 'Skip this item.', 'Skip this item.', 'Skip this item.'),
(36, 'UI_AuctionSkip_Title', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip', 'Skip'),
(37, 'UI_Auction_PageNumber', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]', '[CurrentPage]/[TotalPage]'),
(38, 'UI_Busy', 'Busy', 'Busy', 'Busy', 'Busy', 'Busy', 'Busy', 'Busy'),
(39, 'UI_Button_Add', 'Add', 'Add', 'Add', 'Add', 'Add', 'Add', 'Add'),
(40, 'UI_Button_Display', 'Display', 'Display', 'Display', 'Display', 'Display', 'Display', 'Display'),
(41, 'UI_Button_Displayed', 'Displayed', 'Displayed', 'Displayed', 'Displayed', 'Displayed', 'Displayed', 'Displayed'),
(42, 'UI_Button_Enter', 'Enter', 'Enter', 'Enter', 'Enter', 'Enter', 'Enter', 'Enter'),
(43, 'UI_Button_Leave', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave', 'Leave'),
(44, 'UI_Button_No', 'No', 'No', 'No', 'No', 'No', 'No', 'No'),
(45, 'UI_Button_Okay', 'Okay', 'Okay', 'Okay', 'Okay', 'Okay', 'Okay', 'Okay'),
(46, 'UI_Button_Recover', 'Recover', 'Recover', 'Recover', 'Recover', 'Recover', 'Recover', 'Recover'),
(47, 'UI_Button_Refund', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund'),
(48, 'UI_Button_Swap', 'Swap', 'Swap', 'Swap', 'Swap', 'Swap', 'Swap', 'Swap'),
(49, 'UI_Button_TryAgain', 'Try again', 'Try again', 'Try again', 'Try again', 'Try again', 'Try again', 'Try again'),
(50, 'UI_Button_Next', 'Next', 'Next', 'Next', 'Next', 'Next', 'Next', 'Next'),
(51, 'UI_BuyArtifact_Status', 'Buying...', 'Buying...', 'Buying...', 'Buying...', 'Buying...', 'Buying...', 'Buying...'),
(52, 'UI_CaretakerInfo_Title', 'Caretaker', 'Caretaker', 'Caretaker', 'Caretaker', 'Caretaker', 'Caretaker', 'Caretaker'),
(53, 'UI_Caretaker_Collection', 'Caretakers', 'Caretakers', 'Caretakers', 'Caretakers', 'Caretakers', 'Caretakers', 'Caretakers'),
(54, 'UI_ChallengeFinalRewardDesc', 'Finish all pages for a reward.', 'Finish all pages for a reward.', 'Finish all pages for a reward.', 'Finish all pages for a reward.', 'Finish all pages for a reward.', 'Finish all pages for a reward.', 'Finish all pages for a reward.'),
(55, 'UI_ChallengeRequirementDesc', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.', 'Own [Amount] artifacts to unlock.'),
(56, 'UI_ChallengeReward', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward'),
(57, 'UI_Collection', 'Collection', 'Collection', 'Collection', 'Collection', 'Collection', 'Collection', 'Collection'),
(58, 'UI_Collection_UnlockInfo', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].', 'Unlocks at museum level [Amount].'),
(59, 'UI_Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect'),
(60, 'UI_ConnectFBReward', 'You got 20 gems.', 'You got 20 gems.', 'You got 20 gems.', 'You got 20 gems.', 'You got 20 gems.', 'You got 20 gems.', 'You got 20 gems.'),
(61, 'UI_ConnectToFB', 'Connect to Facebook', 'Connect to Facebook', 'Connect to Facebook', 'Connect to Facebook', 'Connect to Facebook', 'Connect to Facebook', 'Connect to Facebook'),
(62, 'UI_ConnectToFBWithReward', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.', 'Connect to Facebook and get 20 gems.'),
(63, 'UI_DaysLater', 'Days later...', 'Days later...', 'Days later...', 'Days later...', 'Days later...', 'Days later...', 'Days later...'),
(64, 'UI_DecorationSwap_Title', 'Choose a decoration', 'Choose a decoration', 'Choose a decoration', 'Choose a decoration', 'Choose a decoration', 'Choose a decoration', 'Choose a decoration'),
(65, 'UI_Decoration_Title', 'Decorations', 'Decorations', 'Decorations', 'Decorations', 'Decorations', 'Decorations', 'Decorations'),
(66, 'UI_DefaultName', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator'),
(67, 'UI_EnterAuction_Desc', 'Enter [Name].', 'Enter [Name].', 'Enter [Name].', 'Enter [Name].', 'Enter [Name].', 'Enter [Name].', 'Enter [Name].'),
(68, 'UI_Explore_Desc', 'Explore [Name].', 'Explore [Name].', 'Explore [Name].', 'Explore [Name].', 'Explore [Name].', 'Explore [Name].', 'Explore [Name].'),
(69, 'UI_Explore_Status', 'Exploring...', 'Exploring...', 'Exploring...', 'Exploring...', 'Exploring...', 'Exploring...', 'Exploring...'),
(70, 'UI_FacebookInvite_Title', 'Invite friends', 'Invite friends', 'Invite friends', 'Invite friends', 'Invite friends', 'Invite friends', 'Invite friends'),
(71, 'UI_Free', 'Free', 'Free', 'Free', 'Free', 'Free', 'Free', 'Free'),
(72, 'UI_Gacha_AllMax', 'All skills are at max level.', 'All skills are at max level.', 'All skills are at max level.', 'All skills are at max level.', 'All skills are at max level.', 'All skills are at max level.', 'All skills are at max level.'),
(73, 'UI_Gacha_FreeHire', 'Free hire', 'Free hire', 'Free hire', 'Free hire', 'Free hire', 'Free hire', 'Free hire'),
(74, 'UI_Gacha_Title', 'Hire', 'Hire', 'Hire', 'Hire', 'Hire', 'Hire', 'Hire'),
(75, 'UI_GainCurrency_Desc', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].'),
(76, 'UI_GainItemPopup_Title', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward', 'Reward'),
(77, 'UI_IapStore_Title', 'Shop', 'Shop', 'Shop', 'Shop', 'Shop', 'Shop', 'Shop'),
(78, 'UI_IncomeBonusVideo_LeftMessage', 'Time left: [Amount]', 'Time left: [Amount]', 'Time left: [Amount]', 'Time left: [Amount]', 'Time left: [Amount]', 'Time left: [Amount]', 'Time left: [Amount]'),
(79, 'UI_IncomeBonusVideo_Title', 'Income bonus', 'Income bonus', 'Income bonus', 'Income bonus', 'Income bonus', 'Income bonus', 'Income bonus'),
(80, 'UI_Locked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked', 'Locked'),
(81, 'UI_Logout', 'Log out', 'Log out', 'Log out', 'Log out', 'Log out', 'Log out', 'Log out'),
(82, 'UI_MailBox_Loading', 'Loading...', 'Loading...', 'Loading...', 'Loading...', 'Loading...', 'Loading...', 'Loading...'),
(83, 'UI_MailBox_ReceivedMail', 'Mail received', 'Mail received', 'Mail received', 'Mail received', 'Mail received', 'Mail received', 'Mail received'),
(84, 'UI_MailBox_Title', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box'),
(85, 'UI_New', 'New', 'New', 'New', 'New', 'New', 'New', 'New'),
(86, 'UI_NewSkill', 'New skill', 'New skill', 'New skill', 'New skill', 'New skill', 'New skill', 'New skill'),
(87, 'UI_NotEnoughCurrency', 'Not enough [Name]', 'Not enough [Name]', 'Not enough [Name]', 'Not enough [Name]', 'Not enough [Name]', 'Not enough [Name]', 'Not enough [Name]'),
(88, 'UI_PatchNotes_Detail', 'Bug fixes.', 'Bug fixes.', 'Bug fixes.', 'Bug fixes.', 'Bug fixes.', 'Bug fixes.', 'Bug fixes.'),
(89, 'UI_PatchNotes_Version', 'Version [Amount]', 'Version [Amount]', 'Version [Amount]', 'Version [Amount]', 'Version [Amount]', 'Version [Amount]', 'Version [Amount]'),
(90, 'UI_PlaceArtifact_Desc', 'Display [Name].', 'Display [Name].', 'Display [Name].', 'Display [Name].', 'Display [Name].', 'Display [Name].', 'Display [Name].'),
(91, 'UI_PlaceArtifacts_Desc', 'Display these artifacts.', 'Display these artifacts.', 'Display these artifacts.', 'Display these artifacts.', 'Display these artifacts.', 'Display these artifacts.', 'Display these artifacts.'),
(92, 'UI_PurchaseFail', 'Purchase failed.', 'Purchase failed.', 'Purchase failed.', 'Purchase failed.', 'Purchase failed.', 'Purchase failed.', 'Purchase failed.'),
(93, 'UI_PurchaseSuccessful', 'Purchase successful', 'Purchase successful', 'Purchase successful', 'Purchase successful', 'Purchase successful', 'Purchase successful', 'Purchase successful'),
(94, 'UI_Purchased', 'Purchased', 'Purchased', 'Purchased', 'Purchased', 'Purchased', 'Purchased', 'Purchased'),
(95, 'UI_RateUs_Title', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us'),
(96, 'UI_RecoverFail_Desc', 'Nothing to restore.', 'Nothing to restore.', 'Nothing to restore.', 'Nothing to restore.', 'Nothing to restore.', 'Nothing to restore.', 'Nothing to restore.'),
(97, 'UI_RecoverFail_Title', 'Restore failed', 'Restore failed', 'Restore failed', 'Restore failed', 'Restore failed', 'Restore failed', 'Restore failed'),
(98, 'UI_RecoverSuccess_Desc', 'Your purchases were restored.', 'Your purchases were restored.', 'Your purchases were restored.', 'Your purchases were restored.', 'Your purchases were restored.', 'Your purchases were restored.', 'Your purchases were restored.'),
(99, 'UI_RecoverSuccess_Title', 'Restored', 'Restored', 'Restored', 'Restored', 'Restored', 'Restored', 'Restored'),
(100, 'UI_RefundCoin_Desc', 'Get back [Amount] coins.', 'Get back [Amount] coins.', 'Get back [Amount] coins.', 'Get back [Amount] coins.', 'Get back [Amount] coins.', 'Get back [Amount] coins.', 'Get back [Amount] coins.'),
(101, 'UI_RefundCoin_Title', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund', 'Refund'),
(102, 'UI_RequestResult_GainArtifact', 'You got [Name].', 'You got [Name].', 'You got [Name].', 'You got [Name].', 'You got [Name].', 'You got [Name].', 'You got [Name].'),
(103, 'UI_RequestResult_GainCurrency', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].'),
(104, 'UI_RequestResult_GainPresent', 'You got a present.', 'You got a present.', 'You got a present.', 'You got a present.', 'You got a present.', 'You got a present.', 'You got a present.'),
(105, 'UI_Request_Accept', 'Accept', 'Accept', 'Accept', 'Accept', 'Accept', 'Accept', 'Accept'),
(106, 'UI_Request_Decline', 'Decline', 'Decline', 'Decline', 'Decline', 'Decline', 'Decline', 'Decline'),
(107, 'UI_RetrieveArtifact_Desc', 'Get back [Name].', 'Get back [Name].', 'Get back [Name].', 'Get back [Name].', 'Get back [Name].', 'Get back [Name].', 'Get back [Name].'),
(108, 'UI_Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush'),
(109, 'UI_RushAuction_Desc', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?', 'Open the auction now for [Amount] gems?'),
(110, 'UI_RushAuction_Title', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush'),
(111, 'UI_Settings_Achievement', 'Achievements', 'Achievements', 'Achievements', 'Achievements', 'Achievements', 'Achievements', 'Achievements'),
(112, 'UI_Settings_CloudSave', 'Cloud save', 'Cloud save', 'Cloud save', 'Cloud save', 'Cloud save', 'Cloud save', 'Cloud save'),
(113, 'UI_Settings_Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect', 'Connect'),
(114, 'UI_Settings_Disconnect', 'Disconnect', 'Disconnect', 'Disconnect', 'Disconnect', 'Disconnect', 'Disconnect', 'Disconnect'),
(115, 'UI_Settings_EmailUs', 'Email us', 'Email us', 'Email us', 'Email us', 'Email us', 'Email us', 'Email us'),
(116, 'UI_Settings_FAQ', 'FAQ', 'FAQ', 'FAQ', 'FAQ', 'FAQ', 'FAQ', 'FAQ'),
(117, 'UI_Settings_FollowUs', 'Follow us', 'Follow us', 'Follow us', 'Follow us', 'Follow us', 'Follow us', 'Follow us'),
(118, 'UI_Settings_Help', 'Help', 'Help', 'Help', 'Help', 'Help', 'Help', 'Help'),
(119, 'UI_Settings_High', 'High', 'High', 'High', 'High', 'High', 'High', 'High'),
(120, 'UI_Settings_Language', 'Language', 'Language', 'Language', 'Language', 'Language', 'Language', 'Sprache'),
(121, 'UI_Settings_Low', 'Low', 'Low', 'Low', 'Low', 'Low', 'Low', 'Low'),
(122, 'UI_Settings_MailBox', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box', 'Mail box'),
(123, 'UI_Settings_MelsatraWebsite', 'Website', 'Website', 'Website', 'Website', 'Website', 'Website', 'Website'),
(124, 'UI_Settings_Middle', 'Middle', 'Middle', 'Middle', 'Middle', 'Middle', 'Middle', 'Middle'),
(125, 'UI_Settings_Music', 'Music', 'Music', 'Music', 'Music', 'Music', 'Music', 'Music'),
(126, 'UI_Settings_No', 'No', 'No', 'No', 'No', 'No', 'No', 'No'),
(127, 'UI_Settings_Notification', 'Notifications', 'Notifications', 'Notifications', 'Notifications', 'Notifications', 'Notifications', 'Notifications'),
(128, 'UI_Settings_OtherGames', 'Other games', 'Other games', 'Other games', 'Other games', 'Other games', 'Other games', 'Other games'),
(129, 'UI_Settings_RateUs', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us', 'Rate us'),
(130, 'UI_Settings_RestoreIap', 'Restore purchases', 'Restore purchases', 'Restore purchases', 'Restore purchases', 'Restore purchases', 'Restore purchases', 'Restore purchases'),
(131, 'UI_Settings_Sound', 'Sound', 'Sound', 'Sound', 'Sound', 'Sound', 'Sound', 'Sound'),
(132, 'UI_Settings_Title', 'Settings', 'Settings', 'Settings', 'Settings', 'Settings', 'Settings', 'Settings'),
(133, 'UI_Settings_On', 'On', 'On', 'On', 'On', 'On', 'On', 'On'),
(134, 'UI_Settings_Off', 'Off', 'Off', 'Off', 'Off', 'Off', 'Off', 'Off'),
(135, 'UI_SkillLevelUp', 'Skill level up', 'Skill level up', 'Skill level up', 'Skill level up', 'Skill level up', 'Skill level up', 'Skill level up'),
(136, 'UI_StarterPack_Title', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack'),
(137, 'UI_Tag_Fail', 'Failed', 'Failed', 'Failed', 'Failed', 'Failed', 'Failed', 'Failed'),
(138, 'UI_Tag_New', 'New', 'New', 'New', 'New', 'New', 'New', 'New'),
(139, 'UI_Tag_Stolen', 'Stolen', 'Stolen', 'Stolen', 'Stolen', 'Stolen', 'Stolen', 'Stolen'),
(140, 'UI_TapVisitor_Present', 'A present!', 'A present!', 'A present!', 'A present!', 'A present!', 'A present!', 'A present!'),
(141, 'UI_TapVisitor_Target', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.', 'Tap [Amount] visitors.'),
(142, 'UI_Thankyou', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(143, 'UI_TotalArtifact_Desc', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.', 'Own [Amount] artifacts.'),
(144, 'UI_UpgradeMuseum_Desc', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].', 'Upgrade [Name] to level [Amount].'),
(145, 'UI_Upgrade_Title', 'Upgrades', 'Upgrades', 'Upgrades', 'Upgrades', 'Upgrades', 'Upgrades', 'Upgrades'),
(146, 'UI_SwapCaretaker_Title', 'Choose a caretaker', 'Choose a caretaker', 'Choose a caretaker', 'Choose a caretaker', 'Choose a caretaker', 'Choose a caretaker', 'Choose a caretaker'),
(147, 'UI_Fake', 'fake', 'fake', 'fake', 'fake', 'fake', 'fake', 'fake'),
(148, 'UI_Real', 'real', 'real', 'real', 'real', 'real', 'real', 'real'),
(149, 'ThiefWinMessage', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!', '[Thief] stole [Artifact]!'),
(150, 'ThiefLoseMessage', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!', '[DefendGuard] caught [Thief]!'),
(151, 'ThiefCardMessage', '[Thief] left a card.', '[Thief] left a card.', '[Thief] left a card.', '[Thief] left a card.', '[Thief] left a card.', '[Thief] left a card.', '[Thief] left a card.'),
(152, 'ThiefStuntMessage1', '[Guard1] blocks the way.', '[Guard1] blocks the way.', '[Guard1] blocks the way.', '[Guard1] blocks the way.', '[Guard1] blocks the way.', '[Guard1] blocks the way.', '[Guard1] blocks the way.'),
(153, 'ThiefStuntMessage2', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.', '[Guard1] and [Guard2] block the way.'),
(154, 'Coin', 'coin', 'coin', 'coin', 'coin', 'coin', 'coin', 'coin'),
(155, 'Coins', 'coins', 'coins', 'coins', 'coins', 'coins', 'coins', 'coins'),
(156, 'NotEnoughCurrency_Coin', 'You need more coins.', 'You need more coins.', 'You need more coins.', 'You need more coins.', 'You need more coins.', 'You need more coins.', 'You need more coins.'),
(157, 'Gem', 'gem', 'gem', 'gem', 'gem', 'gem', 'gem', 'gem'),
(158, 'Gems', 'gems', 'gems', 'gems', 'gems', 'gems', 'gems', 'gems'),
(159, 'NotEnoughCurrency_Gem', 'You need more gems.', 'You need more gems.', 'You need more gems.', 'You need more gems.', 'You need more gems.', 'You need more gems.', 'You need more gems.'),
(160, 'Cash', 'cash', 'cash', 'cash', 'cash', 'cash', 'cash', 'cash'),
(161, 'Cashs', 'cash', 'cash', 'cash', 'cash', 'cash', 'cash', 'cash'),
(162, 'NotEnoughCurrency_Cash', 'You need more cashs.', 'You need more cashs.', 'You need more cashs.', 'You need more cashs.', 'You need more cashs.', 'You need more cashs.', 'You need more cashs.'),
(163, 'Ticket', 'ticket', 'ticket', 'ticket', 'ticket', 'ticket', 'ticket', 'ticket'),
(164, 'Tickets', 'tickets', 'tickets', 'tickets', 'tickets', 'tickets', 'tickets', 'tickets'),
(165, 'NotEnoughCurrency_Ticket', 'You need more tickets.', 'You need more tickets.', 'You need more tickets.', 'You need more tickets.', 'You need more tickets.', 'You need more tickets.', 'You need more tickets.'),
(166, 'AuctionQuipRealDialog_1', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.'),
(167, 'AuctionQuipFakeDialog_1', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.'),
(168, 'AuctionQuipRealDialog_2', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.'),
(169, 'AuctionQuipFakeDialog_2', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.'),
(170, 'AuctionQuipRealDialog_3', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.'),
(171, 'AuctionQuipFakeDialog_3', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.'),
(172, 'AuctionQuipRealDialog_4', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.', 'It looks real.'),
(173, 'AuctionQuipFakeDialog_4', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.', 'It looks fake.'),
(174, 'Artifact_1', 'Vase', 'Vase', 'Vase', 'Vase', 'Vase', 'Vase', 'Vase'),
(175, 'ArtifactDesc_1', 'An old vase.', 'An old vase.', 'An old vase.', 'An old vase.', 'An old vase.', 'An old vase.', 'An old vase.'),
(176, 'ArtifactIntro_1', 'Next up: a vase.', 'Next up: a vase.', 'Next up: a vase.', 'Next up: a vase.', 'Next up: a vase.', 'Next up: a vase.', 'Next up: a vase.'),
(177, 'ArtifactFakeTip_1', 'A fake vase has a flaw.', 'A fake vase has a flaw.', 'A fake vase has a flaw.', 'A fake vase has a flaw.', 'A fake vase has a flaw.', 'A fake vase has a flaw.', 'A fake vase has a flaw.'),
(178, 'ArtifactFakeTipDialogue_1', 'Look at the details of the vase.', 'Look at the details of the vase.', 'Look at the details of the vase.', 'Look at the details of the vase.', 'Look at the details of the vase.', 'Look at the details of the vase.', 'Look at the details of the vase.'),
(179, 'ChallengeDialogueTip_vase', 'Find a vase at the auction.', 'Find a vase at the auction.', 'Find a vase at the auction.', 'Find a vase at the auction.', 'Find a vase at the auction.', 'Find a vase at the auction.', 'Find a vase at the auction.'),
(180, 'Artifact_2', 'Sword', 'Sword', 'Sword', 'Sword', 'Sword', 'Sword', 'Sword'),
(181, 'ArtifactDesc_2', 'An old sword.', 'An old sword.', 'An old sword.', 'An old sword.', 'An old sword.', 'An old sword.', 'An old sword.'),
(182, 'ArtifactIntro_2', 'Next up: a sword.', 'Next up: a sword.', 'Next up: a sword.', 'Next up: a sword.', 'Next up: a sword.', 'Next up: a sword.', 'Next up: a sword.'),
(183, 'ArtifactFakeTip_2', 'A fake sword has a flaw.', 'A fake sword has a flaw.', 'A fake sword has a flaw.', 'A fake sword has a flaw.', 'A fake sword has a flaw.', 'A fake sword has a flaw.', 'A fake sword has a flaw.'),
(184, 'ArtifactFakeTipDialogue_2', 'Look at the details of the sword.', 'Look at the details of the sword.', 'Look at the details of the sword.', 'Look at the details of the sword.', 'Look at the details of the sword.', 'Look at the details of the sword.', 'Look at the details of the sword.'),
(185, 'ChallengeDialogueTip_sword', 'Find a sword at the auction.', 'Find a sword at the auction.', 'Find a sword at the auction.', 'Find a sword at the auction.', 'Find a sword at the auction.', 'Find a sword at the auction.', 'Find a sword at the auction.'),
(186, 'Artifact_3', 'Statue', 'Statue', 'Statue', 'Statue', 'Statue', 'Statue', 'Statue'),
(187, 'ArtifactDesc_3', 'An old statue.', 'An old statue.', 'An old statue.', 'An old statue.', 'An old statue.', 'An old statue.', 'An old statue.'),
(188, 'ArtifactIntro_3', 'Next up: a statue.', 'Next up: a statue.', 'Next up: a statue.', 'Next up: a statue.', 'Next up: a statue.', 'Next up: a statue.', 'Next up: a statue.'),
(189, 'ArtifactFakeTip_3', 'A fake statue has a flaw.', 'A fake statue has a flaw.', 'A fake statue has a flaw.', 'A fake statue has a flaw.', 'A fake statue has a flaw.', 'A fake statue has a flaw.', 'A fake statue has a flaw.'),
(190, 'ArtifactFakeTipDialogue_3', 'Look at the details of the statue.', 'Look at the details of the statue.', 'Look at the details of the statue.', 'Look at the details of the statue.', 'Look at the details of the statue.', 'Look at the details of the statue.', 'Look at the details of the statue.'),
(191, 'ChallengeDialogueTip_statue', 'Find a statue at the auction.', 'Find a statue at the auction.', 'Find a statue at the auction.', 'Find a statue at the auction.', 'Find a statue at the auction.', 'Find a statue at the auction.', 'Find a statue at the auction.'),
(192, 'Artifact_4', 'Robot', 'Robot', 'Robot', 'Robot', 'Robot', 'Robot', 'Robot'),
(193, 'ArtifactDesc_4', 'An old robot.', 'An old robot.', 'An old robot.', 'An old robot.', 'An old robot.', 'An old robot.', 'An old robot.'),
(194, 'ArtifactIntro_4', 'Next up: a robot.', 'Next up: a robot.', 'Next up: a robot.', 'Next up: a robot.', 'Next up: a robot.', 'Next up: a robot.', 'Next up: a robot.'),
(195, 'ArtifactFakeTip_4', 'A fake robot has a flaw.', 'A fake robot has a flaw.', 'A fake robot has a flaw.', 'A fake robot has a flaw.', 'A fake robot has a flaw.', 'A fake robot has a flaw.', 'A fake robot has a flaw.'),
(196, 'ArtifactFakeTipDialogue_4', 'Look at the details of the robot.', 'Look at the details of the robot.', 'Look at the details of the robot.', 'Look at the details of the robot.', 'Look at the details of the robot.', 'Look at the details of the robot.', 'Look at the details of the robot.'),
(197, 'ChallengeDialogueTip_robot', 'Find a robot at the auction.', 'Find a robot at the auction.', 'Find a robot at the auction.', 'Find a robot at the auction.', 'Find a robot at the auction.', 'Find a robot at the auction.', 'Find a robot at the auction.'),
(198, 'Artifact_5', 'Painting', 'Painting', 'Painting', 'Painting', 'Painting', 'Painting', 'Painting'),
(199, 'ArtifactDesc_5', 'An old painting.', 'An old painting.', 'An old painting.', 'An old painting.', 'An old painting.', 'An old painting.', 'An old painting.'),
(200, 'ArtifactIntro_5', 'Next up: a painting.', 'Next up: a painting.', 'Next up: a painting.', 'Next up: a painting.', 'Next up: a painting.', 'Next up: a painting.', 'Next up: a painting.'),
(201, 'ArtifactFakeTip_5', 'A fake painting has a flaw.', 'A fake painting has a flaw.', 'A fake painting has a flaw.', 'A fake painting has a flaw.', 'A fake painting has a flaw.', 'A fake painting has a flaw.', 'A fake painting has a flaw.'),
(202, 'ArtifactFakeTipDialogue_5', 'Look at the details of the painting.', 'Look at the details of the painting.', 'Look at the details of the painting.', 'Look at the details of the painting.', 'Look at the details of the painting.', 'Look at the details of the painting.', 'Look at the details of the painting.'),
(203, 'ChallengeDialogueTip_painting', 'Find a painting at the auction.', 'Find a painting at the auction.', 'Find a painting at the auction.', 'Find a painting at the auction.', 'Find a painting at the auction.', 'Find a painting at the auction.', 'Find a painting at the auction.'),
(204, 'Artifact_6', 'Globe', 'Globe', 'Globe', 'Globe', 'Globe', 'Globe', 'Globe'),
(205, 'ArtifactDesc_6', 'An old globe.', 'An old globe.', 'An old globe.', 'An old globe.', 'An old globe.', 'An old globe.', 'An old globe.'),
(206, 'ArtifactIntro_6', 'Next up: a globe.', 'Next up: a globe.', 'Next up: a globe.', 'Next up: a globe.', 'Next up: a globe.', 'Next up: a globe.', 'Next up: a globe.'),
(207, 'ArtifactFakeTip_6', 'A fake globe has a flaw.', 'A fake globe has a flaw.', 'A fake globe has a flaw.', 'A fake globe has a flaw.', 'A fake globe has a flaw.', 'A fake globe has a flaw.', 'A fake globe has a flaw.'),
(208, 'ArtifactFakeTipDialogue_6', 'Look at the details of the globe.', 'Look at the details of the globe.', 'Look at the details of the globe.', 'Look at the details of the globe.', 'Look at the details of the globe.', 'Look at the details of the globe.', 'Look at the details of the globe.'),
(209, 'ChallengeDialogueTip_globe', 'Find a globe at the auction.', 'Find a globe at the auction.', 'Find a globe at the auction.', 'Find a globe at the auction.', 'Find a globe at the auction.', 'Find a globe at the auction.', 'Find a globe at the auction.'),
(210, 'Artifact_7', 'Map', 'Map', 'Map', 'Map', 'Map', 'Map', 'Map'),
(211, 'ArtifactDesc_7', 'An old map.', 'An old map.', 'An old map.', 'An old map.', 'An old map.', 'An old map.', 'An old map.'),
(212, 'ArtifactIntro_7', 'Next up: a map.', 'Next up: a map.', 'Next up: a map.', 'Next up: a map.', 'Next up: a map.', 'Next up: a map.', 'Next up: a map.'),
(213, 'ArtifactFakeTip_7', 'A fake map has a flaw.', 'A fake map has a flaw.', 'A fake map has a flaw.', 'A fake map has a flaw.', 'A fake map has a flaw.', 'A fake map has a flaw.', 'A fake map has a flaw.'),
(214, 'ArtifactFakeTipDialogue_7', 'Look at the details of the map.', 'Look at the details of the map.', 'Look at the details of the map.', 'Look at the details of the map.', 'Look at the details of the map.', 'Look at the details of the map.', 'Look at the details of the map.'),
(215, 'ChallengeDialogueTip_map', 'Find a map at the auction.', 'Find a map at the auction.', 'Find a map at the auction.', 'Find a map at the auction.', 'Find a map at the auction.', 'Find a map at the auction.', 'Find a map at the auction.'),
(216, 'ArtifactCollection_1', 'First collection', 'First collection', 'First collection', 'First collection', 'First collection', 'First collection', 'First collection'),
(217, 'UI_Trend_All', 'All', 'All', 'All', 'All', 'All', 'All', 'All'),
(218, 'UI_Trend_Fantasy', 'Fantasy', 'Fantasy', 'Fantasy', 'Fantasy', 'Fantasy', 'Fantasy', 'Fantasy'),
(219, 'UI_Trend_Art', 'Art', 'Art', 'Art', 'Art', 'Art', 'Art', 'Art'),
(220, 'UI_Trend_Historical', 'Historical', 'Historical', 'Historical', 'Historical', 'Historical', 'Historical', 'Historical'),
(221, 'UI_Trend_Science', 'Science', 'Science', 'Science', 'Science', 'Science', 'Science', 'Science'),
(222, 'Auction_1', 'City auction', 'City auction', 'City auction', 'City auction', 'City auction', 'City auction', 'City auction'),
(223, 'AuctionNpcName_1', 'Bidder 1', 'Bidder 1', 'Bidder 1', 'Bidder 1', 'Bidder 1', 'Bidder 1', 'Bidder 1'),
(224, 'AuctionNpcName_2', 'Bidder 2', 'Bidder 2', 'Bidder 2', 'Bidder 2', 'Bidder 2', 'Bidder 2', 'Bidder 2'),
(225, 'AuctionEvent_Title_1', 'Donation', 'Donation', 'Donation', 'Donation', 'Donation', 'Donation', 'Donation'),
(226, 'AuctionEvent_Description_1', 'A visitor asks for help.', 'A visitor asks for help.', 'A visitor asks for help.', 'A visitor asks for help.', 'A visitor asks for help.', 'A visitor asks for help.', 'A visitor asks for help.'),
(227, 'AuctionEvent_BubbleText_1', 'Help?', 'Help?', 'Help?', 'Help?', 'Help?', 'Help?', 'Help?'),
(228, 'AuctionEvent_Choice1_1', 'Help', 'Help', 'Help', 'Help', 'Help', 'Help', 'Help'),
(229, 'AuctionEvent_Choice2_1', 'Refuse', 'Refuse', 'Refuse', 'Refuse', 'Refuse', 'Refuse', 'Refuse'),
(230, 'AuctionEvent_Success_Title_1', 'Thank you', 'Thank you', 'Thank you', 'Thank you', 'Thank you', 'Thank you', 'Thank you'),
(231, 'AuctionEvent_Success_Desc_1', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].', 'You got [Amount] [Name].'),
(232, 'AuctionEvent_Fail_Title_1', 'Oops', 'Oops', 'Oops', 'Oops', 'Oops', 'Oops', 'Oops'),
(233, 'AuctionEvent_Fail_Desc_1', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].', 'You lost [Amount] [Name].'),
(234, 'AuctionEvent_Decline_Title_1', 'Maybe later', 'Maybe later', 'Maybe later', 'Maybe later', 'Maybe later', 'Maybe later', 'Maybe later'),
(235, 'AuctionEvent_Decline_Desc_1', 'Nothing happened.', 'Nothing happened.', 'Nothing happened.', 'Nothing happened.', 'Nothing happened.', 'Nothing happened.', 'Nothing happened.'),
(236, 'Character_1', 'Ben', 'Ben', 'Ben', 'Ben', 'Ben', 'Ben', 'Ben'),
(237, 'Character_2', 'Sara', 'Sara', 'Sara', 'Sara', 'Sara', 'Sara', 'Sara'),
(238, 'Character_3', 'Tom', 'Tom', 'Tom', 'Tom', 'Tom', 'Tom', 'Tom'),
(239, 'Character_4', 'Max', 'Max', 'Max', 'Max', 'Max', 'Max', 'Max'),
(240, 'Character_5', 'Eva', 'Eva', 'Eva', 'Eva', 'Eva', 'Eva', 'Eva'),
(241, 'Character_6', 'Lily', 'Lily', 'Lily', 'Lily', 'Lily', 'Lily', 'Lily'),
(242, 'Character_101', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator'),
(243, 'Character_102', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator', 'Curator'),
(244, 'Character_201', 'Mr. Gold', 'Mr. Gold', 'Mr. Gold', 'Mr. Gold', 'Mr. Gold', 'Mr. Gold', 'Mr. Gold'),
(245, 'Character_202', 'Ms. Green', 'Ms. Green', 'Ms. Green', 'Ms. Green', 'Ms. Green', 'Ms. Green', 'Ms. Green'),
(246, 'Character_301', 'Wilfred', 'Wilfred', 'Wilfred', 'Wilfred', 'Wilfred', 'Wilfred', 'Wilfred'),
(247, 'Character_401', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox'),
(248, 'Character_501', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard'),
(249, 'CaretakerDesc_1', 'Ben takes care of the museum.', 'Ben takes care of the museum.', 'Ben takes care of the museum.', 'Ben takes care of the museum.', 'Ben takes care of the museum.', 'Ben takes care of the museum.', 'Ben takes care of the museum.'),
(250, 'CaretakerDesc_2', 'Sara takes care of the museum.', 'Sara takes care of the museum.', 'Sara takes care of the museum.', 'Sara takes care of the museum.', 'Sara takes care of the museum.', 'Sara takes care of the museum.', 'Sara takes care of the museum.'),
(251, 'CaretakerDesc_3', 'Tom takes care of the museum.', 'Tom takes care of the museum.', 'Tom takes care of the museum.', 'Tom takes care of the museum.', 'Tom takes care of the museum.', 'Tom takes care of the museum.', 'Tom takes care of the museum.'),
(252, 'CaretakerDesc_4', 'Max takes care of the museum.', 'Max takes care of the museum.', 'Max takes care of the museum.', 'Max takes care of the museum.', 'Max takes care of the museum.', 'Max takes care of the museum.', 'Max takes care of the museum.'),
(253, 'CaretakerDesc_5', 'Eva takes care of the museum.', 'Eva takes care of the museum.', 'Eva takes care of the museum.', 'Eva takes care of the museum.', 'Eva takes care of the museum.', 'Eva takes care of the museum.', 'Eva takes care of the museum.'),
(254, 'CaretakerDesc_6', 'Lily takes care of the museum.', 'Lily takes care of the museum.', 'Lily takes care of the museum.', 'Lily takes care of the museum.', 'Lily takes care of the museum.', 'Lily takes care of the museum.', 'Lily takes care of the museum.'),
(255, 'CaretakerSkillType_Description_1', 'Income +[Amount]', 'Income +[Amount]', 'Income +[Amount]', 'Income +[Amount]', 'Income +[Amount]', 'Income +[Amount]', 'Income +[Amount]'),
(256, 'CaretakerSkillType_Description_2', 'Cooldown -[Amount]', 'Cooldown -[Amount]', 'Cooldown -[Amount]', 'Cooldown -[Amount]', 'Cooldown -[Amount]', 'Cooldown -[Amount]', 'Cooldown -[Amount]'),
(257, 'CaretakerSkillType_Description_3', 'Cooldown +[Amount]', 'Cooldown +[Amount]', 'Cooldown +[Amount]', 'Cooldown +[Amount]', 'Cooldown +[Amount]', 'Cooldown +[Amount]', 'Cooldown +[Amount]'),
(258, 'CaretakerSkillType_Description_4', 'Guard chance [Amount]', 'Guard chance [Amount]', 'Guard chance [Amount]', 'Guard chance [Amount]', 'Guard chance [Amount]', 'Guard chance [Amount]', 'Guard chance [Amount]'),
(259, 'CaretakerSkillType_Description_5', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster', 'Retrieve [Amount] faster'),
(260, 'CaretakerSkillType_Description_6', 'Can explore [Name]', 'Can explore [Name]', 'Can explore [Name]', 'Can explore [Name]', 'Can explore [Name]', 'Can explore [Name]', 'Can explore [Name]'),
(261, 'CaretakerSkillType_Description_7', 'Explore [Amount] faster', 'Explore [Amount] faster', 'Explore [Amount] faster', 'Explore [Amount] faster', 'Explore [Amount] faster', 'Explore [Amount] faster', 'Explore [Amount] faster'),
(262, 'CaretakerSkill_Name_1', 'Skill 1', 'Skill 1', 'Skill 1', 'Skill 1', 'Skill 1', 'Skill 1', 'Skill 1'),
(263, 'CaretakerSkill_Name_2', 'Skill 2', 'Skill 2', 'Skill 2', 'Skill 2', 'Skill 2', 'Skill 2', 'Skill 2'),
(264, 'CaretakerSkill_Name_3', 'Skill 3', 'Skill 3', 'Skill 3', 'Skill 3', 'Skill 3', 'Skill 3', 'Skill 3'),
(265, 'CaretakerSkill_Name_4', 'Skill 4', 'Skill 4', 'Skill 4', 'Skill 4', 'Skill 4', 'Skill 4', 'Skill 4'),
(266, 'CaretakerSkill_Name_5', 'Skill 5', 'Skill 5', 'Skill 5', 'Skill 5', 'Skill 5', 'Skill 5', 'Skill 5'),
(267, 'CaretakerSkill_Name_6', 'Skill 6', 'Skill 6', 'Skill 6', 'Skill 6', 'Skill 6', 'Skill 6', 'Skill 6'),
(268, 'CaretakerSkill_Name_7', 'Skill 7', 'Skill 7', 'Skill 7', 'Skill 7', 'Skill 7', 'Skill 7', 'Skill 7'),
(269, 'UI_AbilityEffectDesc_Buyer', 'Buyer ability.', 'Buyer ability.', 'Buyer ability.', 'Buyer ability.', 'Buyer ability.', 'Buyer ability.', 'Buyer ability.'),
(270, 'UI_AbilityEffectDescShort_Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer'),
(271, 'UI_TotalAbilityEffectDesc_Buyer', 'Total Buyer ability.', 'Total Buyer ability.', 'Total Buyer ability.', 'Total Buyer ability.', 'Total Buyer ability.', 'Total Buyer ability.', 'Total Buyer ability.'),
(272, 'UI_TotalAbilityEffectDescShort_Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer', 'Buyer'),
(273, 'UI_AbilityEffectDesc_Seller', 'Seller ability.', 'Seller ability.', 'Seller ability.', 'Seller ability.', 'Seller ability.', 'Seller ability.', 'Seller ability.'),
(274, 'UI_AbilityEffectDescShort_Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller'),
(275, 'UI_TotalAbilityEffectDesc_Seller', 'Total Seller ability.', 'Total Seller ability.', 'Total Seller ability.', 'Total Seller ability.', 'Total Seller ability.', 'Total Seller ability.', 'Total Seller ability.'),
(276, 'UI_TotalAbilityEffectDescShort_Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller', 'Seller'),
(277, 'UI_AbilityEffectDesc_Seeker', 'Seeker ability.', 'Seeker ability.', 'Seeker ability.', 'Seeker ability.', 'Seeker ability.', 'Seeker ability.', 'Seeker ability.'),
(278, 'UI_AbilityEffectDescShort_Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker'),
(279, 'UI_TotalAbilityEffectDesc_Seeker', 'Total Seeker ability.', 'Total Seeker ability.', 'Total Seeker ability.', 'Total Seeker ability.', 'Total Seeker ability.', 'Total Seeker ability.', 'Total Seeker ability.'),
(280, 'UI_TotalAbilityEffectDescShort_Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker', 'Seeker'),
(281, 'UI_AbilityEffectDesc_Guard', 'Guard ability.', 'Guard ability.', 'Guard ability.', 'Guard ability.', 'Guard ability.', 'Guard ability.', 'Guard ability.'),
(282, 'UI_AbilityEffectDescShort_Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard'),
(283, 'UI_TotalAbilityEffectDesc_Guard', 'Total Guard ability.', 'Total Guard ability.', 'Total Guard ability.', 'Total Guard ability.', 'Total Guard ability.', 'Total Guard ability.', 'Total Guard ability.'),
(284, 'UI_TotalAbilityEffectDescShort_Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard', 'Guard'),
(285, 'Challenge_1', 'First challenge', 'First challenge', 'First challenge', 'First challenge', 'First challenge', 'First challenge', 'First challenge'),
(286, 'ChallengeDialogue_1', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.'),
(287, 'ChallengeDialogue_1_Locked', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.'),
(288, 'ChallengeDialogue_1_1', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]'),
(289, 'ChallengeDialogue_1_2', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]'),
(290, 'ChallengeDialogue_2', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.', 'Collect these artifacts.'),
(291, 'ChallengeDialogue_2_Locked', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.', 'This page is locked.'),
(292, 'ChallengeDialogue_2_1', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]'),
(293, 'ChallengeDialogue_2_2', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]', 'Find it. [Tip]'),
(294, 'ChallengeInvite_Title_1', 'A challenge', 'A challenge', 'A challenge', 'A challenge', 'A challenge', 'A challenge', 'A challenge'),
(295, 'ChallengeInvite_Message_1', 'Can you collect them all?', 'Can you collect them all?', 'Can you collect them all?', 'Can you collect them all?', 'Can you collect them all?', 'Can you collect them all?', 'Can you collect them all?'),
(296, 'ChallengeInvite_DearPlayer_1', 'Dear [Name],', 'Dear [Name],', 'Dear [Name],', 'Dear [Name],', 'Dear [Name],', 'Dear [Name],', 'Dear [Name],'),
(297, 'ChallengeInvite_Sign_1', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox', 'Silver Fox'),
(298, 'ChallengeInvite_SignTitle_1', 'Thief', 'Thief', 'Thief', 'Thief', 'Thief', 'Thief', 'Thief'),
(299, 'Decoration_1', 'Old interior', 'Old interior', 'Old interior', 'Old interior', 'Old interior', 'Old interior', 'Old interior'),
(300, 'Decoration_2', 'Old lights', 'Old lights', 'Old lights', 'Old lights', 'Old lights', 'Old lights', 'Old lights'),
(301, 'Decoration_3', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth'),
(302, 'Decoration_4', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop'),
(303, 'Decoration_5', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain'),
(304, 'Decoration_6', 'New interior', 'New interior', 'New interior', 'New interior', 'New interior', 'New interior', 'New interior'),
(305, 'Decoration_7', 'New lights', 'New lights', 'New lights', 'New lights', 'New lights', 'New lights', 'New lights'),
(306, 'DecoType_interior', 'Interior', 'Interior', 'Interior', 'Interior', 'Interior', 'Interior', 'Interior'),
(307, 'DecoType_lights', 'Lights', 'Lights', 'Lights', 'Lights', 'Lights', 'Lights', 'Lights'),
(308, 'DecoType_entrance_booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth'),
(309, 'DecoType_gift_shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop'),
(310, 'DecoType_fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain'),
(311, 'ExploreLocation_1', 'Old town', 'Old town', 'Old town', 'Old town', 'Old town', 'Old town', 'Old town'),
(312, 'ExploreLocation_2', 'Lost cave', 'Lost cave', 'Lost cave', 'Lost cave', 'Lost cave', 'Lost cave', 'Lost cave'),
(313, 'IapStore_1', 'Coin pack', 'Coin pack', 'Coin pack', 'Coin pack', 'Coin pack', 'Coin pack', 'Coin pack'),
(314, 'IapStore_2', 'Gem pack', 'Gem pack', 'Gem pack', 'Gem pack', 'Gem pack', 'Gem pack', 'Gem pack'),
(315, 'IapStore_3', 'Value bundle', 'Value bundle', 'Value bundle', 'Value bundle', 'Value bundle', 'Value bundle', 'Value bundle'),
(316, 'IapStore_4', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack', 'Starter pack'),
(317, 'StarterPackDiscountText_4', '80% off', '80% off', '80% off', '80% off', '80% off', '80% off', '80% off'),
(318, 'Present_1', 'Small book', 'Small book', 'Small book', 'Small book', 'Small book', 'Small book', 'Small book'),
(319, 'Present_2', 'Big book', 'Big book', 'Big book', 'Big book', 'Big book', 'Big book', 'Big book'),
(320, 'UpgradeTitle_1', 'Museum', 'Museum', 'Museum', 'Museum', 'Museum', 'Museum', 'Museum'),
(321, 'UpgradeTitle_2', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth', 'Ticket booth'),
(322, 'UpgradeTitle_3', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop', 'Gift shop'),
(323, 'UpgradeTitle_4', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain', 'Fountain'),
(324, 'UpgradeTitle_5', 'Artifact value', 'Artifact value', 'Artifact value', 'Artifact value', 'Artifact value', 'Artifact value', 'Artifact value'),
(325, 'UpgradeTitle_6', 'Visitor tips', 'Visitor tips', 'Visitor tips', 'Visitor tips', 'Visitor tips', 'Visitor tips', 'Visitor tips'),
(326, 'UI_BuyArtifact_Title', 'Buy an artifact', 'Buy an artifact', 'Buy an artifact', 'Buy an artifact', 'Buy an artifact', 'Buy an artifact', 'Buy an artifact'),
(327, 'UI_BuyArtifact_ShortDesc', 'Buy an artifact.', 'Buy an artifact.', 'Buy an artifact.', 'Buy an artifact.', 'Buy an artifact.', 'Buy an artifact.', 'Buy an artifact.'),
(328, 'UI_BuyArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(329, 'RequestDialogue_BuyArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(330, 'RequestDialogue_BuyArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(331, 'UI_SellArtifact_Title', 'Sell an artifact', 'Sell an artifact', 'Sell an artifact', 'Sell an artifact', 'Sell an artifact', 'Sell an artifact', 'Sell an artifact'),
(332, 'UI_SellArtifact_ShortDesc', 'Sell an artifact.', 'Sell an artifact.', 'Sell an artifact.', 'Sell an artifact.', 'Sell an artifact.', 'Sell an artifact.', 'Sell an artifact.'),
(333, 'UI_SellArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(334, 'RequestDialogue_SellArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(335, 'RequestDialogue_SellArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(336, 'UI_Explore_Title', 'Explore', 'Explore', 'Explore', 'Explore', 'Explore', 'Explore', 'Explore'),
(337, 'UI_Explore_ShortDesc', 'Explore.', 'Explore.', 'Explore.', 'Explore.', 'Explore.', 'Explore.', 'Explore.'),
(338, 'UI_Explore_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(339, 'RequestDialogue_Explore_Start_Caretaker_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(340, 'RequestDialogue_Explore_End_Caretaker_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(341, 'UI_PlaceArtifact_Title', 'Display an artifact', 'Display an artifact', 'Display an artifact', 'Display an artifact', 'Display an artifact', 'Display an artifact', 'Display an artifact'),
(342, 'UI_PlaceArtifact_ShortDesc', 'Display an artifact.', 'Display an artifact.', 'Display an artifact.', 'Display an artifact.', 'Display an artifact.', 'Display an artifact.', 'Display an artifact.'),
(343, 'UI_PlaceArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(344, 'RequestDialogue_PlaceArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(345, 'RequestDialogue_PlaceArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(346, 'UI_UpgradeMuseum_Title', 'Upgrade', 'Upgrade', 'Upgrade', 'Upgrade', 'Upgrade', 'Upgrade', 'Upgrade'),
(347, 'UI_UpgradeMuseum_ShortDesc', 'Upgrade.', 'Upgrade.', 'Upgrade.', 'Upgrade.', 'Upgrade.', 'Upgrade.', 'Upgrade.'),
(348, 'UI_UpgradeMuseum_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(349, 'RequestDialogue_UpgradeMuseum_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(350, 'RequestDialogue_UpgradeMuseum_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(351, 'UI_EnterAuction_Title', 'Go to an auction', 'Go to an auction', 'Go to an auction', 'Go to an auction', 'Go to an auction', 'Go to an auction', 'Go to an auction'),
(352, 'UI_EnterAuction_ShortDesc', 'Go to an auction.', 'Go to an auction.', 'Go to an auction.', 'Go to an auction.', 'Go to an auction.', 'Go to an auction.', 'Go to an auction.'),
(353, 'UI_EnterAuction_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(354, 'RequestDialogue_EnterAuction_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(355, 'RequestDialogue_EnterAuction_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(356, 'UI_TotalArtifact_Title', 'Collect artifacts', 'Collect artifacts', 'Collect artifacts', 'Collect artifacts', 'Collect artifacts', 'Collect artifacts', 'Collect artifacts'),
(357, 'UI_TotalArtifact_ShortDesc', 'Collect artifacts.', 'Collect artifacts.', 'Collect artifacts.', 'Collect artifacts.', 'Collect artifacts.', 'Collect artifacts.', 'Collect artifacts.'),
(358, 'UI_TotalArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(359, 'RequestDialogue_TotalArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(360, 'RequestDialogue_TotalArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(361, 'UI_PayLoan_Title', 'Pay a loan', 'Pay a loan', 'Pay a loan', 'Pay a loan', 'Pay a loan', 'Pay a loan', 'Pay a loan'),
(362, 'UI_PayLoan_ShortDesc', 'Pay a loan.', 'Pay a loan.', 'Pay a loan.', 'Pay a loan.', 'Pay a loan.', 'Pay a loan.', 'Pay a loan.'),
(363, 'UI_PayLoan_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(364, 'RequestDialogue_PayLoan_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(365, 'RequestDialogue_PayLoan_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(366, 'UI_TapVisitor_Title', 'Tap visitors', 'Tap visitors', 'Tap visitors', 'Tap visitors', 'Tap visitors', 'Tap visitors', 'Tap visitors'),
(367, 'UI_TapVisitor_ShortDesc', 'Tap visitors.', 'Tap visitors.', 'Tap visitors.', 'Tap visitors.', 'Tap visitors.', 'Tap visitors.', 'Tap visitors.'),
(368, 'UI_TapVisitor_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(369, 'RequestDialogue_TapVisitor_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(370, 'RequestDialogue_TapVisitor_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(371, 'UI_RetrieveArtifact_Title', 'Get it back', 'Get it back', 'Get it back', 'Get it back', 'Get it back', 'Get it back', 'Get it back'),
(372, 'UI_RetrieveArtifact_ShortDesc', 'Get it back.', 'Get it back.', 'Get it back.', 'Get it back.', 'Get it back.', 'Get it back.', 'Get it back.'),
(373, 'UI_RetrieveArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(374, 'RequestDialogue_RetrieveArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(375, 'RequestDialogue_RetrieveArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(376, 'RequestDialogue_RetrieveArtifact_Start_Caretaker_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(377, 'RequestDialogue_RetrieveArtifact_End_Caretaker_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(378, 'UI_DeliverArtifact_Title', 'Delivery', 'Delivery', 'Delivery', 'Delivery', 'Delivery', 'Delivery', 'Delivery'),
(379, 'UI_DeliverArtifact_ShortDesc', 'Delivery.', 'Delivery.', 'Delivery.', 'Delivery.', 'Delivery.', 'Delivery.', 'Delivery.'),
(380, 'UI_DeliverArtifact_Fail', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.', 'It did not work out.'),
(381, 'RequestDialogue_DeliverArtifact_Start_Npc_1', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?', 'Can you help me?'),
(382, 'RequestDialogue_DeliverArtifact_End_Npc_1', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!', 'Thank you!'),
(383, 'UI_BuyArtifact_Rush_Title', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush'),
(384, 'UI_BuyArtifact_Rush_Desc', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.'),
(385, 'UI_BuyArtifact_RushGem_Desc', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?'),
(386, 'UI_Explore_Rush_Title', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush'),
(387, 'UI_Explore_Rush_Desc', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.'),
(388, 'UI_Explore_RushGem_Desc', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?'),
(389, 'UI_RetrieveArtifact_Rush_Title', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush', 'Rush'),
(390, 'UI_RetrieveArtifact_Rush_Desc', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.', 'Watch a video to finish sooner.'),
(391, 'UI_RetrieveArtifact_RushGem_Desc', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?', 'Finish now for [Amount] gems?'),
(392, 'ThiefDialogue_401', 'Nice museum. I will take this.', 'Nice museum. I will take this.', 'Nice museum. I will take this.', 'Nice museum. I will take this.', 'Nice museum. I will take this.', 'Nice museum. I will take this.', 'Nice museum. I will take this.'),
(393, 'GuardDialogue_4', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!'),
(394, 'GuardDialogue_5', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!', 'Stop right there!'),
(395, 'Dialogue_10_1', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.', 'Welcome! This old museum is yours now.'),
(396, 'Dialogue_10_2', 'Let us make it famous again.', 'Let us make it famous again.', 'Let us make it famous again.', 'Let us make it famous again.', 'Let us make it famous again.', 'Let us make it famous again.', 'Let us make it famous again.'),
(397, 'Dialogue_11_1', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!', 'An auction is about to start. Let us go!'),
(398, 'Dialogue_12_1', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.', 'This is your museum. Swipe to look around.'),
(399, 'Dialogue_13_1', 'Someone broke in last night!', 'Someone broke in last night!', 'Someone broke in last night!', 'Someone broke in last night!', 'Someone broke in last night!', 'Someone broke in last night!', 'Someone broke in last night!'),
(400, 'Dialogue_14_1', 'The museum is on fire!', 'The museum is on fire!', 'The museum is on fire!', 'The museum is on fire!', 'The museum is on fire!', 'The museum is on fire!', 'The museum is on fire!'),
(401, 'Dialogue_15_1', 'The museum has been rebuilt.', 'The museum has been rebuilt.', 'The museum has been rebuilt.', 'The museum has been rebuilt.', 'The museum has been rebuilt.', 'The museum has been rebuilt.', 'The museum has been rebuilt.'),
(402, 'Dialogue_16_1', 'I can lend you some coins.', 'I can lend you some coins.', 'I can lend you some coins.', 'I can lend you some coins.', 'I can lend you some coins.', 'I can lend you some coins.', 'I can lend you some coins.'),
(403, 'Dialogue_16_2', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.', 'Thank you, we will pay it back.'),
(404, 'Dialogue_17_1', 'The thief left a card behind.', 'The thief left a card behind.', 'The thief left a card behind.', 'The thief left a card behind.', 'The thief left a card behind.', 'The thief left a card behind.', 'The thief left a card behind.'),
(405, 'Dialogue_19_1', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.', 'Now place an artifact in the new room.'),
(406, 'Dialogue_20_1', 'A challenge has arrived.', 'A challenge has arrived.', 'A challenge has arrived.', 'A challenge has arrived.', 'A challenge has arrived.', 'A challenge has arrived.', 'A challenge has arrived.'),
(407, 'Dialogue_21_1', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.', 'Collect the artifacts on each page.'),
(408, 'Dialogue_22_1', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.', 'Hire a caretaker to help you.'),
(409, 'Dialogue_23_1', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.', 'Look closely. Fakes have small flaws.'),
(410, 'Dialogue_24_1', 'Do not bid on a fake.', 'Do not bid on a fake.', 'Do not bid on a fake.', 'Do not bid on a fake.', 'Do not bid on a fake.', 'Do not bid on a fake.', 'Do not bid on a fake.'),
(411, 'Dialogue_25_1', 'This one is real. Bid on it!', 'This one is real. Bid on it!', 'This one is real. Bid on it!', 'This one is real. Bid on it!', 'This one is real. Bid on it!', 'This one is real. Bid on it!', 'This one is real. Bid on it!'),
(412, 'Dialogue_26_1', 'Tap the bid button to bid.', 'Tap the bid button to bid.', 'Tap the bid button to bid.', 'Tap the bid button to bid.', 'Tap the bid button to bid.', 'Tap the bid button to bid.', 'Tap the bid button to bid.'),
(413, 'Dialogue_27_1', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.', 'Claim the reward when a page is done.'),
(414, 'Dialogue_28_1', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.', 'Swipe to compare the pieces.'),
(415, 'Dialogue_29_1', 'Put your caretaker in a position.', 'Put your caretaker in a position.', 'Put your caretaker in a position.', 'Put your caretaker in a position.', 'Put your caretaker in a position.', 'Put your caretaker in a position.', 'Put your caretaker in a position.'),
(416, 'Dialogue_30_1', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.', 'Thank you for your help. I will work for you.');
