/*
 * Opens the database through DatabaseTests.Connect and goes through every type in the models'
 * assembly that carries TableAttribute, skipping user_ tables and artifact_collection. For each
 * one it checks that the table exists, that it has every mapped column, and that all its rows load
 * into the type. It then checks the two single-row configs and that museum blocks and map actions
 * parse their JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace Lorvafen.Tests
{
    public class GameDataTests
    {
        [Fact]
        public void EveryConfigModelReadsItsRowsFromTheShippedData()
        {
            using (new TempDataFolder())
            {
                TMTSQLiteDatabaseService db = DatabaseTests.Connect();
                IEnumerable<Type> models = typeof(GeneralConfig).Assembly.GetTypes()
                    .Where(t => t.GetCustomAttributes(typeof(TableAttribute), false).Length > 0);
                foreach (Type model in models)
                {
                    TableMapping mapping = db.Connection.GetMapping(model);
                    if (mapping.TableName.StartsWith("user_") || mapping.TableName == "artifact_collection")
                    {
                        continue;
                    }

                    HashSet<string> columns = new HashSet<string>(
                        db.Connection.GetTableInfo(mapping.TableName).Select(c => c.Name));
                    // GetTableInfo yields no columns for a table that does not exist, so an empty
                    // set is reported as a missing table.
                    Assert.True(columns.Count > 0, mapping.TableName + " is missing");
                    foreach (TableMapping.Column column in mapping.Columns)
                    {
                        Assert.True(columns.Contains(column.Name), mapping.TableName + "." + column.Name + " is missing");
                    }

                    // The rows are discarded; the query only has to finish without throwing.
                    db.Connection.Query(mapping, "select * from \"" + mapping.TableName + "\"");
                }

                Assert.Single(db.Connection.Table<GeneralConfig>());
                Assert.Single(db.Connection.Table<AuctionConfig>());

                // ToDictionary throws on a repeated SlotName, so slot names must be unique for
                // this step to pass.
                Dictionary<string, MapSlotConfig> slotConfigs = db.Connection.Table<MapSlotConfig>().ToDictionary(x => x.SlotName);
                foreach (MuseumBlock block in db.Connection.Table<MuseumBlock>())
                {
                    block.LoadJson(slotConfigs);
                    Assert.NotEmpty(block.MapSlotDictionary);
                }

                Assert.All(db.Connection.Table<MapAction>().ToList(), action => Assert.True(action.LoadJson()));
                db.Disconnect();
            }
        }
    }
}
