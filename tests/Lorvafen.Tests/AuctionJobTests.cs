using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using Melsatra.Data;
using UnityEngine;

namespace Lorvafen.Tests
{
    /// <summary>
    /// Each test starts a game past the tutorial: 1500 coins and two owned artifacts from the skip,
    /// and one auction (id 1) in the list. The game is disposed at the end of its using block.
    /// </summary>
    public class AuctionJobTests
    {
        [Fact]
        public void EnteringStartsTheCooldownGemsRushItAndThePoolShowsItsItems()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                AuctionPreviewArtController auction = Enter(game);
                int shownArtifact = (int)auction.CurrentAuction.CurrentItem.AuctionItemValue;
                // The order of the pool is not checked, only that ids 3, 4 and 5 each appear once.
                Assert.Equal(new[] { 3, 4, 5 }, auction.CurrentAuction.AuctionItemList.Select(x => (int)x.AuctionItemValue).OrderBy(id => id)); // each pool item once
                IUserAuction userAuction = game.Logic.AuctionHouseController.GetUserAuctionList()[0];
                // Entering starts a cooldown of about 600 s. The frames spent entering and
                // previewing take it just below that, so the check has a 10 s margin.
                Assert.InRange(userAuction.RemainTime, 590f, 600f);
                Leave(game);
                Answer(game, p => p.OnBtnYesClicked()); // "you got nothing"
                game.RunUntil(() => StartedGame.View<HUDView>() != null);

                // 25 gems pay the 20-gem rush and leave the 5 checked below.
                game.UserService.GainCurrency(Currency.Gem, 25);
                AuctionEntryView entry = OpenEntry(game);
                entry.OnEnterAuctionClicked(entry.ElementList[0].UserAuction);
                Answer(game, p => p.OnBtnYesClicked());
                Assert.Equal(5, game.UserService.UserGem); // gem_to_time: up to 86400 s for 20 gems
                Assert.Equal(0f, userAuction.RemainTime);

                // Owning exactly artifact 4 lets the pool show which of its cells are owned.
                game.Logic.ArtifactController.GainArtifact(4, "Request", 0);
                entry.OnAuctionInfoClicked(1);
                AuctionPoolView pool = game.Shown<AuctionPoolView>();
                List<CollectionCell> cells = pool.CollectionDict.Values.SelectMany(g => g.CellList).ToList();
                Assert.Equal(new[] { 3, 4, 5 }, cells.Select(c => c.Data.Id).OrderBy(id => id));
                Assert.Equal(new[] { 4 }, cells.Where(c => c.Data.IsOwned).Select(c => c.Data.Id));
                // The cell of the artifact shown in the auction opens its info view.
                pool.OnElementClicked(cells.First(c => c.Data.Id == shownArtifact));
                game.Shown<ArtifactInfoView>();
            }
        }

        [Fact]
        public void RushWithoutGemsOpensTheShopPopupAndAShortCooldownCostsTheFirstTier()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                IUserAuction userAuction = game.Logic.AuctionHouseController.GetUserAuctionList()[0];
                ((UserAuction)userAuction).RemainTime = 30f;
                AuctionEntryView entry = OpenEntry(game);
                entry.OnEnterAuctionClicked(userAuction);
                Answer(game, p => p.OnBtnYesClicked());
                // With no gems the rush is refused, the shop popup opens and the cooldown keeps
                // running.
                game.Shown<NotEnoughCurrencyPopup>();
                Assert.True(userAuction.RemainTime > 0f);

                game.UserService.GainCurrency(Currency.Gem, 1);
                entry.OnEnterAuctionClicked(userAuction);
                Answer(game, p => p.OnBtnYesClicked());
                Assert.Equal(0, game.UserService.UserGem);
                Assert.Equal(0f, userAuction.RemainTime);
            }
        }

        [Fact]
        public void EachCooldownThatRunsOutLightsTheAuctionTabAndIsSavedAsEnded()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                UserAuction userAuction = (UserAuction)game.Logic.AuctionHouseController.GetUserAuctionList()[0];
                // The notify badge on the HUD's auction tab.
                GameObject badge = StartedGame.View<HUDView>().HomeBar.TabArray.First(t => t.TabType == HomeBar.TabType.Auction).NotifyIcon.gameObject;
                // This runs twice, so the badge must light for a later cooldown too, not just the
                // first.
                for (int cooldown = 0; cooldown < 2; cooldown++)
                {
                    Enter(game);
                    Leave(game);
                    Answer(game, p => p.OnBtnYesClicked()); // "you got nothing"
                    game.RunUntil(() => StartedGame.View<HUDView>() != null);
                    userAuction.RemainTime = 1f; // instead of auction.cooldown_time
                    // 1 s is 60 frames at 1/60 s a frame, so a 120-frame cap leaves a second to
                    // spare.
                    game.RunUntil(() => badge.activeSelf, 120);
                    // The ended cooldown is saved as 0 in the user database.
                    Assert.Equal(0f, StartedGame.Saved<float>("select remain_time from user_auction where auction_id = 1"));
                }
            }
        }

        [Fact]
        public void WinningABidSpendsItsCoinsAndTheArtifactIsOwned()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Enough coins that the player can always outbid the NPCs.
                game.UserService.GainCurrency(Currency.Coin, 100000);
                AuctionPreviewArtController auction = Enter(game);
                // A genuine item, so the won artifact ends up owned.
                PreviewUntil(game, auction, false);
                int artifactId = (int)auction.CurrentAuction.CurrentItem.AuctionItemValue;
                StartedGame.View<ArtifactPhotoPopup>().OnStartAuctionClicked();
                long price = WinItem(game, auction);
                // After a sale, either the next item's curtain opens or an auction event shows
                // first.
                game.RunUntil(() => auction.CurrentAuction.State == AuctionState.CurtainOpen || StartedGame.View<AuctionEventView>() != null); // the next item
                Assert.Null(auction.CurrentAuction.HighestBidder);
                Assert.False(auction.CurrentAuction.IsPlayerHighestBid); // the bid button is for this item again
                if (StartedGame.View<AuctionEventView>() != null)
                {
                    StartedGame.View<AuctionEventView>().OnDeclineClicked();
                    game.Shown<AuctionEventResultView>().OnClose();
                    game.Shown<AuctionHUDView>();
                }
                Leave(game);

                game.Shown<AuctionResultView>();
                // Example: with a winning price of 2400 the player has 1500 + 100000 − 2400 =
                // 99100 coins.
                Assert.Equal(1500 + 100000 - price, game.UserService.UserCoin);
                using (SQLiteConnection connection = new SQLiteConnection(LORVAFEN.Common.GetFilePath("user.gamedata")))
                {
                    // Exactly one owned row, marked as bought at auction for the price paid.
                    Assert.Equal(1, connection.ExecuteScalar<int>("select count(*) from user_artifact where artifact_id = ? and is_owned = 1 and obtain_method = 'Auction' and purchase_price = ?", artifactId, price));
                }
            }
        }

        [Fact]
        public void ABidWithoutTheCoinsOpensTheShopPopupAndPausesTheAuction()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.Cheat(1, -1500); // the skip's coins spent
                AuctionPreviewArtController auction = Enter(game);
                StartedGame.View<ArtifactPhotoPopup>().OnStartAuctionClicked();
                // A bid counts only once bidding is open.
                game.RunUntil(() => auction.CanPlaceBid);
                StartedGame.View<AuctionHUDView>().OnBidClicked();
                NotEnoughCurrencyPopup popup = game.Shown<NotEnoughCurrencyPopup>();
                // The shop popup holds the auction paused until it is closed.
                Assert.True(auction.IsPaused);
                Assert.False(auction.CurrentAuction.IsPlayerHighestBid);
                popup.OnBtnClosePopup();
                Assert.False(auction.IsPaused);
            }
        }

        [Fact]
        public void NpcQuipsLastTheirOwnTimeAndTrendMatchesMakeNpcsKeener()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                AuctionPreviewArtController auction = Enter(game);
                StartedGame.View<ArtifactPhotoPopup>().OnStartAuctionClicked();
                Assert.Equal(AuctionState.NpcQuip, auction.CurrentAuction.State);
                int frames = 0;
                // ++frames < 0 is always false, so it never ends the wait. It only counts the
                // frames the quip lasts.
                game.RunUntil(() => auction.CurrentAuction.State != AuctionState.NpcQuip || ++frames < 0);
                // 2 s at 60 frames a second is 120 frames, ±5 for the frames around the state
                // change.
                Assert.InRange(frames, 115, 125); // auction_config.npc_quip_time: 2 s

                AuctionConfig config = auction.AuctionConfig;
                // Both calls differ only in the trend flag, so their difference is the trending
                // factor alone.
                int trendMatch = auction.CalculateDecisiveness(100, 1, 1000, 100, 40, true, config.TrendingFactor, config.CurrentBidFactor, config.BidAmountFactor);
                int noMatch = auction.CalculateDecisiveness(100, 1, 1000, 100, 40, false, config.TrendingFactor, config.CurrentBidFactor, config.BidAmountFactor);
                Assert.Equal(10, trendMatch - noMatch); // auction_config.trending_factor
            }
        }

        [Fact]
        public void EachItemLetGoByHasItsOwnPreviewADeclinedEventCostsNothingAndNothingIsBought()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                AuctionPreviewArtController auction = Enter(game);
                // The pool has three items, and each is let go by in turn.
                for (int item = 0; item < 3; item++)
                {
                    // Each item's preview timer starts full. The 0.1 s margin covers about 6
                    // frames.
                    Assert.InRange(auction.PreviewRemainTime, auction.PreviewTime - 0.1f, auction.PreviewTime);
                    // 12000 frames is 200 s at 1/60 s a frame.
                    game.RunUntil(() => auction.CurrentAuction == null || StartedGame.View<AuctionEventView>() != null
                        || (auction.CurrentAuction.CurrentItemIndex > item && auction.CurrentAuction.State == AuctionState.PreviewArtifact), 12000);
                    if (StartedGame.View<AuctionEventView>() != null)
                    {
                        StartedGame.View<AuctionEventView>().OnDeclineClicked(); // auction_event_outcome: Decline, Nothing
                        game.Shown<AuctionEventResultView>().OnClose();
                        game.RunUntil(() => auction.CurrentAuction.State == AuctionState.PreviewArtifact);
                    }
                }

                Answer(game, p => p.OnBtnYesClicked()); // "you got nothing"
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                Assert.Equal(1500, game.UserService.UserCoin);
                Assert.Equal(2, game.Logic.ArtifactController.GetUserOwnedArtifactCount()); // the skip's
            }
        }

        [Fact]
        public void AcceptingTheAuctionEventGivesItsCoinsAndTheAuctionGoesOn()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                AuctionPreviewArtController auction = Enter(game);
                // 24000 frames is 400 s.
                game.RunUntil(() => StartedGame.View<AuctionEventView>() != null, 24000); // items let go by, each as long as the bidders bid
                StartedGame.View<AuctionEventView>().OnAcceptClicked(); // auction_event.success_chance 1
                Assert.Equal(1500 + 50, game.UserService.UserCoin); // 5 coins x 10^museum level
                game.Shown<AuctionEventResultView>().OnClose();
                game.Shown<AuctionHUDView>();
                // Once the event is closed, the auction goes on with the next item's intro.
                game.RunUntil(() => auction.CurrentAuction.State == AuctionState.Intro);
            }
        }

        [Fact]
        public void AFakeWonIsListedAndAVideoGivesItsCoinsBack()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.UserService.GainCurrency(Currency.Coin, 100000);
                AuctionResultView result = WinAFake(game);
                Assert.True(result.ElementList[0].BtnInfo.gameObject.activeSelf); // until the row is checked
                result.ElementList[0].OnInfoClicked();
                game.Shown<ArtifactFakePopup>().OnCrossButtonClicked();
                game.Shown<AuctionResultView>();
                // BtnDone becomes interactable only once every row has been checked.
                game.RunUntil(() => result.BtnDone.Button.interactable); // the rows are checked one by one
                // The fake is the only row left shown as a fake.
                Assert.Single(result.ElementList, e => e.gameObject.activeSelf && e.UserAuctionItem.IsFake);
                // The fake's price has been spent.
                Assert.True(game.UserService.UserCoin < 101500);

                result.OnRecoveryButtonClicked();
                Answer(game, p => p.OnBtnNoClicked()); // the free video
                // 1500 + 100000: the video gives back the whole price.
                Assert.Equal(101500, game.UserService.UserCoin);
                // A recovered fake does not count as an owned artifact.
                Assert.Equal(2, game.Logic.ArtifactController.GetUserOwnedArtifactCount()); // the skip's
                result.OnDoneButtonClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
            }
        }

        [Fact]
        public void LeavingWithAFakeOffersRecoveryForGemsAndAsksForGemsWhenShort()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.UserService.GainCurrency(Currency.Coin, 100000);
                AuctionResultView result = WinAFake(game);
                game.RunUntil(() => result.BtnDone.Button.interactable);
                long price = result.ElementList[0].UserAuctionItem.PurchasePrice;
                result.OnDoneButtonClicked();
                Answer(game, p => p.OnBtnNoClicked()); // recover
                Answer(game, p => p.OnBtnYesClicked()); // for gems, without any
                game.UserService.GainCurrency(Currency.Gem, 3);
                // Closing the shop popup goes back to the confirm popup, so the gem choice can be
                // made again.
                game.Shown<NotEnoughCurrencyPopup>().OnBtnClosePopup();
                Answer(game, p => p.OnBtnYesClicked());
                // (price + 999) / 1000 rounds up: a price of 2001 to 3000 costs 3 gems and leaves
                // none.
                Assert.Equal(3 - (price + 999) / 1000, game.UserService.UserGem); // gem_to_coin: a gem per 1000 coins
                // The recovery gives back the whole price of the fake.
                Assert.Equal(101500, game.UserService.UserCoin);
                result.OnDoneButtonClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
            }
        }

        /// <summary>
        /// Taps a button on the confirm popup that is showing.
        /// </summary>
        private static void Answer(StartedGame game, Action<ConfirmPopup> tap)
        {
            tap(game.Shown<ConfirmPopup>());
        }

        private static AuctionEntryView OpenEntry(StartedGame game)
        {
            StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Auction);
            // The entry view's elements can be used only once it is no longer busy.
            game.RunUntil(() => StartedGame.View<AuctionEntryView>() != null && !StartedGame.View<AuctionEntryView>().IsBusy());
            return StartedGame.View<AuctionEntryView>();
        }

        /// <summary>
        /// Enters the first auction in the list and waits until its first item is being previewed.
        /// </summary>
        private static AuctionPreviewArtController Enter(StartedGame game)
        {
            AuctionEntryView entry = OpenEntry(game);
            entry.OnEnterAuctionClicked(entry.ElementList[0].UserAuction);
            AuctionPreviewArtController auction = (AuctionPreviewArtController)game.Logic.AuctionController;
            game.RunUntil(() => auction.CurrentAuction.State == AuctionState.PreviewArtifact);
            return auction;
        }

        /// <summary>
        /// Pauses the auction and confirms leaving it.
        /// </summary>
        private static void Leave(StartedGame game)
        {
            StartedGame.View<AuctionHUDView>().OnPauseClicked();
            Answer(game, p => p.OnBtnYesClicked());
        }

        /// <summary>Pages the photo popup's previews until one that is (or is not) a fake shows.</summary>
        private static void PreviewUntil(StartedGame game, AuctionPreviewArtController auction, bool fake)
        {
            while (auction.TriggerUpdatePreview.IsFake != fake)
            {
                // Each arrow press shows another preview. The wait lets its preview state settle
                // before IsFake is read again.
                StartedGame.View<ArtifactPhotoPopup>().OnRightArrowClicked();
                game.RunUntil(() => auction.CurrentAuction.State == AuctionState.PreviewArtifact);
            }
        }

        /// <summary>Bids whenever outbid until the current item is sold; returns what the player paid.</summary>
        private static long WinItem(StartedGame game, AuctionPreviewArtController auction)
        {
            int item = auction.CurrentAuction.CurrentItemIndex;
            game.RunUntil(() =>
            {
                // The player bids only when outbid, never against their own highest bid.
                if (auction.CanPlaceBid && !auction.CurrentAuction.IsPlayerHighestBid)
                {
                    StartedGame.View<AuctionHUDView>().OnBidClicked();
                }

                return auction.CurrentAuction.CurrentItemIndex > item;
            }, 30000);
            Assert.Equal(AuctionState.Sold, auction.CurrentAuction.State);
            Assert.True(auction.CurrentAuction.IsPlayerHighestBid);
            // What the player paid for the item just sold.
            return auction.CurrentAuction.PlayerSpendCoin;
        }

        /// <summary>
        /// Wins a fake item and leaves, ending on the result view.
        /// </summary>
        private static AuctionResultView WinAFake(StartedGame game)
        {
            AuctionPreviewArtController auction = Enter(game);
            PreviewUntil(game, auction, true);
            StartedGame.View<ArtifactPhotoPopup>().OnStartAuctionClicked();
            WinItem(game, auction);
            Leave(game);
            return game.Shown<AuctionResultView>();
        }
    }
}
