/*
 * Drives the tutorial and the view manager through a started game: walking every tutorial step by
 * taps, closing stacked popups and then using the back button, resuming a half-finished tutorial,
 * and opening each screen and popup once. The helpers act inside RunUntil's predicate, so each tap
 * lands between frames and the wait ends as soon as the awaited state appears. Thrown gathers
 * exceptions from the frame loop, and the tests that use it fail if any were caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using static LORVAFEN.Views.Popup;

namespace Lorvafen.Tests
{
    public class TutorialAndViewsTests
    {
        private static T Showing<T>() where T : Component
        {
            T view = StartedGame.View<T>();
            // FindObjectOfType can return an object of a derived type; the exact-type check keeps
            // a derived view from being taken for its base type and tapped as one.
            return view != null && view.GetType() == typeof(T) ? view : null;
        }

        /// <summary>Runs frames, tapping through the dialogues and cutscene lines on screen, until done.</summary>
        private static void TapDialoguesUntil(StartedGame game, Func<bool> done, int maxFrames = 3000)
        {
            // RunUntil calls this predicate before each frame and once more in its final assert,
            // so each pass taps whatever dialogue or cutscene line is up and then checks done.
            game.RunUntil(() =>
            {
                Showing<DialoguePopup>()?.OnScreenClicked();
                Showing<ThiefCutsceneView>()?.OnScreenClicked();
                return done();
            }, maxFrames);
        }

        /// <summary>Taps the button the tooltip points at, once it points (dialogues on the way tapped through).</summary>
        private static void TapTooltip(StartedGame game)
        {
            // The tap waits until no dialogue covers the tooltip and its container and click area
            // are active and the click area is interactable, so it cannot land before the tooltip
            // is ready.
            TapDialoguesUntil(game, () => Showing<TutorialTooltipPopup>() is TutorialTooltipPopup p && Showing<DialoguePopup>() == null
                && p.TooltipContainer.gameObject.activeSelf && p.BtnClickArea.gameObject.activeSelf && p.BtnClickArea.interactable);
            Showing<TutorialTooltipPopup>().OnTargetButtonClicked();
        }

        [Fact]
        public void NewPlayerWalksTheTutorialToItsEndByTheTapsEachStepAsksFor()
        {
            // Thrown is subscribed before the game starts and disposed after it, since using
            // blocks dispose in reverse order, so exceptions during start-up and quit are caught
            // as well.
            using (Thrown thrown = new Thrown())
            using (StartedGame game = new StartedGame())
            {
                UserService user = game.UserService;
                HUDView hud = StartedGame.View<HUDView>();

                // intro, character, the pan over the museum, the coin gift
                TapDialoguesUntil(game, () => Showing<SelectCharacterView>() is SelectCharacterView v && !v.UIAnimation.IsPlaying);
                Showing<SelectCharacterView>().OnFemaleCharacterClicked();
                Showing<SelectCharacterView>().OnOkayClicked();
                TapDialoguesUntil(game, () => Showing<MassGainCoinPopup>() != null);
                // The coin total is still 0 when the gift popup appears and 1000 once the next
                // tooltip shows, so the gift is credited in between.
                Assert.Equal(0, user.UserCoin);
                TapDialoguesUntil(game, () => Showing<TutorialTooltipPopup>() != null);
                Assert.Equal(1000, user.UserCoin);
                Assert.Equal(102, user.UserCharacterId);

                // the auction: enter, find the real piece among the previews, start, bid when told, leave the results
                hud.OnTabClicked(HomeBar.TabType.Auction);
                TapTooltip(game);
                IUserMapAuction auction = null;
                // The assignment inside the predicate keeps the current auction for the preview
                // loop below.
                TapDialoguesUntil(game, () => (auction = game.Logic.AuctionController.GetCurrentAuction())?.State == AuctionState.PreviewArtifact);
                TutorialAuctionPreviewArtTooltipPopup preview = Showing<TutorialAuctionPreviewArtTooltipPopup>();
                // Each swipe moves to another preview and the loop waits for the auction to return
                // to its preview state before it checks whether the new item is fake.
                while (auction.CurrentItem.IsFake)
                {
                    preview.OnSwipeCallback(-1);
                    game.RunUntil(() => auction.State == AuctionState.PreviewArtifact);
                }
                preview.OnTargetButtonClicked();
                // The auction runs for many frames, hence the 12000-frame limit; the result view's
                // Done is tapped whenever it appears, and the loop ends on the Auction flag.
                TapDialoguesUntil(game, () =>
                {
                    if (game.Logic.AuctionController.IsPaused && Showing<DialoguePopup>() == null)
                    {
                        preview.OnTargetButtonClicked(); // outbid: bid again
                    }
                    Showing<AuctionResultView>()?.OnDoneButtonClicked();
                    return user.HasTutorialFlag(TutorialFlag.Auction);
                }, 12000);
                Assert.True(game.Logic.ArtifactController.GetUserArtifact(1).IsOwned);

                // display the won piece: the exhibit's artifact slot, then Display
                hud.OnTabClicked(HomeBar.TabType.Artifact);
                TapTooltip(game);
                // The first tooltip tap opens the swap view and the second, once it shows, taps
                // Display.
                game.RunUntil(() => Showing<ArtifactSwapView>() != null);
                TapTooltip(game);
                game.RunUntil(() => user.HasTutorialFlag(TutorialFlag.GoToPlaceArtifact));
                Showing<MuseumManageView>().OnClose();

                // the theft, the fire on exhibit 5, the new museum, the loan, the thief card, the challenge invitation
                long coinBeforeLoan = user.UserCoin;
                bool fire = false;
                // The fire check runs on every frame and is latched with |=, so a fire entry for
                // exhibit 5 seen at any point counts even if the list no longer holds it when the
                // loop ends.
                TapDialoguesUntil(game, () =>
                {
                    fire |= game.Logic.MapController.TriggerLoadMuseum.Any(x => x.ExhibitIndex == 5 && x.TriggerFireEffect);
                    return Showing<ChallengeInviteView>() is ChallengeInviteView v && !v.UIAnimation.IsPlaying;
                });
                Assert.True(fire);
                // The loan is measured against the coins held before this stretch, so it must add
                // exactly 500.
                Assert.Equal(coinBeforeLoan + 500, user.UserCoin);
                Assert.True(game.Logic.ArtifactController.GetUserArtifact(2).IsOwned);
                Showing<ChallengeInviteView>().OnClose();

                // the challenge: the HUD's challenge icon, then its screen's close button
                TapTooltip(game);
                TapTooltip(game);

                // hire: the gacha tab, the free hire gives the tutorial caretaker
                TapDialoguesUntil(game, () => user.HasTutorialFlag(TutorialFlag.Challenge) && Showing<TutorialTooltipPopup>() != null && Showing<DialoguePopup>() == null);
                hud.OnTabClicked(HomeBar.TabType.Gacha);
                TapTooltip(game);
                game.RunUntil(() => Showing<GachaResultPopup>() is GachaResultPopup r && !r.UIAnimation.IsPlaying, 3000);
                Showing<GachaResultPopup>().OnCloseClicked();
                // The close tap is repeated on each frame, and the wait ends only once the gacha
                // view is gone.
                game.RunUntil(() => { Showing<GachaView>()?.OnCloseButtonClicked(); return Showing<GachaView>() == null; });

                // appoint him: the exhibit's caretaker slot, then Appoint
                hud.OnTabClicked(HomeBar.TabType.Artifact);
                // As with the artifact, one tooltip tap opens the caretaker swap view and the
                // second appoints.
                TapTooltip(game);
                game.RunUntil(() => Showing<CaretakerSwapView>() != null);
                TapTooltip(game);
                game.RunUntil(() => user.HasTutorialFlag(TutorialFlag.AppointCaretaker));
                Showing<MuseumManageView>().OnClose();

                // the first request's icon
                game.RunUntil(() => StartedGame.View<HUDRequestIcon>() != null);
                TapTooltip(game);
                // The tutorial counts as finished only once the request icon has been tapped and
                // the request view is showing.
                game.RunUntil(() => game.Logic.TutorialController.IsTutorialFinished() && Showing<RequestView>() != null);

                // The end state: the first exhibit holds artifact 1 with the tutorial caretaker,
                // and the tutorial request can be taken.
                IUserMapArtifact exhibit = game.Logic.ArtifactController.GetUserMapArtifactList()[0];
                Assert.Equal(1, exhibit.ArtifactId);
                Assert.Equal(game.Logic.TutorialController.TutorialGainCaretakerId, exhibit.CaretakerId);
                Assert.Equal(RequestState.Available, game.Logic.RequestController.GetUserRequest(game.Logic.TutorialController.TutorialRequestId).State);
                Assert.Empty(thrown.List);
            }
        }

        [Fact]
        public void PopupClosedUnderAnotherLeavesNothingForTheBackButtonToStopAt()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                ViewManager vm = (ViewManager)game.Logic.ViewManager;
                // a pan whose end opens the next popup before the pan's own popup closes, as the tutorial's steps do
                vm.GoToPanMuseumPopup(0, 0.5f, TutorialFlag.PanMuseum, _ => vm.ShowRateUsPopup(ans => { }));
                game.RunUntil(() => Showing<RateUsPopup>() is RateUsPopup p && !p.UIAnimation.IsPlaying && Showing<PanMuseumPopup>() == null);
                Showing<RateUsPopup>().OnBtnClosePopup();
                game.RunUntil(() => Showing<RateUsPopup>() == null);

                StartedGame.View<HUDView>().OnSettingClicked();
                game.RunUntil(() => Showing<SettingView>() is SettingView v && !v.UIAnimation.IsPlaying);
                // If the closed pan popup had left an entry behind, Escape would stop there and
                // the settings view would stay, so the wait below would run out of frames.
                Input.PressKey(KeyCode.Escape); // the back button
                game.RunUntil(() => Showing<SettingView>() == null);
            }
        }

        [Fact]
        public void PlayerWhoQuitMidTutorialResumesAtTheFirstUnfinishedStep()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = new StartedGame(folder))
                {
                    // The flags are OR-ed together to mark every step up to entering the auction
                    // as done, and the gift's 1000 coins are added by hand as the finished steps
                    // would have.
                    game.UserService.SetTutorialFlag(TutorialFlag.IntroDialogue | TutorialFlag.SelectCharacter | TutorialFlag.PanMuseum | TutorialFlag.GoToAuction);
                    game.UserService.GainCurrency(Currency.Coin, 1000);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    // the auction step waits for the player to enter the auction; the coin gift before it is not given again
                    EnginePlayer.RunFrames(120);
                    Assert.Null(Showing<DialoguePopup>());
                    Assert.Equal(1000, game.UserService.UserCoin);
                    StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Auction);
                    // The entry view is taken right after the tab click, without running frames,
                    // so the click itself must show it.
                    AuctionEntryView entryView = Showing<AuctionEntryView>();
                    game.RunUntil(() => !entryView.UIAnimation.IsPlaying);
                    entryView.OnEnterAuctionClicked(entryView.ElementList[0].UserAuction);
                    game.RunUntil(() => game.Logic.AuctionController.GetCurrentAuction()?.State == AuctionState.Tutorial);
                    // The coins are still 1000 after entering, so the gift step is not run again.
                    Assert.Equal(1000, game.UserService.UserCoin);
                }
            }
        }

        [Fact]
        public void EveryScreenAndPopupOfTheJobsEntersWithoutError()
        {
            using (Thrown thrown = new Thrown())
            using (StartedGame game = StartedGame.PastTutorial())
            {
                ViewManager vm = (ViewManager)game.Logic.ViewManager;
                UserService user = game.UserService;
                // none is the empty callback for the views that take one.
                Action<CallBackIndex> none = _ => { };
                game.Logic.ArtifactController.GainArtifact(2, "Auction");
                IUserRequest request = game.Logic.RequestController.GetUserRequest(1);
                // The auction event is built from event 1 and its outcomes, for the two auction
                // event views below.
                UserAuctionEvent auctionEvent = new UserAuctionEvent(user.GetAuctionEvent(1), user.GetAuctionEventOutcomes(1));
                // Each entry opens one view with fixed ids; no view is closed, so later views open
                // over earlier ones.
                Action[] views =
                {
                    () => vm.GoToMuseumUpgradeView(), () => vm.GoToArtifactView(1), () => vm.GoToArtifactCollectionView(), () => vm.GoToMuseumManageView(1),
                    () => vm.GoToDecorationView(), () => vm.GoToDecorationCollectionView(), () => vm.GoToAuctionEntryView(), () => vm.GoToAuctionEventView(auctionEvent),
                    () => vm.GoToAuctionEventResultView(auctionEvent), () => vm.GoToAuctionResultView(new List<IUserAuctionItem>()), () => vm.GoToCaretakerView(),
                    () => vm.GoToCaretakerCollectionView(), () => vm.GoToRequestView(1), () => vm.GoToRequestProgressView(request),
                    () => vm.GoToRequestResultView(request), () => vm.GoToRequestPanelView(), () => vm.GoToRequestPayLoanView(1),
                    () => vm.GoToRequestPayLoanResultView(1), () => vm.GoToRequestTapVisitorProgressView(1), () => vm.GoToGachaView(),
                    () => vm.GoToThiefCutsceneView(1, 1, 401, new List<int>(), 0), () => vm.GoToIapStoreView(), () => vm.GoToSelectCharacterView(),
                    () => vm.GoToSettingView(), () => vm.GoToChallengeView(1), () => vm.GoToChallengeInviteView(1), () => vm.GoToFacebookLoginView(),
                    () => vm.GoToFacebookRewardView(), () => vm.GoToAuctionHUDView(game.Logic.AuctionHouseController.GenerateAuctionDetails(1)), () => vm.GoToGameView(),
                    () => vm.ShowArtifactSwapPopup(1, none), () => vm.GoToArtifactDetailView(1), () => vm.ShowDecorationSwapPopup("lights", none),
                    () => vm.GoToDecorationDetailView(2), () => vm.ShowNotEnoughCurrencyPopup("Coin", 10), () => vm.ShowAuctionPoolPopup(1, none),
                    () => vm.ShowCaretakerSwapPopup(1, none), () => vm.ShowCaretakerInfoPopup(1),
                    () => vm.GoToGachaResultPopup(new GachaItem { CaretakerId = 1, Rarity = 1 }, none), () => vm.GoToGachaDuplicateResultPopup(1, 1, 1, none),
                    () => vm.GoToGachaDuplicateMaxResultPopup(1, 10, none), () => vm.ShowDialoguePopup(10, none), () => vm.ShowGainItemPopup("Title", "Coin", 10),
                    () => vm.ShowAlertPopup("Title", "Desc", AlertPopup.AlertType.Normal, none),
                    () => vm.ShowConfirmPopup("Title", "Text", Character.WilfredCharacterId, new List<CallBackIndex> { CallBackIndex.Yes }), () => vm.ShowInputPopup(_ => { }),
                    () => vm.ShowTestThiefInputPopup(), () => vm.ShowArtifactFakePopup(1, none), () => vm.ShowCaretakerUpgradeResultPopup(1, 1, 2, none),
                    () => vm.ShowArtifactPhotoPopup(1, false, none), () => vm.ShowLanguagePopup(), () => vm.ShowIncomeBonusVideoPopup(), () => vm.ShowStarterPackPopup(4),
                    () => vm.ShowWhatsNewPopup(), () => vm.ShowFacebookInvitePopup(), () => vm.ShowMailBoxPopup(), () => vm.ShowMoreGamesPopup(),
                    () => vm.ShowRateUsPopup(none), () => vm.ShowThanksForRatePopup(none), () => vm.ShowTutorialDialoguePopup(11, TutorialFlag.GoToAuction, _ => { }),
                    () => vm.ShowTutorialToolTip(TutorialFlag.GoToAuction, 1, none), () => vm.ShowTutorialAuctionPreviewArtToolTip(TutorialFlag.Auction, 2, none),
                    () => vm.GoToScrollTooltipView(1, TutorialFlag.ScrollToArtifact, _ => { }),
                    () => vm.ShowMassGainCoinPopup(0, 100, TutorialFlag.GoToAuction, _ => { }), () => vm.GoToPanMuseumPopup(0, 1f, TutorialFlag.PanMuseum, _ => { }),
                    () => vm.GoToMuseumOnFirePopup(14, none),
                };
                for (int i = 0; i < views.Length; i++)
                {
                    // Step is set before the call, so exceptions that the frame loop reports
                    // through Thrown carry the same view index.
                    thrown.Step = "view " + i;
                    try
                    {
                        views[i]();
                        // The 30 frames let each view run its opening before the next one is
                        // called.
                        EnginePlayer.RunFrames(30);
                    }
                    catch (Exception e)
                    {
                        // Exceptions thrown by the call itself join the frame-loop ones in the
                        // same list, and the loop goes on to the next view.
                        thrown.List.Add(thrown.Step + ": " + e);
                    }
                }

                // All failures are reported together, one per line, with their view index.
                Assert.True(thrown.List.Count == 0, string.Join("\n", thrown.List));
            }
        }
    }
}
