/*
 * Maps one row of the museum_block table and builds MapSlotDictionary from its JSON Param.
 * LoadJson first adds a MapSlot for each name in the "slots" array, with DecoType equal to that
 * name. For each key of the passed config dictionary that also appears as a top-level JSON key, it
 * then adds a slot whose DecoType is that JSON value and whose CustomPosition is taken from the
 * config's X, Y and Z. MapSlotDictionary stays null until a call gets past the "slots" check, and
 * each such call replaces it.
 */
using System.Collections.Generic;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;
using Facebook.MiniJSON;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds the museum blocks of each map layout
    /// </summary>
    [Table("museum_block")]
    public class MuseumBlock : IDataAccessObject
    {
        [PrimaryKey, AutoIncrement]
        [Column("museum_block_id")]
        public int MuseumBlockId { get; set; }

        [Column("layout")]
        public int LayoutId { get; set; }

        [Column("sequence")]
        public int Sequence { get; set; }
        
        [Column("unlock_order")]
        public int UnlockOrder { get; set; }

        [Column("type")] 
        public string Type { get; set; }

        [Column("exhibit_index")]
        public int ExhibitIndex { get; set; }

        [Column("param")]
        public string Param { get; set; }
        
        [Ignore]
        public Dictionary<string, MapSlot> MapSlotDictionary { get; protected set; }

        /// <summary>
        /// Entries go in through Dictionary.Add, which throws on a duplicate key. So a name
        /// repeated in "slots", or listed in "slots" and also matched as a config key, throws.
        /// </summary>
        public void LoadJson(Dictionary<string, MapSlotConfig> mapSlotConfigDict)
        {
            var jsonData = Json.Deserialize(Param) as Dictionary<string, object>;

            if (jsonData == null ||
                !jsonData.ContainsKey("slots"))
            {
                Debug.LogError(string.Format("Failed to import Maplayout. Json :{0}", Param));
                return;
            }

            MapSlotDictionary = new Dictionary<string, MapSlot>();

            // If "slots" is not an array, the freshly created dictionary stays empty and an error
            // is logged.
            var slots = jsonData["slots"] as List<object>;

            if (slots != null)
            {
                for (int i = 0; i < slots.Count; i++)
                {
                    string slotName = slots[i].ToString();

                    MapSlotDictionary.Add(slotName, new MapSlot
                    {
                        Name = slotName,
                        DecoType = slotName
                    });
                }

                // Example: with {"slots":["a"],"b":"c"} and a config key "b" at (1,2,3), the
                // result is "a" with DecoType "a", plus "b" with DecoType "c" and CustomPosition
                // (1,2,3). Config keys that are absent from the JSON are ignored.
                foreach (var key in mapSlotConfigDict.Keys)
                {
                    if (jsonData.ContainsKey(key))
                    {
                        MapSlotDictionary.Add(key, new MapSlot
                        {
                            Name = key,
                            DecoType = jsonData[key].ToString(),
                            CustomPosition = new Vector3(mapSlotConfigDict[key].X, mapSlotConfigDict[key].Y, mapSlotConfigDict[key].Z)
                        });
                    }
                }
            }
            else
            {
                Debug.LogError(string.Format("Failed to import Maplayout slots param. Json :{0}", Param));
            }
        }
    }
}
