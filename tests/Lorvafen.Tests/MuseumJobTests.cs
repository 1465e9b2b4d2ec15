/*
 * Drives the museum through its views as a player would: tap bubbles, placing and swapping
 * artifacts, the collection, upgrades, decorations, swiping, trends, new-item badges, the Escape
 * key, the map layout and artifact removal. Each test starts from StartedGame.PastTutorial, often
 * through Museum, and calls view handlers directly. It advances frames with RunUntil or
 * EnginePlayer.RunFrame, then checks controller state and rows read back with StartedGame.Saved.
 */
using System;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvafen.Tests
{
    public class MuseumJobTests
    {
        /// <summary>
        /// Runs frames until the map tap view lists a container matching which, then returns the
        /// first match; the view is looked up once and its list is re-checked by the predicate on
        /// every RunUntil step.
        /// </summary>
        private static TapContainer Bubble(StartedGame game, Func<TapContainer, bool> which)
        {
            MapTapView mapTap = StartedGame.View<MapTapView>();
            game.RunUntil(() => mapTap.MapObjectToEffectList.Any(which), 1300);
            return mapTap.MapObjectToEffectList.First(which);
        }

        // a player past the tutorial who owns these artifacts (the first shown in exhibit 1 if display); no thief and no trend match for long
        private static StartedGame Museum(bool display, params int[] artifactIds)
        {
            StartedGame game = StartedGame.PastTutorial();
            game.UserService.NextThiefRemainTime = 10000f;
            game.UserService.CurrentMapTrend.CurrentTrend = "Science";
            game.UserService.CurrentMapTrend.TrendRemainTime = 10000f;
            foreach (int artifactId in artifactIds)
            {
                game.Logic.ArtifactController.GainArtifact(artifactId);
            }
            // Museum(false) with no ids is allowed, but display needs at least one id, since
            // artifactIds[0] would otherwise throw IndexOutOfRangeException.
            if (display)
            {
                game.Logic.ArtifactController.SetArtifact(1, artifactIds[0]);
            }
            return game;
        }

        [Fact]
        public void TappingFilledBubblesPaysCoinsAndGemsAndRestartsTheCooldown()
        {
            using (StartedGame game = Museum(true, 1))
            {
                ((TapEffect)Bubble(game, x => x.DecorationType == "fountain").Effect).OnClicked();
                // The fountain's bubble pays one gem; the test waits for it instead of checking
                // right after the click.
                game.RunUntil(() => game.UserService.UserGem == 1);

                long coins = game.UserService.UserCoin;
                ((TapEffect)Bubble(game, x => x.ExhibitId == 1 && x.RewardValue == 10).Effect).OnClicked();
                // Coins are unchanged right after the tap, so the payout arrives on later frames,
                // and the wait below expects exactly 10 more.
                Assert.Equal(coins, game.UserService.UserCoin);
                game.RunUntil(() => game.UserService.UserCoin == coins + 10);
                // With precision 0 both values are rounded to whole numbers before comparing, so a
                // saved remaining cooldown of about 9.5 to 10.5 passes.
                Assert.Equal(10f, StartedGame.Saved<float>("select tap_cooldown_remain_time from user_map_artifact where exhibit_index = 1"), 0);
            }
        }

        [Fact]
        public void PlacingAndSwappingAnArtifactSavesBothRowsAndChangesTheIncome()
        {
            // Both artifacts are owned but none is displayed; the loop first places artifact 1,
            // then swaps it for 5, closing each view and waiting for it to go before the next
            // pass.
            using (StartedGame game = Museum(false, 1, 5))
            {
                foreach (int pick in new[] { 1, 5 })
                {
                    StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                    // The first element of the manage list is the one tied to exhibit 1, as the
                    // saved row checked after the loop shows.
                    game.Shown<MuseumManageView>().ElementList[0].OnArtifactClicked();
                    game.Shown<ArtifactSwapView>().ArtifactSlotList.First(x => x.UserArtifact.Id == pick).OnButtonClick();
                    game.RunUntil(() => StartedGame.View<ArtifactSwapView>() == null);
                    game.Shown<MuseumManageView>().OnClose();
                    game.RunUntil(() => StartedGame.View<MuseumManageView>() == null);
                }

                Assert.Equal(5, StartedGame.Saved<int>("select artifact_id from user_map_artifact where exhibit_index = 1"));
                Assert.Equal("Idle", StartedGame.Saved<string>("select state from user_artifact where artifact_id = 1"));
                Assert.Equal("Display", StartedGame.Saved<string>("select state from user_artifact where artifact_id = 5"));
                // The exhibit's bubble maximum now follows artifact 5: 15, where artifact 1 paid
                // 10 in the tap test.
                Assert.Equal(15, Bubble(game, x => x.ExhibitId == 1).RewardValueMax);
            }
        }

        [Fact]
        public void TheCollectionListsOwnedAndUnownedArtifactsAndDetailsMarkANewOneSeen()
        {
            // Artifact 3 is gained on top of artifacts 1 and 2 that the player owns after the
            // skip, so group 1 of the collection shows seven cells with those three owned.
            using (StartedGame game = Museum(false, 3))
            {
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                game.Shown<MuseumManageView>().OnCollectionButtonClicked();
                ArtifactCollectionView collection = game.Shown<ArtifactCollectionView>();
                CollectionCell[] cells = collection.CollectionDict[1].CellList.ToArray();
                Assert.Equal(7, cells.Length);
                // Assert.Equal compares the sequences in order, so the owned cells must also be
                // listed as 1, 2, 3.
                Assert.Equal(new[] { 1, 2, 3 }, cells.Where(x => x.Data.IsOwned).Select(x => x.Data.Id));

                collection.OnElementClicked(cells.First(x => x.Data.Id == 3));
                Assert.NotNull(game.Shown<ArtifactInfoView>());
                // Opening the details clears is_new, and the saved row is already false without
                // running any frames.
                Assert.False(StartedGame.Saved<bool>("select is_new from user_artifact where artifact_id = 3"));
            }
        }

        [Fact]
        public void UpgradingADisplayedArtifactCostsCoinsAndRaisesItsIncomeOrOffersTheShop()
        {
            using (StartedGame game = Museum(true, 1))
            {
                game.Cheat(1, -1350); // 150 of the skip's coins left
                // Waits until exhibit 1's bubble has a base of 5, so the bubble is partly filled
                // when the upgrade happens; the cooldown range below depends on this.
                Bubble(game, x => x.ExhibitId == 1 && x.RewardValueBase == 5);
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                MuseumManageElementView element = game.Shown<MuseumManageView>().ElementList[0];
                element.OnUpgradeClicked();
                // Worked through: 150 coins minus a 100-coin upgrade leaves 50, level 1 becomes 2,
                // and the tap value becomes 20.
                Assert.Equal(50, game.UserService.UserCoin);
                Assert.Equal(2, StartedGame.Saved<int>("select user_level from user_artifact where artifact_id = 1"));
                Assert.Equal(20, game.Logic.ArtifactController.GetUserArtifact(1).ArtifactTapValue);
                Assert.InRange(game.Logic.ArtifactController.GetUserMapArtifact(1).TapCooldownRemainTime, 6.5f, 8f); // the 5 coins filled stay

                element.OnUpgradeClicked();
                // A second upgrade is unaffordable with 50 coins: the popup opens and neither
                // coins nor level change.
                Assert.NotNull(game.Shown<NotEnoughCurrencyPopup>());
                Assert.Equal(50, game.UserService.UserCoin);
                Assert.Equal(2, game.Logic.ArtifactController.GetUserArtifact(1).UserLevel);
            }
        }

        [Fact]
        public void BuyingADecorationSpendsItsCurrencyAndDisplaysItWhileADefaultStaysFree()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Decoration);
                // Coins stay at 1000 on both passes: buying decoration 6 takes 500 of the skip's
                // 1500, and going back to default decoration 1 costs nothing.
                foreach (int decorationId in new[] { 6, 1 })
                {
                    game.Shown<DecorationView>().DecorationSlotList.First(x => x.UserDecoration.Type == "interior").OnButtonClick();
                    game.Shown<DecorationSwapView>().DecorationSlotList.First(x => x.UserDecoration.Id == decorationId).OnButtonClick();
                    game.RunUntil(() => StartedGame.View<DecorationSwapView>() == null);
                    Assert.Equal(1000, game.UserService.UserCoin);
                    Assert.Equal(decorationId, StartedGame.Saved<int>("select decoration_id from user_map_deco_config where layout_id = 1 and type = 'interior'"));
                    Assert.Equal(decorationId, game.Logic.MapController.TriggerLoadInterior.DecorationId);
                }
                // Swapping decoration 6 out leaves it owned but Idle.
                Assert.Equal("Idle", StartedGame.Saved<string>("select state from user_decoration where decoration_id = 6"));
            }
        }

        [Fact]
        public void AMuseumUpgradeCostsItsPriceInItsCurrencyAndRaisesWhatDependsOnIt()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Upgrade);
                MuseumUpgradeView upgrades = game.Shown<MuseumUpgradeView>();
                Func<int, UpgradeElementView> element = id => upgrades.UpgradeList.First(x => x.UserMuseumUpgrade.MuseumUpgradeId == id);
                element(1).OnUpgradeClicked();
                element(2).OnUpgradeClicked();
                // Upgrades 1 and 2 together spend all 1500 coins the skip leaves.
                Assert.Equal(0, game.UserService.UserCoin);
                Assert.Equal(2, StartedGame.Saved<int>("select user_level from user_museum_upgrade where user_museum_upgrade_id = 1"));
                // Block 3 now reports exhibit 6, as in the map test where upgrade 1 alone unlocks
                // exhibit 6, and the entrance booth's bubble maximum rises to 20.
                Assert.Equal(6, game.Logic.MapController.GetUserMuseumBlock(3).ExhibitIndex);
                Assert.Equal(20, Bubble(game, x => x.DecorationType == "entrance_booth").RewardValueMax);
                Assert.False(element(2).BtnUpgrade.gameObject.activeSelf);

                element(4).OnUpgradeClicked();
                // With no coins left, upgrade 4 only opens the popup and stays at level 1.
                Assert.NotNull(game.Shown<NotEnoughCurrencyPopup>());
                Assert.Equal(1, element(4).UserMuseumUpgrade.UserLevel);
            }
        }

        [Fact]
        public void SwipingMovesBetweenUnlockedBlocksAndTapsAndTabsActOnTheBlockInView()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                HUDView hud = StartedGame.View<HUDView>();
                // A swipe sends begin, drag and end with the same point, a third of the screen
                // width to one side; with integer division, a 1920-wide screen gives x = -640 for
                // direction -1.
                Action<int> swipe = direction =>
                {
                    PointerEventData data = new PointerEventData { position = new Vector2(direction * Screen.width / 3, 0) };
                    hud.UISwipeView.OnBeginDrag(data);
                    hud.UISwipeView.OnDrag(data);
                    hud.UISwipeView.OnEndDrag(data);
                };
                swipe(-1);
                swipe(-1);
                swipe(-1);
                // Three swipes with direction -1 move the view from block 0 to block 3, so each
                // such swipe raises the index by one.
                Assert.Equal(3, game.Logic.SwipeController.CurrentIndex);
                // Tapping the decoration of block 3 opens the museum upgrade view, which is closed
                // before going on.
                hud.UITapView.OnDecorationClicked();
                game.Shown<MuseumUpgradeView>().OnClose();
                game.RunUntil(() => StartedGame.View<MuseumUpgradeView>() == null);

                // Each swipe back moves one block toward 0, and tapping that block's decoration
                // must put a Cooldown container for it in the tap list: fountain, then gift shop,
                // then entrance booth.
                foreach (string decoration in new[] { "fountain", "gift_shop", "entrance_booth" })
                {
                    swipe(1);
                    hud.UITapView.OnDecorationClicked();
                    Assert.Contains(StartedGame.View<MapTapView>().MapObjectToEffectList, x => x.DecorationType == decoration && x.Type == TapContainer.TapType.Cooldown);
                }
                Assert.Equal(0, game.Logic.SwipeController.CurrentIndex);
                hud.OnTabClicked(HomeBar.TabType.Artifact);
                Assert.NotNull(game.Shown<MuseumManageView>());
            }
        }

        [Fact]
        public void TheTrendChangesAfterItsTimeAndAMatchingArtifactEarnsTheTrendBonus()
        {
            // Artifact 1 is shown and artifact 2 is owned; the trend timer is cut to one second so
            // the trend leaves Science within the run.
            using (StartedGame game = Museum(true, 1, 2))
            {
                game.UserService.CurrentMapTrend.TrendRemainTime = 1f;
                game.RunUntil(() => game.Logic.TrendController.CurrentTrend != "Science");
                string trend = game.Logic.TrendController.CurrentTrend;
                // A new trend comes with a fresh timer between 290 and 600 seconds, and it is also
                // written to the layout's trend row.
                Assert.InRange(game.Logic.TrendController.TrendRemainTime, 290f, 600f);
                Assert.Equal(trend, StartedGame.Saved<string>("select current_trend from user_map_trend where layout_id = 1"));

                // Artifact 2 is chosen when the new trend is Fantasy and artifact 1 otherwise, so
                // the exhibit holds the artifact the test expects to match the trend.
                game.Logic.ArtifactController.SetArtifact(1, trend == "Fantasy" ? 2 : 1);
                Assert.Equal(trend, game.Logic.MapController.GetUserMuseumBlock(1).TriggerTrendEffect);
                TapContainer bubble = Bubble(game, x => x.ExhibitId == 1 && x.RewardValueBase == 10);
                // Worked through: the bubble's base of 10 is paid as 20 with the trend bonus, and
                // the bubble names the trend that gave it.
                Assert.Equal(20, bubble.RewardValue);
                Assert.Equal(trend, bubble.TriggerTrendBonus);
            }
        }

        [Fact]
        public void NewArtifactsAndCaretakersLightTheirBadgesUntilEachIsViewed()
        {
            using (StartedGame game = Museum(false)) // the skip's artifacts 1 and 2 and caretaker 1 are new
            {
                HUDView hud = StartedGame.View<HUDView>();
                hud.HomeBar.BtnHome.onClick.Invoke(); // the home button swaps the bar to its other group of tabs
                // The bar swap is animated, so the test waits for bar 0 to shrink to zero scale
                // and then expects bar 1 at full scale.
                game.RunUntil(() => hud.HomeBar.BarArray[0].transform.localScale == Vector3.zero);
                Assert.Equal(Vector3.one, hud.HomeBar.BarArray[1].transform.localScale);
                hud.OnTabClicked(HomeBar.TabType.Caretaker);
                CaretakerCollectionView caretakers = game.Shown<CaretakerCollectionView>();
                Assert.True(caretakers.NotifyIcon.gameObject.activeSelf);
                caretakers.OnElementClicked(caretakers.CellList.First(x => x.Data.CaretakerId == 1));
                Assert.False(caretakers.NotifyIcon.gameObject.activeSelf);
                Assert.False(StartedGame.Saved<bool>("select is_new from user_caretaker where caretaker_id = 1"));

                StartedGame.View<CaretakerInfoView>().Back();
                caretakers.OnClose();
                game.RunUntil(() => StartedGame.View<CaretakerCollectionView>() == null);
                hud.OnTabClicked(HomeBar.TabType.Artifact);
                MuseumManageView museum = game.Shown<MuseumManageView>();
                // The manage view's badge is still lit because artifacts 1 and 2 are new.
                Assert.True(museum.NotifyIcon.gameObject.activeSelf);
                museum.OnCollectionButtonClicked();
                ArtifactCollectionView collection = game.Shown<ArtifactCollectionView>();
                foreach (int artifactId in new[] { 1, 2 })
                {
                    // The collection badge is still on before each view, so after artifact 1 alone
                    // it stays lit for artifact 2; only after both are seen do both badges go out.
                    Assert.True(collection.NotifyIcon.gameObject.activeSelf);
                    collection.OnElementClicked(collection.CollectionDict[1].CellList.First(x => x.Data.Id == artifactId));
                    game.Shown<ArtifactInfoView>().OnCrossButtonClicked();
                    game.RunUntil(() => StartedGame.View<ArtifactInfoView>() == null);
                }
                Assert.False(collection.NotifyIcon.gameObject.activeSelf);
                Assert.False(museum.NotifyIcon.gameObject.activeSelf);
            }
        }

        [Fact]
        public void EscapeClosesTheTopPopupThenGoesBackFromTheView()
        {
            using (StartedGame game = Museum(false, 1))
            {
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                game.Shown<MuseumManageView>().ElementList[0].OnArtifactClicked();
                game.Shown<ArtifactSwapView>();
                // One press is a frame with Escape held and then a frame after its release.
                Action escape = () =>
                {
                    Input.PressKey(KeyCode.Escape);
                    EnginePlayer.RunFrame();
                    Input.ReleaseKey(KeyCode.Escape);
                    EnginePlayer.RunFrame();
                };
                // The first press closes only the swap view on top; the manage view is still
                // shown, and the second press closes it, leaving the HUD.
                escape();
                game.RunUntil(() => StartedGame.View<ArtifactSwapView>() == null);
                game.Shown<MuseumManageView>();
                escape();
                game.RunUntil(() => StartedGame.View<MuseumManageView>() == null);
                Assert.NotNull(StartedGame.View<HUDView>());
            }
        }

        [Fact]
        public void TheMapOpensTheBlocksOfAMuseumLevelAndReportsWhatIsPlacedInThem()
        {
            using (StartedGame game = Museum(false, 2))
            {
                IMapController map = game.Logic.MapController;
                // Of the six blocks of the level, only the fourth starts locked.
                Assert.Equal(new[] { true, true, true, false, true, true }, map.TriggerLoadMuseum.Select(x => x.IsUnlocked));
                Assert.Equal(2, game.UserService.MapActionLookupDict[5].Count); // exhibits 1 and 5

                // Museum upgrade 1 unlocks every block, makes five blocks swipable, adds a third
                // entry to exhibit 5's lookup list and saves exhibit 6 as unlocked.
                game.Logic.MuseumUpgradeController.Upgrade(1);
                Assert.All(map.TriggerUpdateMuseumLayout, x => Assert.True(x.IsUnlocked));
                Assert.Equal(5, ((SwipeController)game.Logic.SwipeController).SwipableBlockCount);
                Assert.Equal(3, game.UserService.MapActionLookupDict[5].Count);
                Assert.True(StartedGame.Saved<bool>("select is_unlocked from user_map_artifact where exhibit_index = 6"));

                // Putting artifact 2 into the new exhibit 6 updates the map trigger, marks block 3
                // as holding an artifact and adds a tap artifact for 6 to the map view.
                game.Logic.ArtifactController.SetArtifact(6, 2);
                Assert.Equal(6, map.TriggerLoadMapArtifact.ExhibitIndex);
                Assert.True(map.GetUserMuseumBlock(3).HasArtifact);
                Assert.NotNull(StartedGame.View<MapView>().MapTapArtifactDict[6]);

                // Decoration 7 is unlocked, then set as the lights decoration; every lights slot
                // in the updated layout must then carry it.
                game.Logic.DecorationController.UnlockDecoration(7);
                game.Logic.DecorationController.SetDecoration("lights", 7);
                Assert.Equal("lights", map.TriggerLoadMapDecoration.Type);
                Assert.All(map.TriggerUpdateMuseumLayout.SelectMany(x => x.SlotList).Where(x => x.MapSlot.DecoType == "lights"), x => Assert.Equal(7, x.Decoration.DecorationId));
            }
        }

        [Fact]
        public void AnArtifactTakenFromItsExhibitLeavesItEmptyAndItsBubbleGoes()
        {
            using (StartedGame game = Museum(true, 1))
            {
                // Waits for exhibit 1's bubble first, so the test can see it go.
                Bubble(game, x => x.ExhibitId == 1);
                game.Logic.ArtifactController.UnsetArtifact(1); // as a thief takes it
                Assert.Equal(0, StartedGame.Saved<int>("select artifact_id from user_map_artifact where exhibit_index = 1"));
                Assert.Equal("Idle", StartedGame.Saved<string>("select state from user_artifact where artifact_id = 1"));
                Assert.False(game.Logic.MapController.GetUserMuseumBlock(1).HasArtifact);
                // A fixed 60 frames are run instead of waiting on a condition, so the bubble must
                // be gone once that span ends.
                for (int i = 0; i < 60; i++)
                {
                    EnginePlayer.RunFrame();
                }
                Assert.DoesNotContain(StartedGame.View<MapTapView>().MapObjectToEffectList, x => x.ExhibitId == 1);
            }
        }
    }
}
