/*
 * Checks that a database opened by Connect, which GameDataTests also uses, gets its user tables
 * from Upgrade, and that rows written through the models' Create and Save come back after a
 * disconnect and a fresh Connect.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;
using Melsatra.Data;

namespace Lorvafen.Tests
{
    public class DatabaseTests
    {
        internal static TMTSQLiteDatabaseService Connect()
        {
            TMTSQLiteDatabaseService db = new TMTSQLiteDatabaseService();
            // The handler is attached before Init, so a Connected raised while Init runs still
            // triggers Upgrade; the list passed to Upgrade is empty.
            db.Connected += () => db.Upgrade(new List<int>());
            db.Init("user.gamedata", "app.gamedata");
            return db;
        }

        [Fact]
        public void UpgradeCreatesUserTablesAndRowsSurviveReconnect()
        {
            using (new TempDataFolder())
            {
                TMTSQLiteDatabaseService db = Connect();
                List<string> userTables = db.Connection.QueryScalars<string>(
                    "select name from main.sqlite_master where type = 'table' and name like 'user_%'");
                // In LIKE the underscore matches any single character, so the pattern counts
                // tables whose name starts with "user" plus at least one more character; exactly
                // 27 must exist.
                Assert.Equal(27, userTables.Count);

                UserArtifact artifact = new UserArtifact { ArtifactId = 7, UserLevel = 1, IsOwned = true };
                artifact.Create();
                artifact.UserLevel = 3;
                artifact.Save();

                UserDeliverRequest deliver = new UserDeliverRequest { RequestType = "DeliverArtifact" };
                deliver.Create();
                Assert.True(deliver.UserDeliverRequestId > 0);

                db.Disconnect();
                // Reconnecting makes the reads below come from the stored database rather than
                // from the objects still in memory.
                db = Connect();

                UserArtifact stored = db.Connection.Table<UserArtifact>().Single();
                Assert.Equal(3, stored.UserLevel);
                Assert.True(stored.IsOwned);
                Assert.Equal("DeliverArtifact", db.Connection.Table<UserDeliverRequest>().Single().RequestType);
                db.Disconnect();
            }
        }
    }
}
