/*
 * Starts the game through StartedGame and checks what the player finds: a first start entering the
 * tutorial, a skipped tutorial ending with its rewards, and saved state read back after a restart.
 * The restart tests share one TempDataFolder between two StartedGame instances. The first instance
 * is disposed, which quits it and resets the engine, before the second starts, so the second start
 * reads what the first left in the player database. The timer test also edits that database
 * between the two sessions to fake time spent away.
 */
using System;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using Melsatra.Data;
using UnityEngine;

namespace Lorvafen.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewPlayerStartsIntoTheTutorialsFirstStep()
        {
            using (StartedGame game = new StartedGame())
            {
                Assert.True(System.IO.File.Exists(LORVAFEN.Common.GetFilePath("user.gamedata")));
                Assert.Equal("New User", game.UserService.UserName);
                Assert.False(game.Logic.TutorialController.IsTutorialFinished());
                // A new player's first step is the dialogue popup, and the loading view is no
                // longer active by the time the HUD shows.
                Assert.NotNull(StartedGame.View<DialoguePopup>());
                Assert.Null(StartedGame.View<LoadingView>());
            }
        }

        [Fact]
        public void SkippedTutorialEndsAsAFinishedOneWithWhatItsStepsGive()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                Assert.True(game.UserService.HasTutorialFlag(TutorialFlag.EndTutorial));
                Assert.NotNull(StartedGame.View<MuseumBlockView>());
                // Traced from the walkthrough test: the coin gift adds 1000 and the loan adds 500,
                // so 0 + 1000 + 500 = 1500.
                Assert.Equal(1500, game.UserService.UserCoin); // tutorial_give_coin and the loan
                Assert.True(game.Logic.CaretakerController.GetUserCaretaker(game.Logic.TutorialController.TutorialGainCaretakerId).IsOwned);

                // the first main quest shows artifact 1: the exhibit offers the tutorial artifacts
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                // Shown runs frames until the manage view is active and done animating; element 0
                // is the first exhibit.
                game.Shown<MuseumManageView>().ElementList[0].OnArtifactClicked();
                // The slot ids are compared in order, so the swap view must list artifact 1 before
                // artifact 2.
                Assert.Equal(new[] { 1, 2 }, game.Shown<ArtifactSwapView>().ArtifactSlotList.Select(x => x.UserArtifact.Id));
            }
        }

        [Fact]
        public void ReturningPlayerFindsTheSavedMuseumAndCurrencies()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = new StartedGame(folder))
                {
                    game.UserService.SetTutorialFlag(TutorialFlag.EndTutorial);
                    game.UserService.GainCurrency(Currency.Coin, 1234);
                    game.UserService.GainCurrency(Currency.Gem, 5);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    Assert.True(game.Logic.TutorialController.IsTutorialFinished());
                    Assert.Null(StartedGame.View<DialoguePopup>());
                    Assert.Equal(1234, game.UserService.UserCoin);
                    Assert.Equal(5, game.UserService.UserGem);
                    Assert.NotEmpty(game.Logic.MapController.TriggerLoadMuseum);
                    Assert.NotNull(StartedGame.View<MuseumBlockView>());
                }
            }
        }

        [Fact]
        public void TimersMoveOnByTheTimeAway()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = new StartedGame(folder))
                {
                    game.UserService.SetTutorialFlag(TutorialFlag.EndTutorial);
                    game.UserService.UserAuctionList[0].RemainTime = 1000f;
                    game.UserService.UserAuctionList[0].Save();
                    UserGacha freeGacha = game.UserService.GetUserGachaList().Find(x => x.GachaType == "Free");
                    freeGacha.FreeGachaRemainTime = 1000f;
                    freeGacha.Save();
                    // This value gets no Save call; the check after the restart relies on the game
                    // writing it by itself.
                    game.UserService.RequestSpawnRemainTime = 1000f;
                }

                using (SQLiteConnection connection = new SQLiteConnection(LORVAFEN.Common.GetFilePath("user.gamedata")))
                {
                    // Sign-out is moved 600 seconds back, stored as UTC ticks, so each 1000-second
                    // timer should return near 1000 − 600 = 400; the lower bound of 350 leaves
                    // slack for time that passes while the sessions run.
                    connection.Execute("update user_data set sign_out_time = ?", DateTime.UtcNow.AddSeconds(-600).Ticks);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    Assert.InRange(game.UserService.UserAuctionList[0].RemainTime, 350f, 400f);
                    Assert.InRange(game.UserService.GetUserGachaList().Find(x => x.GachaType == "Free").FreeGachaRemainTime, 350f, 400f);
                    Assert.InRange(game.UserService.RequestSpawnRemainTime, 350f, 400f);
                }
            }
        }
    }
}
