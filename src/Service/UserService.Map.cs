/*
 * Builds map lookups on first use and keeps them cached. MapLayoutDict turns museum blocks into an
 * ordered list of block ids per layout. UserMapDecoConfigDict holds the user's decoration choice
 * per layout and slot type. GetUserMapLayoutConfig adds a missing choice by copying the default
 * from GetMapLayoutConfig. The lookup helpers return null for unknown keys instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
    public partial class UserService
    {
        public Dictionary<int, List<int>> MapLayoutDict
        {
            get
            {
                if (_mapLayoutDict == null)
                {
                    // Groups blocks by LayoutId and orders each group by Sequence. For example,
                    // block 40 (layout 1, sequence 2) and block 30 (layout 1, sequence 1) give {1:
                    // [30, 40]}. The result is built once and reused, so later changes to
                    // MuseumBlockDict are not reflected.
                    _mapLayoutDict = MuseumBlockDict.Values.GroupBy(x => x.LayoutId).ToDictionary(x => x.Key, x => x.OrderBy(y => y.Sequence).Select(y => y.MuseumBlockId).ToList());
                }

                return _mapLayoutDict;
            }
        }

        public MapPath MapPath
        {
            get
            {
                // A null backing field, including one set through the setter, is replaced by a new
                // empty MapPath on the next read.
                if (_mapPath == null)
                {
                    _mapPath = new MapPath();
                }

                return _mapPath;
            }
            set { _mapPath = value; }
        }

        public int CurrentLayoutId => UserData.LayoutId;
        /// <summary>
        /// Requires a user record for MuseumUpgradeType.MuseumUpgradeId. If there is none,
        /// GetUserMuseumUpgrade returns null and reading UserLevel throws.
        /// </summary>
        public int CurrentMuseumLevel => GetUserMuseumUpgrade(MuseumUpgradeType.MuseumUpgradeId).UserLevel;
        public List<UserMuseumBlock> UserMapLayout { get; set; }

        private Dictionary<int, Dictionary<string, UserMapDecoConfig>> UserMapDecoConfigDict
        {
            get
            {
                if (_UserMapDecoConfigDict == null)
                {
                    // Outer key is layout and inner key is slot Type. Two stored rows with the
                    // same layout and Type make ToDictionary throw.
                    _UserMapDecoConfigDict = Connection.Table<UserMapDecoConfig>().GroupBy(x => x.LayoutId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.Type));
                }

                return _UserMapDecoConfigDict;
            }
        }

        public List<MapChangeLog> MapChangeLog
        {
            get
            {
                if (_mapChangeLog == null)
                {
                    _mapChangeLog = new List<MapChangeLog>();
                }

                return _mapChangeLog;
            }
        }

        public MuseumBlock GetMuseumBlock(int museumBlockId)
        {
            if (MuseumBlockDict.ContainsKey(museumBlockId))
            {
                return MuseumBlockDict[museumBlockId];
            }

            return null;
        }

        public Artifact GetArtifact(int artifactId)
        {
            if (ArtifactDict.ContainsKey(artifactId))
            {
                return ArtifactDict[artifactId];
            }

            return null;
        }

        public UserMapDecoConfig GetUserMapLayoutConfig(int layoutId, string slotType)
        {
            if (!UserMapDecoConfigDict.ContainsKey(layoutId))
            {
                // The empty inner dictionary is added even if the slot lookup below finds no
                // default, so the layout key stays afterwards.
                UserMapDecoConfigDict.Add(layoutId, new Dictionary<string, UserMapDecoConfig>());
            }

            if (!UserMapDecoConfigDict[layoutId].ContainsKey(slotType))
            {
                // Without a stored user choice, the default decoration comes from the layout
                // config. If there is no default, null is returned and nothing is cached for the
                // slot.
                var mapLayoutConfig = GetMapLayoutConfig(layoutId, slotType);
                if (mapLayoutConfig != null)
                {
                    UserMapDecoConfigDict[layoutId].Add(slotType, new UserMapDecoConfig()
                    {
                        LayoutId = layoutId,
                        Type = slotType,
                        DecorationId = mapLayoutConfig.DecorationId,
                    });
                    
                    // Create is called on the new record only after it is in the cache, and the
                    // same cached instance is returned to the caller.
                    UserMapDecoConfigDict[layoutId][slotType].Create();
                }
                else
                {
                    return null;
                }
            }

            return UserMapDecoConfigDict[layoutId][slotType];
        }

        public MapDecoConfig GetMapLayoutConfig(int layoutId, string slotType)
        {
            // Checks both levels, so an unknown layout or an unknown slot in a known layout both
            // give null.
            if (MapLayoutConfigDict.ContainsKey(layoutId) && MapLayoutConfigDict[layoutId].ContainsKey(slotType))
            {
                return MapLayoutConfigDict[layoutId][slotType];
            }

            return null;
        }

        public MapSlotConfig GetMapSlotConfig(string slotType)
        {
            if (MapSlotConfigDict.ContainsKey(slotType))
            {
                return MapSlotConfigDict[slotType];
            }
            return null;
        }
    }
}
