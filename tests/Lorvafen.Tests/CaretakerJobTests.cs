/*
 * Drives a running game, started past its tutorial, through the taps a player makes on the
 * caretaker, hire, exhibit and challenge screens, and checks both what the views show and what
 * lands in the saved user tables. The private helpers do the tapping: each opens a screen from the
 * HUD or a list cell and returns the view it expects to be shown. RunUntil and Frames let the game
 * play on until a popup appears or goes. Each test owns its game in a using block; only the
 * restart test shares a data folder across three games, opened one after another.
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
    public class CaretakerJobTests
    {
        /// <summary>
        /// The counter lives in the closure and rises on each call of the predicate, so RunUntil
        /// stops on its (count + 1)th check; Frames(game, 30) answers false 30 times first.
        /// </summary>
        private static void Frames(StartedGame game, int count)
        {
            int frame = 0;
            game.RunUntil(() => ++frame > count);
        }

        private static CaretakerCollectionView Collection(StartedGame game)
        {
            game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Caretaker);
            return game.Shown<CaretakerCollectionView>();
        }

        /// <summary>
        /// Single throws unless exactly one cell carries that id, so a missing or doubled caretaker
        /// fails the test here.
        /// </summary>
        private static CaretakerInfoView Info(StartedGame game, int caretakerId)
        {
            Collection(game).CellList.Single(x => x.Data.CaretakerId == caretakerId).OnButtonClick();
            return game.Shown<CaretakerInfoView>();
        }

        /// <summary>
        /// Keeps the order of the Content children and drops inactive ones, so only the presents
        /// shown to the player are counted.
        /// </summary>
        private static PresentCell[] PresentCells(CaretakerInfoView info)
        {
            return Enumerable.Range(0, info.Content.childCount).Select(i => info.Content.GetChild(i).GetComponent<PresentCell>())
                .Where(x => x.gameObject.activeSelf).ToArray();
        }

        /// <summary>
        /// Sets one present's stock directly on the user's record and saves it, with no reward or
        /// popup involved.
        /// </summary>
        private static void SetPresents(StartedGame game, int presentId, int quantity)
        {
            UserPresent present = game.UserService.GetUserPresent(presentId);
            present.Quantity = quantity;
            present.Save();
        }

        /// <summary>
        /// Returns whichever of the three hire result popups is open, checked in this order, or
        /// null when none is; the casts to Popup give the ?? chain one common type.
        /// </summary>
        private static Popup HireResult()
        {
            return (Popup)StartedGame.View<GachaResultPopup>() ?? (Popup)StartedGame.View<GachaDuplicateResultPopup>() ?? StartedGame.View<GachaDuplicateMaxResultPopup>();
        }

        /// <summary>The player taps a hire button, once the last result has gone, and waits for the new result popup.</summary>
        private static Popup Hire(StartedGame game, int gachaIndex)
        {
            // Waits out the previous result first, so the popup found below is the new one and not
            // the one just closed.
            game.RunUntil(() => HireResult() == null);
            Frames(game, 60);
            GachaView gacha = game.Shown<GachaView>();
            gacha.OnGachaElementClicked(gacha.GachaElementArray[gachaIndex]);
            // The popup must both exist and no longer report busy before the caller reads its
            // texts.
            game.RunUntil(() => HireResult() != null && !HireResult().IsBusy());
            return HireResult();
        }

        [Fact]
        public void TheCollectionListsEveryCaretakerAndItsInfoMarksANewOneSeen()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                CaretakerCollectionView collection = Collection(game);
                // After the tutorial skip the list has six caretakers and only caretaker 1 is
                // unlocked.
                Assert.Equal(6, collection.CellList.Count);
                Assert.Equal(new[] { 1 }, collection.CellList.Where(x => x.IsUnlocked).Select(x => x.Data.CaretakerId));

                Assert.Equal("Ben", Info(game, 1).TextName.text);
                // Opening the info view is enough to clear is_new in the saved row.
                Assert.Equal(0, StartedGame.Saved<int>("select is_new from user_caretaker where caretaker_id = 1"));
            }
        }

        [Fact]
        public void ASlotIsBoughtForItsPriceAndACaretakerIsEquippedToAnExhibit()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                Collection(game).OnPositionClicked();
                // Exactly one slot is still locked, and the saved table shows it as slot 5.
                AvatarCell slot = game.Shown<CaretakerView>().CellList.Single(x => !x.IsUnlocked);
                slot.OnButtonClick();
                // The tap buys the slot at once: the coins drop to 500 and both the cell and the
                // saved row turn unlocked.
                Assert.Equal(500, game.UserService.UserCoin);
                Assert.True(slot.IsUnlocked);
                Assert.Equal(1, StartedGame.Saved<int>("select is_unlocked from user_caretaker_slot where caretaker_slot_id = 5"));

                StartedGame.View<CaretakerView>().OnClose();
                game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                game.Shown<MuseumManageView>().ElementList[0].OnCaretakerClicked();
                // Only caretaker 1 is owned, so the swap list has one element, and tapping it
                // closes the view once equipped.
                game.Shown<CaretakerSwapView>().CaretakerElementList.Single().OnButtonClick();
                game.RunUntil(() => StartedGame.View<CaretakerSwapView>() == null);
                Assert.Equal(1, StartedGame.Saved<int>("select count(*) from user_map_artifact where caretaker_id = 1"));
                Assert.Equal("Equipped", StartedGame.Saved<string>("select state from user_caretaker where caretaker_id = 1"));
            }
        }

        [Fact]
        public void PresentsRaiseTheAbilityWithinThePreviewAndTheResultPopupShowsIt()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // Three presents in all, two of id 1 and one of id 2; each visible cell is tapped
                // once.
                SetPresents(game, 1, 2);
                SetPresents(game, 2, 1);
                CaretakerInfoView info = Info(game, 1);
                foreach (PresentCell cell in PresentCells(info))
                {
                    cell.OnClicked();
                }

                // The ability starts at 10, so the preview spans 10 + 5 = 15 to 10 + 11 = 21, the
                // same bonus range of 5 to 11 checked on the saved row below.
                Assert.Contains("15 ~ 21", info.TextAbilityStat.text);
                info.OnUpgradeButtonClicked();
                CaretakerUpgradeResultPopup result = game.Shown<CaretakerUpgradeResultPopup>();
                int bonus = StartedGame.Saved<int>("select ability_stat_bonus from user_caretaker where caretaker_id = 1");
                Assert.InRange(bonus, 5, 11);
                Assert.Equal("10", result.TextPrevAbility.text);
                // The new value is the old one plus the saved bonus; a bonus of 7 gives "17".
                Assert.Equal((10 + bonus).ToString(), result.TextNewAbility.text);
                // All three presents are spent, though each cell was tapped only once.
                Assert.Equal(0, StartedGame.Saved<int>("select sum(quantity) from user_present"));
            }
        }

        [Fact]
        public void EquippedCaretakersSkillsChangeTheirExhibitsIncomeAndCooldownByType()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // The base tap value and cooldown are read before any caretaker is on the exhibit;
                // caretakers 1, 2 and 6 each stand for one skill type.
                game.Logic.ArtifactController.GainArtifact(1);
                game.Logic.ArtifactController.SetArtifact(1, 1);
                IUserArtifact artifact = game.Logic.ArtifactController.GetUserArtifact(1);
                long tapValue = artifact.ArtifactTapValue;
                float cooldown = artifact.TapCooldownTime;
                foreach (int caretakerId in new[] { 1, 2, 6 })
                {
                    game.Logic.CaretakerController.UnlockCaretaker(caretakerId);
                }

                game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                game.Shown<MuseumManageView>().ElementList[0].OnCaretakerClicked();
                CaretakerElementView element = game.Shown<CaretakerSwapView>().CaretakerElementList.Single(x => x.UserCaretaker.CaretakerId == 1);
                Assert.Equal("10%", element.TextSkillAmount1.text);
                element.OnButtonClick();
                // Decimal arithmetic keeps 1.1 exact before the cast truncates; a tap value of 25
                // gives 27.5 and then 27.
                Assert.Equal((long)(tapValue * 1.1m), artifact.ArtifactTapValue); // type 1: income
                Assert.Equal(cooldown, artifact.TapCooldownTime);

                game.Logic.ArtifactController.SetCaretakerSlot(1, 2);
                // Cooldowns are floats, so they are compared to three decimal places.
                Assert.Equal(cooldown * 0.9f, artifact.TapCooldownTime, 3); // type 2: cooldown reduced
                // With caretaker 6 the value is again base times 1.1, not 1.21, so an earlier
                // caretaker's skill no longer applies once swapped out.
                game.Logic.ArtifactController.SetCaretakerSlot(1, 6);
                Assert.Equal((long)(tapValue * 1.1m), artifact.ArtifactTapValue); // type 3: value and cooldown raised
                Assert.Equal(cooldown * 1.1f, artifact.TapCooldownTime, 3);
            }
        }

        [Fact]
        public void HiresCostTheirCurrencyTheNextCostsMoreAndANewCaretakerIsOwned()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // The tutorial skip leaves no gems, so these 100 are the whole stock.
                game.UserService.GainCurrency(Currency.Gem, 100);
                game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Gacha);
                Func<int[]> owned = () => game.UserService.GetUserCaretakerList().Where(x => x.IsOwned).Select(x => x.CaretakerId).ToArray();
                int[] before = owned();
                // Index 0 is the free hire and index 1 the paid one.
                Popup free = Hire(game, 0);
                int[] hired = owned().Except(before).ToArray(); // none if it drew the skip's caretaker 1 again
                Assert.Equal(hired.Length == 0, free is GachaDuplicateResultPopup);
                // Assert.All checks nothing when no new caretaker was hired, so the cast to
                // GachaResultPopup only runs when the popup must be that type.
                Assert.All(hired, id => Assert.Equal(game.UserService.GetTranslatedText("Character_" + id), ((GachaResultPopup)free).TextTitle.text));
                // The restart test relies on this free-hire countdown being at most 3600 seconds.
                Assert.InRange(StartedGame.Saved<float>("select free_gacha_remain_time from user_gacha where gacha_id = 1"), 3500f, 3600f);
                free.Back();

                Hire(game, 1).Back();
                // Gems go from 100 to 70, so the paid hire cost 30, and its button now asks 50 for
                // the next one.
                Assert.Equal(70, game.UserService.UserGem);
                Assert.Equal("50", game.Shown<GachaView>().GachaElementArray[1].TextCost.text);
            }
        }

        [Fact]
        public void AChallengesPagesAndItsCompletionPayTheirRewards()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                long coin = game.UserService.UserCoin, gem = game.UserService.UserGem;
                game.Shown<HUDView>().OnChallengeClicked();
                ChallengeView challenge = game.Shown<ChallengeView>();
                Assert.Equal(1, challenge.CurrentUserChallengePage.Page);
                // Artifacts 1 to 4 cover what pages 1 and 2 ask for.
                foreach (int artifactId in new[] { 1, 2, 3, 4 })
                {
                    game.Logic.ArtifactController.GainArtifact(artifactId);
                }

                foreach (int tab in new[] { 0, 1 })
                {
                    // Each page is claimed on its own tab, and its reward popup must be closed and
                    // gone before the next tab is used.
                    challenge.OnTabClicked(tab);
                    challenge.OnClaimClicked();
                    game.Shown<GainItemPopup>().OnBtnClosePopup();
                    game.RunUntil(() => StartedGame.View<GainItemPopup>() == null);
                }

                // The two pages together pay 500 coins and 10 gems.
                Assert.Equal(coin + 500, game.UserService.UserCoin);
                Assert.Equal(gem + 10, game.UserService.UserGem);
                Assert.True(challenge.BtnComplete.gameObject.activeSelf);
                // With both pages claimed, completing the challenge hires caretaker 5 and marks
                // challenge 1 finished.
                challenge.OnCompleteClicked();
                GachaResultPopup result = game.Shown<GachaResultPopup>();
                Assert.True(result.JobIcon1.gameObject.activeSelf || result.JobIconDouble1.gameObject.activeSelf); // its job is shown
                Assert.Equal(1, StartedGame.Saved<int>("select is_owned from user_caretaker where caretaker_id = 5"));
                Assert.Equal(1, StartedGame.Saved<int>("select is_finished from user_challenge where challenge_id = 1"));
            }
        }

        [Fact]
        public void APresentFromATappedVisitorIsUsedToUpgradeACaretaker()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                MapTapView mapTap = StartedGame.View<MapTapView>();
                // Time.timeScale is static and shared by the whole engine, so it is set back to 1
                // after the loop.
                Time.timeScale = 20f; // visitors come and go faster
                TapContainer tap = null;
                // Taps up to 100 visitors one at a time and stops at the first whose reward is a
                // present; if none is, the loop just ends and the check below fails.
                for (int i = 0; i < 100 && (tap == null || tap.RewardType != "Present"); i++)
                {
                    game.RunUntil(() => mapTap.MapObjectToEffectList.Any(x => x.Type == TapContainer.TapType.TapVisitor));
                    tap = mapTap.MapObjectToEffectList.First(x => x.Type == TapContainer.TapType.TapVisitor);
                    ((TapEffect)tap.Effect).OnClicked();
                }

                Time.timeScale = 1f;
                // Exactly one present is owned now, so the info view shows a single present cell.
                Assert.Equal(1, StartedGame.Saved<int>("select sum(quantity) from user_present"));
                CaretakerInfoView info = Info(game, 1);
                PresentCells(info).Single().OnClicked();
                info.OnUpgradeButtonClicked();
                Assert.Equal(0, StartedGame.Saved<int>("select sum(quantity) from user_present"));
                Assert.True(StartedGame.Saved<int>("select ability_stat_bonus from user_caretaker where caretaker_id = 1") > 0);
            }
        }
            [Fact]
        public void ABusyCaretakerCannotBeSwappedAndASlotStaysLockedWithoutItsPrice()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.Cheat(1, -1500); // the skip's coins spent
                // Caretaker 1 goes on exhibit 1 and is then tied to request 8 as an accepted job
                // with 1000 left, which makes it busy.
                game.Logic.ArtifactController.SetCaretakerSlot(1, 1);
                UserRequest request = game.UserService.GetUserRequest(8);
                request.State = RequestState.Accepted;
                request.RequestCharacterType = "Caretaker";
                request.RequestCharacterId = 1;
                request.RemainTime = 1000f;
                game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Artifact);
                MuseumManageView manage = game.Shown<MuseumManageView>();
                manage.ElementList[0].OnCaretakerClicked();
                Frames(game, 30);
                // Tapping the exhibit's caretaker button opens no swap view, even after 30 further
                // checks.
                Assert.Null(StartedGame.View<CaretakerSwapView>());

                manage.OnClose();
                Collection(game).OnPositionClicked();
                AvatarCell slot = game.Shown<CaretakerView>().CellList.Single(x => !x.IsUnlocked);
                slot.OnButtonClick();
                // Without the price the tap brings up the not-enough-currency popup, and neither
                // the cell nor the saved slot row changes.
                Assert.NotNull(game.Shown<NotEnoughCurrencyPopup>());
                Assert.False(slot.IsUnlocked);
                Assert.Equal(0, StartedGame.Saved<int>("select is_unlocked from user_caretaker_slot where caretaker_slot_id = 5"));
            }
        }

        [Fact]
        public void ADuplicateRaisesASkillOrPaysCashWhenAllAreAtMax()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                // The gems cover two paid hires: 30 for the first and 50 for the second, 80 of the
                // 100.
                game.UserService.GainCurrency(Currency.Gem, 100);
                foreach (int id in new[] { 1, 2, 3, 4 })
                {
                    game.Logic.CaretakerController.UnlockCaretaker(id);
                    // The test treats skill level 3 as the cap and relies on hire index 1 drawing
                    // only among caretakers 1 to 4, so every draw is a duplicate.
                    game.UserService.GetUserCaretakerSkill(id).UserLevel = 3;
                }

                long cash = game.UserService.UserCash;
                game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Gacha);
                GachaDuplicateMaxResultPopup max = Assert.IsType<GachaDuplicateMaxResultPopup>(Hire(game, 1));
                // With every skill capped, a duplicate pays cash, and the popup's amount text
                // equals the cash gained.
                Assert.Contains(game.UserService.UserCash - cash, new long[] { 10, 20, 50 }); // gacha_duplicate by rarity
                Assert.Equal((game.UserService.UserCash - cash).ToString(), max.TextGainAmount.text);
                max.OnCloseClicked();
                cash = game.UserService.UserCash;

                foreach (int id in new[] { 1, 2, 3, 4 })
                {
                    game.UserService.GetUserCaretakerSkill(id).UserLevel = 1;
                }

                Assert.IsType<GachaDuplicateResultPopup>(Hire(game, 1));
                // With the levels back at 1, exactly one of the four skills moves to level 2 and
                // no cash is paid.
                Assert.Equal(1, StartedGame.Saved<int>("select count(*) from user_caretaker_skill where caretaker_skill_id <= 4 and user_level = 2"));
                Assert.Equal(cash, game.UserService.UserCash);
            }
        }

        [Fact]
        public void HiresAreKeptOverARestartAndTheFreeOneWaitsForItsCooldown()
        {
            // The three games share one temporary data folder, so each later one starts from what
            // the earlier ones saved.
            using (TempDataFolder folder = new TempDataFolder())
            {
                using (StartedGame game = StartedGame.PastTutorial(folder))
                {
                    game.UserService.GainCurrency(Currency.Gem, 100);
                    game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Gacha);
                    Hire(game, 0).Back();
                    Hire(game, 1).Back();
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Gacha);
                    GachaView gacha = game.Shown<GachaView>();
                    Assert.Equal("50", gacha.GachaElementArray[1].TextCost.text);
                    int owned = game.UserService.GetUserCaretakerList().Count(x => x.IsOwned);
                    // The free hire is still cooling down, so tapping it adds no caretaker within
                    // 200 checks.
                    gacha.OnGachaElementClicked(gacha.GachaElementArray[0]);
                    Frames(game, 200);
                    Assert.Equal(owned, game.UserService.GetUserCaretakerList().Count(x => x.IsOwned));
                }

                using (SQLiteConnection connection = new SQLiteConnection(LORVAFEN.Common.GetFilePath("user.gamedata")))
                {
                    // Moves the saved sign-out time back 3600 seconds, stored as .NET ticks; the
                    // next start counts that hour as passed, which covers a countdown of at most
                    // 3600 seconds.
                    connection.Execute("update user_data set sign_out_time = ?", DateTime.UtcNow.AddSeconds(-3600).Ticks);
                }

                using (StartedGame game = new StartedGame(folder))
                {
                    game.Shown<HUDView>().OnTabClicked(HomeBar.TabType.Gacha);
                    Assert.Equal(0f, game.Shown<GachaView>().GachaElementArray[0].UserGacha.FreeGachaRemainTime);
                    Assert.NotNull(Hire(game, 0));
                }
            }
        }

        [Fact]
        public void AChallengePageCannotBeClaimedBeforeItsArtifactsAreOwned()
        {
            using (StartedGame game = StartedGame.PastTutorial())
            {
                game.Shown<HUDView>().OnChallengeClicked();
                ChallengeView challenge = game.Shown<ChallengeView>();
                game.Logic.ArtifactController.GainArtifact(3); // page 2 opens at three artifacts and asks for 3 and 4
                // Tab 1 is page 2; with only artifact 3 owned, its claim brings no reward popup
                // within 30 checks, no gems and no finished page.
                challenge.OnTabClicked(1);
                challenge.OnClaimClicked();
                Frames(game, 30);
                Assert.Null(StartedGame.View<GainItemPopup>());
                Assert.Equal(0, game.UserService.UserGem);
                Assert.Equal(0, StartedGame.Saved<int>("select is_finished from user_challenge_page where challenge_page_id = 2"));
            }
        }
    }
}
