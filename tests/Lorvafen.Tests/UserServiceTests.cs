/*
 * Tests UserService on a direct database connection, with no game scene. Preload repeats
 * start-up's order: Init on the database, set the tracking service, then drain PreloadAsync
 * synchronously. Each test works inside a TempDataFolder, so the first Preload meets an empty
 * player file and creates a new player. The currency test then disconnects, reconnects and
 * preloads again on the same file to check what was saved.
 */
using System.Collections;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace Lorvafen.Tests
{
    public class UserServiceTests
    {
        /// <summary>A UserService on the connected database, preloaded as GameManager.PreloadService does.</summary>
        internal static UserService Preload(TMTSQLiteDatabaseService db)
        {
            UserService userService = new UserService();
            userService.Init(db);
            userService.SetTrackEventService(new TenjinService());
            IEnumerator preload = userService.PreloadAsync();
            // Each MoveNext runs the preload to its next yield; yielded values, nested enumerators
            // included, are discarded, so nothing waits across frames.
            while (preload.MoveNext())
            {
            }

            return userService;
        }

        private static int Count(TMTSQLiteDatabaseService db, string table)
        {
            // The table name is double-quoted as an SQL identifier; the names come from the test's
            // fixed list.
            return db.Connection.ExecuteScalar<int>("select count(*) from \"" + table + "\"");
        }

        [Fact]
        public void PreloadMakesANewPlayerWithAUserRowForEachConfigRow()
        {
            using (new TempDataFolder())
            {
                TMTSQLiteDatabaseService db = DatabaseTests.Connect();
                UserService userService = Preload(db);

                Assert.False(userService.NeedCreateUser());
                Assert.Equal("New User", userService.UserName);
                Assert.Equal(UserService.DefaultMapLayoutId, userService.CurrentLayoutId);
                Assert.Equal(0, userService.UserCoin);
                Assert.False(userService.HasTutorialFlag(TutorialFlag.IntroDialogue));
                // The first thief timer is drawn between the steal interval bounds, both ends
                // included by InRange.
                Assert.InRange(userService.NextThiefRemainTime, userService.StealMinInterval, userService.StealMaxInterval);
                Assert.Equal(1, Count(db, "user_data"));

                // Each row pairs a config table with the user table that must mirror it.
                string[,] covered =
                {
                    { "achievement", "user_achievement" }, { "artifact", "user_artifact" }, { "auction", "user_auction" },
                    { "caretaker", "user_caretaker" }, { "caretaker_slot", "user_caretaker_slot" },
                    { "caretaker_skill", "user_caretaker_skill" }, { "challenge", "user_challenge" },
                    { "challenge_page", "user_challenge_page" }, { "decoration", "user_decoration" },
                    { "museum_upgrade", "user_museum_upgrade" },
                    { "npc", "user_npc" }, { "thief", "user_thief" },
                };
                for (int i = 0; i < covered.GetLength(0); i++)
                {
                    // The config table must be non-empty, so the count comparison cannot pass as 0
                    // equal to 0.
                    Assert.True(Count(db, covered[i, 0]) > 0, covered[i, 0]);
                    // A new player gets exactly one user row per config row.
                    Assert.True(Count(db, covered[i, 0]) == Count(db, covered[i, 1]), covered[i, 1]);
                }

                db.Disconnect();
            }
        }

        [Fact]
        public void CurrencyRulesHoldAndSurviveAReconnect()
        {
            using (new TempDataFolder())
            {
                TMTSQLiteDatabaseService db = DatabaseTests.Connect();
                UserService userService = Preload(db);

                userService.GainCurrency(Currency.Coin, 100);
                // Spending 150 from 100 fails and leaves the balance at 100.
                Assert.False(userService.Spend("Coin", 150));
                Assert.Equal(100, userService.UserCoin);
                // The shortfall is 150 − 100 = 50.
                Assert.Equal(50, userService.GetNeededAmount("Coin", 150));
                // This spend succeeds and leaves 100 − 30 = 70, checked after the reconnect.
                Assert.True(userService.Spend("Coin", 30));

                // Buffered gems don't count toward the balance or toward what can be spent until
                // they are moved to main.
                userService.AddToBuffer(Currency.Gem, 5);
                Assert.Equal(0, userService.UserGem);
                Assert.False(userService.CanSpend("Gem", 5));
                userService.MoveBufferToMain(Currency.Gem, 5);
                Assert.Equal(5, userService.UserGem);

                userService.SetTutorialFlag(TutorialFlag.IntroDialogue);
                // The disconnect ends the session; the next Preload on the same file reads the
                // existing player instead of creating one.
                db.Disconnect();

                db = DatabaseTests.Connect();
                userService = Preload(db);
                Assert.Equal(70, userService.UserCoin);
                Assert.Equal(5, userService.UserGem);
                Assert.True(userService.HasTutorialFlag(TutorialFlag.IntroDialogue));
                // Only the flag that was set survives the reconnect; the flag after it is still
                // clear.
                Assert.False(userService.HasTutorialFlag(TutorialFlag.SelectCharacter));
                db.Disconnect();
            }
        }
    }
}
