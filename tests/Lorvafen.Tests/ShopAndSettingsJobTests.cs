/*
 * Drives a started game through its store, starter pack, income buff, social login and invites,
 * mailbox, settings rows, achievements, cloud save, cheats, scene debug tools and rating prompts,
 * and checks both the UI text and the user data each flow changes. Most tests begin from
 * StartedGame.PastTutorial, call view handlers directly instead of sending input, and use RunUntil
 * to advance frames until an animation or busy flag settles before the next press. Tests that
 * check persistence share one TempDataFolder across several StartedGame instances, so a later
 * start reads what an earlier one saved. Two helpers are shared: one closes every reward popup
 * that is open, the other opens the settings panel when needed and returns one of its rows.
 */
using System;
using System.Linq;
using Lorvafen.Host;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using Melsatra.IAPService;
using Melsatra.MailService;
using UnityEngine;

namespace Lorvafen.Tests
{
    public class ShopAndSettingsJobTests
    {
        /// <summary>
        /// Closes reward popups one at a time until none is found. Each pass waits for the opening
        /// animation to finish before pressing close, then waits until a different popup is found,
        /// none is left, or the closing animation ends.
        /// </summary>
        private static void CloseGainItemPopups(StartedGame game)
        {
            // The assignment inside the condition queries the view again on every pass, so several
            // popups from one reward are all closed.
            for (GainItemPopup popup; (popup = StartedGame.View<GainItemPopup>()) != null;)
            {
                game.RunUntil(() => !popup.UIAnimation.IsPlaying);
                popup.OnBtnClosePopup();
                game.RunUntil(() => StartedGame.View<GainItemPopup>() != popup || !popup.UIAnimation.IsPlaying);
            }
        }

        /// <summary>
        /// Opens settings from the HUD only when the panel is not already shown, so repeated calls
        /// reuse the open panel. Waiting for IsBusy to clear lets the row list fill before it is
        /// searched, and Single throws if no row or more than one row has the index.
        /// </summary>
        private static SettingElementView Row(StartedGame game, SettingElementView.SettingIndex index)
        {
            if (StartedGame.View<SettingView>() == null)
            {
                StartedGame.View<HUDView>().OnSettingClicked();
            }

            SettingView settings = game.Shown<SettingView>();
            game.RunUntil(() => !settings.IsBusy());
            return settings.SettingElementViews.Single(r => r.Index == index);
        }

        /// <summary>
        /// An unpaid press only raises an alert. SucceedNextPurchase makes the next purchase of
        /// that product id succeed, and the reward lands on the user data.
        /// </summary>
        [Fact]
        public void StoreBuysUnpaidIntoTheAlertAndPaidIntoTheProduct()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Store);
                IapStoreView store = game.Shown<IapStoreView>();
                Assert.Equal(5, store.ElementList.Count);
                // OfType skips bundle rows, which are a separate view type, so only single packs
                // are matched by store id.
                IapStoreElementView gemPack = store.ElementList.OfType<IapStoreElementView>().Single(e => e.IapStore.IapStoreId == 2);
                Assert.Equal("US$0.99", gemPack.TextCost.text);

                gemPack.OnButtonClick();
                // No purchase was queued, so this press fails and shows an alert, leaving gems at
                // 0.
                game.Shown<AlertPopup>().OnBtnClosePopup();
                Assert.Equal(0, game.UserService.UserGem);
                IAPService.SucceedNextPurchase("lorvafen.gem.1");
                gemPack.OnButtonClick();
                Assert.Equal(100, game.UserService.UserGem);
                CloseGainItemPopups(game);
                IAPService.SucceedNextPurchase("lorvafen.bundle.1");
                store.ElementList.OfType<IapStoreBundleElementView>().Single().OnButtonClick();
                // The bundle adds 50 gems (150 - 100) and 20 * 1000 coins on top of the 1500 coins
                // the game starts with here.
                Assert.Equal(150, game.UserService.UserGem);
                Assert.Equal(1500 + 20 * 1000, game.UserService.UserCoin);
            }
        }

        /// <summary>
        /// The starter pack icon is shown with its countdown, and a successful purchase grants its
        /// contents and clears the current pack.
        /// </summary>
        [Fact]
        public void StarterPackShowsOnTheHudWithItsTimerAndBuysOnce()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                HUDView hud = StartedGame.View<HUDView>();
                Assert.True(hud.HUDStarterPackIcon.gameObject.activeSelf);
                // Waits until over a second of the 86400-second window has passed, so the
                // hours-and-minutes text has dropped to 23h 59m.
                game.RunUntil(() => game.Logic.IapController.CurrentStarterPack.RemainTime < 86399);
                Assert.Equal("23h 59m", hud.HUDStarterPackIcon.TextRemainTime.text);

                hud.OnStarterPackClicked();
                StarterPackPopup popup = game.Shown<StarterPackPopup>();
                game.RunUntil(() => !popup.UIAnimation.IsPlaying);
                popup.OnPurchaseClicked();
                Assert.NotNull(game.Shown<AlertPopup>());
                IAPService.SucceedNextPurchase("lorvafen.starter.1");
                popup.OnPurchaseClicked();
                // Buying clears CurrentStarterPack, grants 100 gems and caretaker 6, and marks
                // store entry 4 purchased.
                Assert.Null(game.Logic.IapController.CurrentStarterPack);
                Assert.Equal(100, game.UserService.UserGem);
                Assert.True(game.Logic.CaretakerController.GetUserCaretaker(6).IsOwned);
                Assert.True(game.UserService.GetUserIapStore(4).Purchased);
            }
        }

        [Fact]
        public void NotEnoughCoinsRecommendsStoreItemsThatCoverTheNeed()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.Cheat(1, -1500); // the skip's coins spent
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Upgrade);
                MuseumUpgradeView upgrades = game.Shown<MuseumUpgradeView>();
                game.RunUntil(() => !upgrades.IsBusy());
                // With no coins left, upgrading opens the not-enough-currency popup instead of
                // buying.
                upgrades.UpgradeList.First(e => e.UserMuseumUpgrade.MuseumUpgradeId == 1).OnUpgradeClicked();

                NotEnoughCurrencyPopup popup = game.Shown<NotEnoughCurrencyPopup>();
                // The popup offers single packs 1 and 5 and bundle 3, in that order.
                Assert.Equal(new[] { 1, 5, 3 }, new[] { popup.StoreElementView1.IapStore.IapStoreId, popup.StoreElementView2.IapStore.IapStoreId, popup.StoreBundleSlementView.IapStore.IapStoreId });
            }
        }

        /// <summary>
        /// A bonus video doubles artifact tap income for as long as the buff time lasts.
        /// </summary>
        [Fact]
        public void IncomeBonusVideoAddsBuffTimeThatRaisesIncomeUntilItRunsOut()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.Logic.ThiefController.SetThiefCooldownTime(100000f);
                game.Logic.ArtifactController.GainArtifact(1);
                game.Logic.ArtifactController.SetArtifact(1, 1);
                ((UserMapArtifact)game.Logic.ArtifactController.GetUserMapArtifact(1)).TapCooldownRemainTime = 0f;
                IncomeController incomeController = (IncomeController)game.Logic.IncomeController;
                // Waits for the income container of the placed artifact to exist before reading
                // its multiplier.
                game.RunUntil(() => incomeController.MapArtifactIncomeDict.Count > 0);
                TapContainer income = incomeController.MapArtifactIncomeDict.Values.Single();
                decimal withoutBuff = income.RewardMultiplier;

                StartedGame.View<HUDView>().OnBtnIncomeBonusVideoClick();
                game.Shown<IncomeBonusVideoPopup>().OnPlayVideoClicked();
                // One video adds 3600 seconds of buff; the last argument compares to one decimal
                // place.
                Assert.Equal(3600f, game.Logic.IncomeBonusVideoController.BuffRemainTime, 1);
                Assert.Equal(2 * withoutBuff, income.RewardMultiplier);
                // Cutting the buff to half a second lets it run out within a few frames, after
                // which the multiplier must equal the baseline exactly.
                game.UserService.IncomeBonusVideoBuffRemainTime = 0.5f;
                game.RunUntil(() => income.RewardMultiplier == withoutBuff);
            }
        }

        /// <summary>
        /// Connecting twice pays 20 gems only once; the reward view appears on the first connect
        /// alone, and the HUD button is hidden afterwards.
        /// </summary>
        [Fact]
        public void FacebookLoginGivesItsGemsOnce()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                HUDView hud = StartedGame.View<HUDView>();
                for (int login = 0; login < 2; login++)
                {
                    hud.OnBtnFBClick();
                    FacebookLoginView view = game.Shown<FacebookLoginView>();
                    // The description text is read only after the view stops being busy, so it
                    // holds the offer.
                    game.RunUntil(() => !view.IsBusy());
                    string offer = view.TextDescription.text;
                    view.OnConnectClicked();
                    Assert.Equal(20, game.UserService.UserGem);
                    Assert.Equal(login == 0, StartedGame.View<FacebookRewardView>() != null);
                    if (login == 0)
                    {
                        Assert.Equal(new[] { "Connect to Facebook and get 20 gems.", "You got 20 gems." }, new[] { offer, StartedGame.View<FacebookRewardView>().TextDescription.text });
                    }
                }

                Assert.False(hud.BtnFB.activeSelf);
            }
        }

        [Fact]
        public void InviteRewardsUnlockByAcceptedInvitesAndAreClaimedOnce()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Adds accepted invites; the count unlocks the first reward cell and leaves the
                // second locked.
                game.Logic.FacebookManager.CheatAddInviteExtraCount();
                StartedGame.View<HUDView>().OnBtnFBInviteClick();
                FacebookInvitePopup popup = game.Shown<FacebookInvitePopup>();
                game.RunUntil(() => !popup.UIAnimation.IsPlaying);
                Assert.False(popup.RewardCellArray[1].Button.interactable);
                Assert.True(popup.RewardCellArray[0].Button.interactable);
                popup.RewardCellArray[0].OnClicked();
                // Claiming the first cell gives 10 gems, and the cell is disabled once the reward
                // popups close.
                Assert.Equal(10, game.UserService.UserGem);
                CloseGainItemPopups(game);
                Assert.False(popup.RewardCellArray[0].Button.interactable);
            }
        }

        /// <summary>
        /// Four mails, one for each reward type (7 gems, caretaker 6, decoration 6, artifact 3),
        /// are listed and each is claimed once.
        /// </summary>
        [Fact]
        public void MailsOfEachRewardAreListedAndClaimedOnce()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                int gemMail = MailService.Instance.AddMail("Gift", "", "icon", "Gem", 7);
                MailService.Instance.AddMail("Hire", "", "icon", "Caretaker", 6);
                MailService.Instance.AddMail("Deco", "", "icon", "Decoration", 6);
                MailService.Instance.AddMail("Art", "", "icon", "Artifact", 3);
                Row(game, SettingElementView.SettingIndex.MailBox).OnBtnClick();
                MailBoxPopup popup = game.Shown<MailBoxPopup>();
                game.RunUntil(() => !popup.UIAnimation.IsPlaying);
                Assert.Equal(4, popup.Content.childCount);
                // ToList captures the four element views before any click, so claiming does not
                // change which views the loop visits.
                foreach (MailBoxElementView mail in Enumerable.Range(0, 4).Select(i => popup.Content.GetChild(i).GetComponent<MailBoxElementView>()).ToList())
                {
                    mail.OnButtonClick();
                    CloseGainItemPopups(game);
                }

                Assert.Equal(7, game.UserService.UserGem);
                Assert.True(game.Logic.CaretakerController.GetUserCaretaker(6).IsOwned);
                Assert.True(game.Logic.DecorationController.GetUserDecoration(6).IsOwned);
                Assert.True(game.Logic.ArtifactController.GetUserArtifact(3).IsOwned);
                Assert.Equal(3, game.UserService.GetUserAchievementType(2).Amount); // the skip's artifacts 1 and 2 and this one
                // After claiming, the mail list is empty and removing the gem mail again answers
                // null.
                MailService.Instance.GetMailList(list => Assert.Empty(list));
                MailService.Instance.RemoveMail(gemMail, Assert.Null);
            }
        }

        /// <summary>
        /// Settings changes are saved by the first game and read back by a second game on the same
        /// folder.
        /// </summary>
        [Fact]
        public void SettingsKeepVolumesAndLanguageAndAnswerLinksRestoreAndGooglePlay()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = new StartedGame(folder))
                {
                    // Each press moves the music level on; two presses from the start give Low,
                    // which the second game reads as a volume of 0.3.
                    SettingElementView music = Row(game, SettingElementView.SettingIndex.Music);
                    music.OnBtnClick();
                    music.OnBtnClick();
                    Assert.Equal("Music : Low", music.TextTitle.text);
                    // One press on the sound row gives a sound volume of 0 after restart.
                    Row(game, SettingElementView.SettingIndex.Sound).OnBtnClick();
                    Row(game, SettingElementView.SettingIndex.Language).OnBtnClick();
                    // Language 6 changes the row title at once and is saved as DE.
                    game.Shown<LanguagePopup>().SetLanguage(6);
                    Assert.Equal("Sprache", Row(game, SettingElementView.SettingIndex.Language).TextTitle.text);

                    Row(game, SettingElementView.SettingIndex.MelsatraWebsite).OnBtnClick();
                    Assert.Equal("http://www.studio.example", EnginePlayer.LastOpenedUrl);
                    SettingElementView googlePlay = Row(game, SettingElementView.SettingIndex.GooglePlay);
                    // The row starts as Disconnect and turns to Connect after one press.
                    Assert.Equal("Disconnect", googlePlay.TextTitle.text);
                    googlePlay.OnBtnClick();
                    Assert.Equal("Connect", googlePlay.TextTitle.text);
                    Row(game, SettingElementView.SettingIndex.RestoreIap).OnBtnClick();
                    // Restoring purchases ends in a failure confirm in this setup.
                    Assert.Equal("Restore failed", game.Shown<ConfirmPopup>().TextTitle.text);
                }

                // A new StartedGame on the same folder loads the values the first one saved.
                using (StartedGame game = new StartedGame(folder))
                {
                    Assert.Equal(0.3f, game.Logic.ViewManager.SoundManager.MusicVolume);
                    Assert.Equal(0f, game.Logic.ViewManager.SoundManager.SoundVolume);
                    Assert.Equal("DE", game.Logic.TranslationService.Language);
                }
            }
        }

        /// <summary>
        /// Buying upgrade 1 counts toward achievement type 4 and reports it at 100 percent; amounts
        /// keep their highest value.
        /// </summary>
        [Fact]
        public void AchievementsAddUpUpgradesKeepTheHighestOwnedCountAndShowFromSettings()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // 1000 coins added here pay for the first level of upgrade 1.
                game.UserService.GainCurrency(Currency.Coin, 1000);
                StartedGame.View<HUDView>().OnTabClicked(HomeBar.TabType.Upgrade);
                MuseumUpgradeView upgrades = game.Shown<MuseumUpgradeView>();
                game.RunUntil(() => !upgrades.IsBusy());
                upgrades.UpgradeList.First(e => e.UserMuseumUpgrade.MuseumUpgradeId == 1).OnUpgradeClicked();
                Assert.Equal(1, game.UserService.GetUserAchievementType(4).Amount);
                Assert.Equal(100.0, game.Logic.SocialService.ReportedAchievements["lorvafen_achievement_4"]);

                // The upgrade view is closed before the settings row is used.
                upgrades.OnClose();
                Row(game, SettingElementView.SettingIndex.Achievement).OnBtnClick();
                Assert.Equal(1, game.Logic.SocialService.ShowAchievementsCount);

                // Amounts keep the highest value: 3 then 1 leaves 3.
                game.Logic.AchievementController.UpdateAchievementAmount(2, 3);
                game.Logic.AchievementController.UpdateAchievementAmount(2, 1);
                Assert.Equal(3, game.UserService.GetUserAchievementType(2).Amount);
                // Only achievement 4 is gained; an amount of 3 for type 2 is not enough for any.
                Assert.Equal(new[] { 4 }, game.UserService.GetUserAchievementList().Where(a => a.IsGainedAchievement).Select(a => a.Achievement.AchievementId));
            }
        }

        /// <summary>
        /// A cloud save commits the database, opens a new connection, and stamps the sign-out time.
        /// </summary>
        [Fact]
        public void CloudSaveCommitsThePlayersDatabaseAndReconnects()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                MailService.Instance.AddMail("Gift", "", "icon", "Gem", 7);
                SQLiteConnection before = game.UserService.Connection;
                // The mail added before the save is still listed afterwards, and the committed
                // coin column reads 1500.
                game.Logic.CloudController.CloudSaveProcess();

                Assert.NotSame(before, game.UserService.Connection);
                Assert.Equal(1500, game.UserService.Connection.ExecuteScalar<long>("select coin from user_data"));
                // SignOutTime must lie within five seconds of now.
                Assert.InRange((DateTime.UtcNow - game.UserService.SignOutTime).TotalSeconds, 0, 5);
                Row(game, SettingElementView.SettingIndex.MailBox).OnBtnClick();
                Assert.Equal(1, game.Shown<MailBoxPopup>().Content.childCount);
            }
        }

        /// <summary>
        /// Cheat buttons open an input popup whose value is applied on OK; the reset button deletes
        /// the save file and asks the player to quit.
        /// </summary>
        [Fact]
        public void CheatButtonsGiveCurrenciesItemsAndResetTheData()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Called only to open the settings panel; the row it returns is not used.
                Row(game, SettingElementView.SettingIndex.Music);
                SettingView settings = StartedGame.View<SettingView>();
                foreach (int button in new[] { 1, 2, 17, 20 })
                {
                    settings.OnBtnCheat(button);
                    // Button 20 takes 3, which makes artifact 3 owned; the others take 500 of
                    // coin, gem and cash.
                    game.Shown<InputPopup>().InputField.text = button == 20 ? "3" : "500";
                    StartedGame.View<InputPopup>().OnOkClicked();
                    CloseGainItemPopups(game);
                }

                Assert.Equal(new long[] { 1500 + 500, 500, 500 }, new[] { game.UserService.UserCoin, game.UserService.UserGem, game.UserService.UserCash });
                Assert.True(game.Logic.ArtifactController.GetUserArtifact(3).IsOwned);
                settings.OnBtnCheat(11);
                Assert.All(game.Logic.CaretakerController.GetUserCaretakerList(), c => Assert.True(c.IsOwned));
                // Reset deletes the save file and requests a quit; quitting then throws nothing
                // and leaves the file absent.
                settings.OnBtnCheatResetGameClick();
                Assert.False(System.IO.File.Exists(LORVAFEN.Common.GetFilePath("user.gamedata")));
                Assert.True(EnginePlayer.QuitRequested);
                using (Thrown thrown = new Thrown())
                {
                    game.Quit();
                    Assert.Empty(thrown.List);
                }
                Assert.False(System.IO.File.Exists(LORVAFEN.Common.GetFilePath("user.gamedata")));
            }
        }

        /// <summary>
        /// Builds the scene itself with the cheat switch on and places three debug components.
        /// </summary>
        [Fact]
        public void DebugToolsPlacedInTheSceneAnswerWithTheCheatSwitchOn()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                try
                {
                    GameScene.Build(folder.Path, true);
                    new GameObject("DebugView").AddComponent<DebugView>();
                    FPSDisplayScript fps = new GameObject("FPS").AddComponent<FPSDisplayScript>();
                    SpineCharacterDebugView spine = new GameObject("Spine").AddComponent<SpineCharacterDebugView>();
                    // Runs at most 1200 frames, stopping as soon as the HUD is shown.
                    for (int i = 0; i < 1200 && StartedGame.View<HUDView>() == null; i++)
                    {
                        EnginePlayer.RunFrame();
                    }

                    // Alpha1 sets coins to 1000000.
                    PressAndRelease(KeyCode.Alpha1);
                    Assert.Equal(1000000, GameLogicController.Instance.UserDataService.UserCoin);
                    // Z stays held while Keypad6 is pressed, and that combination switches the
                    // language to DE.
                    Input.PressKey(KeyCode.Z);
                    PressAndRelease(KeyCode.Keypad6);
                    Assert.Equal("DE", GameLogicController.Instance.TranslationService.Language);
                    // After 1.5 seconds the FPS display reads between 50 and 70, and the skeleton
                    // shows skin 108.
                    EnginePlayer.RunFor(1.5f);
                    Assert.InRange(fps.lastFPS, 50, 70);
                    Assert.Equal("108", spine.SkeletonAnimation.Skeleton.Skin.Name);
                }
                finally
                {
                    // Runs even when an assertion fails, so the engine player is quit and reset.
                    EnginePlayer.SendApplicationQuit();
                    EnginePlayer.Reset();
                }
            }
        }

        /// <summary>
        /// Holds a key for exactly one frame, then releases it and runs one more frame, so the key
        /// is seen going down and then up.
        /// </summary>
        private static void PressAndRelease(KeyCode key)
        {
            Input.PressKey(key);
            EnginePlayer.RunFrame();
            Input.ReleaseKey(key);
            EnginePlayer.RunFrame();
        }

        /// <summary>
        /// Owning five artifacts makes the rate prompt appear when settings close; a second start
        /// on the same folder shows the patch notes.
        /// </summary>
        [Fact]
        public void RateUsAfterFiveArtifactsOpensTheStorePageAndReturningPlayersSeeWhatsNew()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = StartedGame.PastTutorial(folder))
                {
                    Enumerable.Range(1, 5).ToList().ForEach(id => game.Logic.ArtifactController.GainArtifact(id));
                    // The more-games link is checked on the way, before the prompt.
                    Row(game, SettingElementView.SettingIndex.MoreGames).OnBtnClick();
                    game.Shown<MoreGamesPopup>().OnPlayNowClicked(1);
                    Assert.Equal("https://promo.example/mtd?pid=LORVAFENXpromo", EnginePlayer.LastOpenedUrl);
                    StartedGame.View<MoreGamesPopup>().OnBtnCloseClicked();
                    StartedGame.View<SettingView>().OnBtnCloseClick();
                    // Five stars open the store page.
                    game.Shown<RateUsPopup>().OnFiveStarClicked();
                    Assert.Equal("market://details?id=com.cynovo.lorvafen", EnginePlayer.LastOpenedUrl);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    Assert.Equal("Version 1.0.0", game.Shown<PatchNotesPopup>().TextVersion.text);
                }
            }
        }

        /// <summary>
        /// One to four stars lead to a thanks popup whose feedback button opens a mail link.
        /// </summary>
        [Fact]
        public void RatingWithFewerStarsThanksAndSendsFeedback()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                Enumerable.Range(1, 5).ToList().ForEach(id => game.Logic.ArtifactController.GainArtifact(id));
                StartedGame.View<HUDView>().OnSettingClicked();
                StartedGame.View<SettingView>().OnBtnCloseClick();
                game.Shown<RateUsPopup>().OnOneToFourStarClicked();
                game.Shown<ThanksForRatePopup>().OnSendFeedbackClicked();
                Assert.StartsWith("mailto:support@helpdesk.example", EnginePlayer.LastOpenedUrl);
                // One rating is counted and the stored star value is 1.
                Assert.Equal(new[] { 1, 1 }, new[] { LORVAFEN.Common.GetRateCount(), PlayerPrefs.GetInt("rate_star") });
            }
        }

        /// <summary>
        /// Five videos of 3600 seconds cap at 14400, and both timers count down while the game is
        /// closed.
        /// </summary>
        [Fact]
        public void StarterPackAndIncomeBuffCountDownOfflineAndTheBuffIsCapped()
        {
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = StartedGame.PastTutorial(folder))
                {
                    for (int video = 0; video < 5; video++)
                    {
                        game.Logic.IncomeBonusVideoController.IncreaseBuffTime(3600f);
                    }

                    Assert.Equal(14400f, game.Logic.IncomeBonusVideoController.BuffRemainTime, 1);
                }

                // Moves the saved sign-out time 600 seconds back, written as ticks.
                using (SQLiteConnection connection = new SQLiteConnection(LORVAFEN.Common.GetFilePath("user.gamedata")))
                {
                    connection.Execute("update user_data set sign_out_time = ?", DateTime.UtcNow.AddSeconds(-600).Ticks);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    // Both timers have lost about 600 seconds; the 10-second margin covers
                    // start-up time.
                    Assert.InRange(game.Logic.IapController.CurrentStarterPack.RemainTime, 86400 - 610, 86400 - 590);
                    Assert.InRange(game.Logic.IncomeBonusVideoController.BuffRemainTime, 14400 - 610, 14400 - 590);
                    ((UserIapStore)game.Logic.IapController.CurrentStarterPack).RemainTime = 0.5f;
                    game.RunUntil(() => game.Logic.IapController.CurrentStarterPack == null);
                    Assert.False(StartedGame.View<HUDView>().HUDStarterPackIcon.gameObject.activeSelf);
                }

                // A third start keeps the expired pack gone.
                using (StartedGame game = new StartedGame(folder))
                {
                    Assert.Null(game.Logic.IapController.CurrentStarterPack);
                }
            }
        }
    }
}
