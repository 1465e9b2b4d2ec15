/*
 * These tests drive a started game through its request, visitor, thief and ticket systems the way
 * a player would. They do it by calling view click handlers, stepping the engine frame by frame,
 * and then checking the in-memory services and the saved rows. The private helpers come first:
 * spawning a request of a wanted type, tapping HUD icons and visitor bubbles, setting up a
 * displayed artifact, and running a thief visit. The [Fact] methods chain these helpers in the
 * order a player would. Each test owns a `StartedGame` in a using block.
 */
using System;
using System.IO;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using Melsatra.Data;
using UnityEngine;

namespace Lorvafen.Tests
{
    public class RequestJobTests
    {
        /// <summary>Waits for a request of that type to spawn, the spawn timer cut short; the player declines the other requests that spawn meanwhile.</summary>
        private static IUserRequest Spawned(StartedGame game, string type)
        {
            // With `wanted` true this finds an available request of `type` that belongs to no
            // quest line; with false it finds one of any other type. The loop below uses the false
            // case to clear requests that would otherwise block the wanted one.
            Func<bool, IUserRequest> find = wanted => game.Logic.RequestController.GetUserRequestList()
                .FirstOrDefault(x => x.State == RequestState.Available && x.QuestLineId == 0 && (x.RequestType == type) == wanted);
            // Gives up after 30 spawn rounds. Each round declines one unwanted request, then
            // zeroes the spawn timer and runs a frame so the next spawn comes at once.
            for (int i = 0; i < 30 && find(true) == null; i++)
            {
                if (find(false) != null)
                {
                    TapIcon(find(false));
                    game.Shown<RequestView>().OnDeclineClicked();
                    // Declining closes the request view, so the next round only starts once the
                    // HUD is back.
                    game.RunUntil(() => StartedGame.View<HUDView>() != null);
                }
                game.UserService.RequestSpawnRemainTime = 0f;
                EnginePlayer.RunFrame();
            }
            // Fails the test when 30 rounds produced no request of the wanted type.
            Assert.NotNull(find(true));
            return find(true);
        }

        /// <summary>The player taps the HUD icon of the request.</summary>
        private static void TapIcon(IUserRequest request)
        {
            StartedGame.View<HUDView>().OnAvailableRequestClicked(request.RequestId);
        }

        private static TapContainer TapVisitor(StartedGame game)
        {
            MapTapView mapTap = StartedGame.View<MapTapView>();
            // Looks for the map's visitor tap effect. Its `Effect` is cast to `TapEffect` below so
            // the bubble can be clicked directly.
            Func<TapContainer> bubble = () => mapTap.MapObjectToEffectList.FirstOrDefault(x => x.Type == TapContainer.TapType.TapVisitor);
            // Waits up to 3000 frames for a visitor bubble to appear.
            game.RunUntil(() => bubble() != null, 3000);
            TapContainer tap = bubble();
            ((TapEffect)tap.Effect).OnClicked();
            // The tapped container is returned so callers can read its reward type and value.
            return tap;
        }

        /// <summary>A player with artifact 1 on display, guarded by caretaker 4 if asked.</summary>
        private static StartedGame Displaying(bool guarded)
        {
            StartedGame game = StartedGame.PastTutorial();
            game.Logic.ArtifactController.GainArtifact(1);
            game.Logic.ArtifactController.SetArtifact(1, 1);
            // Without a guard the artifact stands on display unprotected, which the thief tests
            // rely on.
            if (guarded)
            {
                game.Logic.CaretakerController.UnlockCaretaker(4);
                game.Logic.ArtifactController.SetCaretakerSlot(1, 4);
                ((UserCaretaker)game.Logic.CaretakerController.GetUserCaretaker(4)).HasNewGachaBonus = true; // a guard fresh from the gacha defends for sure
            }
            return game;
        }

        /// <summary>The thief comes; the player skips the cutscene and clicks through the rest.</summary>
        private static void ThiefComes(StartedGame game)
        {
            game.Logic.ThiefController.SetThiefCooldownTime(1f); // instead of steal_min_interval
            game.Shown<ThiefCutsceneView>().OnSkipClicked();
            // Each frame it clicks the cutscene screen while its button is active, and stops once
            // the HUD is shown again.
            game.RunUntil(() =>
            {
                ThiefCutsceneView cutscene = StartedGame.View<ThiefCutsceneView>();
                if (cutscene != null && cutscene.BtnScreen.gameObject.activeSelf)
                {
                    cutscene.OnScreenClicked();
                }
                return StartedGame.View<HUDView>() != null;
            });
        }

        [Fact]
        public void TappingAVisitorsBubbleGivesItsReward()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                TapContainer tap = TapVisitor(game);
                LORVAFEN.Service.UserService user = game.UserService;
                // The amount gained so far for the bubble's reward type. Coin subtracts the 1500
                // coins the player starts with; Gem and Cash are counted from zero. A Present is
                // looked up by using `RewardValueMax` as the present id, and its quantity is read.
                Func<long> gained = () => tap.RewardType == "Coin" ? user.UserCoin - 1500 : tap.RewardType == "Gem" ? user.UserGem
                    : tap.RewardType == "Cash" ? user.UserCash : user.GetUserPresent((int)tap.RewardValueMax).Quantity;
                // A Present must arrive as one item; any other reward must reach exactly
                // `RewardValueMax`, for example 20 coins after the 1500 start giving 1520.
                game.RunUntil(() => gained() > 0 && gained() == (tap.RewardType == "Present" ? 1 : tap.RewardValueMax));
            }
        }

        [Fact]
        public void ARequestIsAcceptedForItsCostRushedWithGemsAndGivesItsArtifact()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // 5000 coins and 10 gems give enough to pay the request's cost and a gem rush.
                game.UserService.GainCurrency(Currency.Coin, 5000);
                game.UserService.GainCurrency(Currency.Gem, 10);
                IUserRequest request = Spawned(game, RequestType.BuyArtifact);
                TapIcon(request);
                game.Shown<RequestView>().OnAcceptClicked();
                // The coin balance after accepting is the 1500 start plus the 5000 gained, minus
                // the request's `CostValue`.
                Assert.Equal(1500 + 5000 - request.CostValue, game.UserService.UserCoin);

                Transform icons = StartedGame.View<HUDView>().RequestArea;
                // The icon is held from here so it can still be checked after the request finishes
                // and leaves the HUD.
                HUDRequestIcon icon = Enumerable.Range(0, icons.childCount).Select(i => icons.GetChild(i).GetComponent<HUDRequestIcon>()).Single(x => x.UserRequest == request);
                TapIcon(request);
                game.Shown<RequestProgressView2>().OnGemRushClicked();
                game.Shown<ConfirmPopup>().OnBtnYesClicked();
                game.Shown<RequestResultView>().OnClose();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                Assert.True(icon.gameObject.activeSelf); // back on the HUD, the finished request's icon slides and fades out before it goes
                // The icon has 30 frames to finish its fade and go inactive.
                game.RunUntil(() => !icon.gameObject.activeSelf, 30);
                // Of the 10 gems gained, 9 remain, so the rush took one.
                Assert.Equal(9, game.UserService.UserGem);
                Assert.True(game.Logic.ArtifactController.GetUserArtifact(6).IsOwned);
                // The finished state must also reach the saved `user_request` row, not just the
                // in-memory request.
                Assert.Equal("Finished", StartedGame.Saved<string>("select state from user_request where request_id = 6"));
            }
        }

        [Fact]
        public void SellingAnArtifactAsksForNoCurrencyAndGivesTheArtifactUp()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                IUserRequest sell = Spawned(game, RequestType.SellArtifact);
                // Standard error is captured while the accept runs, so any message written there
                // makes the empty-string check below fail.
                TextWriter stderr = Console.Error;
                StringWriter errors = new StringWriter();
                Console.SetError(errors);
                TapIcon(sell);
                game.Shown<RequestView>().OnAcceptClicked();
                // Restored before the assert so later output goes to the real stream again.
                Console.SetError(stderr);
                Assert.Equal("", errors.ToString()); // no currency asked of a request that costs nothing
                // The limit of 3700 frames lets the 60-second request time run out on its own,
                // with no rush.
                game.RunUntil(() => game.Logic.RequestController.CanCompleteRequest(sell), 3700); // request_time: 60 s
                TapIcon(sell);
                game.Shown<RequestResultView>();
                // The saved row shows the sold artifact is no longer owned.
                Assert.False(StartedGame.Saved<bool>("select is_owned from user_artifact where artifact_id = 2"));
            }
        }

        [Fact]
        public void MainQuestsStartedByTheCheatButtonGiveTheirCaretakerAndPayTheLoan()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Starts main quest 4 through the cheat.
                game.Cheat(3, 4); // main quest 4: own three artifacts
                IUserRequest total = game.Logic.RequestController.GetUserRequest(4);
                TapIcon(total);
                game.Shown<RequestView>().OnAcceptClicked();
                game.Logic.ArtifactController.GainArtifact(3); // beside the skip's 1 and 2
                // Owning a third artifact completes the quest. The test waits for the HUD before
                // tapping the icon to collect.
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                TapIcon(total);
                game.Shown<RequestResultView>().OnClose();
                // Clicks through any dialogue each frame until the gacha result popup for the
                // caretaker reward appears.
                game.RunUntil(() => { StartedGame.View<DialoguePopup>()?.OnScreenClicked(); return StartedGame.View<GachaResultPopup>() != null; });
                Assert.True(game.Logic.CaretakerController.GetUserCaretaker(6).IsOwned); // request_reward_caretaker
                game.Shown<GachaResultPopup>().OnCloseClicked();

                game.Cheat(3, 5); // main quest 5: pay the loan
                // The balance is read before paying so the loan's cost can be measured against it.
                long coins = game.UserService.UserCoin;
                TapIcon(game.Logic.RequestController.GetUserRequest(5));
                game.Shown<RequestPayLoanView>().OnAcceptClicked();
                game.Shown<RequestPayLoanResultView>();
                // Paying the loan takes exactly 500 coins.
                Assert.Equal(coins - 500, game.UserService.UserCoin);
                Assert.Equal("Finished", StartedGame.Saved<string>("select state from user_request where request_id = 5"));
            }
        }

        [Fact]
        public void ATapVisitorRequestCountsTheTapsShowsItsProgressAndPays()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                IUserRequest request = Spawned(game, RequestType.TapVisitor);
                TapIcon(request);
                game.Shown<RequestView>().OnAcceptClicked();
                // Four taps fall one short of the target, so the request stays in progress while
                // its saved count is checked.
                for (int i = 0; i < 4; i++)
                {
                    TapVisitor(game);
                }

                StartedGame.View<HUDView>().OnRequestPanelClicked();
                game.Shown<RequestPanelView>().ElementList.First(x => x.UserRequest == request).OnInfoClicked();
                RequestProgressView2 progress = game.Shown<RequestProgressView2>();
                Assert.Equal("Tap visitors", progress.TextTitle.text);
                // The saved count of taps must equal the four taps made.
                Assert.Equal(4, StartedGame.Saved<int>("select target_value_2 from user_request where request_id = 9"));
                progress.OnCloseClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);

                // The fifth tap completes the request, and the gem balance is read right before it
                // pays.
                TapVisitor(game);
                long gems = game.UserService.UserGem;
                TapIcon(request);
                game.Shown<RequestResultView>();
                // Collecting the request pays 5 gems.
                Assert.Equal(gems + 5, game.UserService.UserGem);
            }
        }

        [Fact]
        public void AThiefStealsADisplayedArtifactAfterItsIntervalAndTheCutsceneCanBeSkipped()
        {
            using (StartedGame game = Displaying(false))
            {
                ThiefComes(game);
                // The exhibit slot is emptied, its artifact id now 0, while the thief's row holds
                // the stolen artifact 1.
                Assert.Equal(0, StartedGame.Saved<int>("select artifact_id from user_map_artifact where exhibit_index = 1"));
                Assert.Equal(1, StartedGame.Saved<int>("select artifact_id from user_thief where character_id = 401"));
                // The saved flag records that the thief's animation has played, even though the
                // cutscene was skipped.
                Assert.True(StartedGame.Saved<bool>("select is_played_animation from user_thief where character_id = 401"));
            }
        }

        [Fact]
        public void AStolenArtifactIsRetrievedThroughItsRequest()
        {
            using (StartedGame game = Displaying(false))
            {
                ThiefComes(game);
                IUserRequest retrieve = Spawned(game, RequestType.RetrieveArtifact);
                // The retrieve request's reward value points back to the stolen artifact 1.
                Assert.Equal(1, retrieve.RewardValue);
                TapIcon(retrieve);
                game.Shown<RequestView>().OnAcceptClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                TapIcon(retrieve);
                // A video rush finishes the request here, without spending gems.
                game.Shown<RequestProgressView2>().OnVideoRushClicked();
                game.Shown<ConfirmPopup>().OnBtnYesClicked();
                game.Shown<RequestResultView>();
                // After retrieval the thief's row no longer holds an artifact.
                Assert.Equal(0, StartedGame.Saved<int>("select artifact_id from user_thief where character_id = 401"));
            }
        }

        [Fact]
        public void TicketsComeOnTheirTimerUpToTheMaximumAndTheHudShowsThem()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // The first ticket arrives on its own timer; the HUD text must follow it.
                game.RunUntil(() => game.UserService.UserTicket == 1);
                Assert.Equal("1", StartedGame.View<HUDView>().TicketContainer.Text.text);
                // Right after a ticket arrives, the timer restarts between 590 and 600 seconds.
                Assert.InRange(game.Logic.TicketController.TicketRemainTime, 590f, 600f);
                // A remaining time of 90 seconds should read as "01:30" in the bubble.
                game.UserService.SpawnTicketRemainTime = 90f;
                StartedGame.View<HUDView>().OnTicketContainerClicked(); // its bubble tells the time to the next
                Assert.Equal("01:30", StartedGame.View<HUDView>().TicketContainer.TextRemainTime.text);
                Transform bubble = StartedGame.View<HUDView>().TicketContainer.ImageTimerBg.transform;
                // Waits for the bubble's open animation to reach full scale.
                game.RunUntil(() => bubble.localScale.x == 1f);
                game.RunUntil(() => bubble.localScale.x == 0f, 400); // it hides itself after 5 s
                StartedGame.View<HUDView>().OnTicketContainerClicked(); // one tap shows it again
                game.RunUntil(() => bubble.localScale.x == 1f, 60);
                StartedGame.View<HUDView>().OnTicketContainerClicked(); // a tap while shown hides it
                game.RunUntil(() => bubble.localScale.x == 0f, 60);

                game.UserService.SpawnTicketRemainTime = 1f; // instead of ticket_spawn_time
                // A timer of 1 second brings the second ticket within 120 frames.
                game.RunUntil(() => game.UserService.UserTicket == 2, 120);
                game.UserService.SpawnTicketRemainTime = 1f;
                int frames = 0;
                // The counter makes this predicate true only on its 121st call, so the game runs
                // 120 frames with the timer primed.
                game.RunUntil(() => ++frames > 120); // at the maximum no more come
                // The timer was set short, yet the count stays at 2, the maximum, and the HUD
                // agrees.
                Assert.Equal(2, game.UserService.UserTicket);
                Assert.Equal("2", StartedGame.View<HUDView>().TicketContainer.Text.text);
            }
        }

        [Fact]
        public void AGuardWithTheDefendSkillStopsTheThiefAndNoRetrieveRequestComes()
        {
            using (StartedGame game = Displaying(true))
            {
                ThiefComes(game);
                // The guarded artifact stays on display and the thief's row stays empty.
                Assert.Equal(1, StartedGame.Saved<int>("select artifact_id from user_map_artifact where exhibit_index = 1"));
                Assert.Equal(0, StartedGame.Saved<int>("select artifact_id from user_thief where character_id = 401"));
                game.UserService.RequestSpawnRemainTime = 0f;
                // One frame with a zeroed spawn timer gives the game a chance to spawn a retrieve
                // request, and the next line checks that it does not.
                EnginePlayer.RunFrame();
                Assert.Equal(RequestState.None, game.Logic.RequestController.GetUserRequest(10).State);
            }
        }

        [Fact]
        public void RequestsSpawnOneAtATimeWhenTheSpawnTimeRunsOut()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                Func<int> open = () => game.UserService.GetUserRequestList().Count(x => x.State == RequestState.Available);
                // Runs 600 frames without touching the spawn timer, so only the game's own timing
                // applies.
                for (int i = 0; i < 600; i++)
                {
                    EnginePlayer.RunFrame();
                }
                Assert.Equal(1, open());
                // After those frames exactly one request is open and the timer has between 40 and
                // 51 seconds left.
                Assert.InRange(game.UserService.RequestSpawnRemainTime, 40f, 51f);

                // The assignment inside the predicate zeroes the spawn timer on every frame and
                // always yields false. So the wait ends only when a second request is open, within
                // 60 frames.
                game.RunUntil(() => open() == 2 || (game.UserService.RequestSpawnRemainTime = 0f) > 0f, 60);
                // A fresh spawn resets the timer to between 59 and 60 seconds.
                Assert.InRange(game.UserService.RequestSpawnRemainTime, 59f, 60f);
            }
        }

        [Fact]
        public void ARequestThePlayerCannotPayStaysOpenAndDecliningOrGivingUpEndsItUnrewarded()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Takes away the 1500 starting coins, leaving none to pay a request's cost.
                game.Cheat(1, -1500); // the skip's coins spent
                IUserRequest buy = Spawned(game, RequestType.BuyArtifact);
                TapIcon(buy);
                RequestView view = game.Shown<RequestView>();
                view.OnAcceptClicked();
                // An accept the player cannot afford leaves the request available.
                Assert.Equal(RequestState.Available, buy.State);
                view.OnDeclineClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                // Declining sets the saved state of request 6 back to none.
                Assert.Equal(RequestState.None, StartedGame.Saved<string>("select state from user_request where request_id = 6"));

                IUserRequest tap = Spawned(game, RequestType.TapVisitor);
                TapIcon(tap);
                game.Shown<RequestView>().OnAcceptClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                TapIcon(tap);
                // Giving up on an accepted tap request ends it the same way.
                game.Shown<RequestProgressView2>().OnGiveUpClicked();
                game.RunUntil(() => StartedGame.View<HUDView>() != null);
                Assert.Equal(RequestState.None, StartedGame.Saved<string>("select state from user_request where request_id = 9"));
                // Neither ending pays anything, so the gem balance stays at zero.
                Assert.Equal(0, game.UserService.UserGem);
            }
        }
    }
}
