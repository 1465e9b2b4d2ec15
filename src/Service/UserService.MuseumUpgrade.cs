/*
 * Loads museum upgrade definitions and their per-level rows, then builds one user record per
 * definition. For any definition the user lacks, it creates a record at the lowest configured
 * level. Each record is linked to its definition and to its current and next level rows.
 * CanUpgrade and IncreaseMuseumUpgradeLevel read those rows to step levels. A level-up saves the
 * record, refreshes the links and tracks an event. It also notifies CurrentMuseumLevel listeners
 * when the main museum upgrade changes.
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
        private Dictionary<int, MuseumUpgrade> MuseumUpgradeDict
        {
            get
            {
                if (_museumUpgradeDict == null)
                {
                    _museumUpgradeDict = Connection.Table<MuseumUpgrade>().ToDictionary(x => x.MuseumUpgradeId); ;
                }

                return _museumUpgradeDict;
            }
        }

        private Dictionary<int, Dictionary<int, MuseumUpgradeLevel>> MuseumUpgradeLevelDict
        {
            get
            {
                if (_museumUpgradeLevelDict == null)
                {
                    // Maps upgrade id to level to row. A repeated level within one upgrade makes
                    // ToDictionary throw.
                    _museumUpgradeLevelDict = Connection.Table<MuseumUpgradeLevel>().GroupBy(x => x.MuseumUpgradeId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.Level)); ;
                }

                return _museumUpgradeLevelDict;
            }
        }

        private Dictionary<int, UserMuseumUpgrade> UserMuseumUpgadeDict
        {
            get
            {
                if (_userMuseumUpgradeDict == null)
                {
                    // Drops stored rows whose upgrade is no longer defined. Two stored rows for
                    // the same upgrade id make ToDictionary throw.
                    _userMuseumUpgradeDict = Connection.Table<UserMuseumUpgrade>().ToList().Where(x => MuseumUpgradeDict.ContainsKey(x.MuseumUpgradeId)).ToDictionary(x => x.MuseumUpgradeId);

                    foreach (var mu in MuseumUpgradeDict.Values)
                    {
                        var muId = mu.MuseumUpgradeId;
                        UserMuseumUpgrade umu = null;
                        if (!_userMuseumUpgradeDict.ContainsKey(muId))
                        {
                            // With no level rows the record starts at 0. Otherwise it starts at
                            // the lowest configured level: with levels 0, 1 and 2 the start is 0,
                            // and with levels 1 to 5 it is 1.
                            var userLevel = 0;
                            if(MuseumUpgradeLevelDict.ContainsKey(muId))
                            {
                                userLevel = MuseumUpgradeLevelDict[muId].Min(x => x.Value.Level);
                            }
                            
                            umu = new UserMuseumUpgrade()
                            {
                                MuseumUpgradeId = mu.MuseumUpgradeId, UserLevel = userLevel
                            };
                            umu.Create();
                            
                            _userMuseumUpgradeDict.Add(muId,umu);
                        }
                        // Read back from the dictionary so loaded and newly created records both
                        // pass through the linking below.
                        umu = _userMuseumUpgradeDict[muId];
                        umu.MuseumUpgrade = mu;
                        if (MuseumUpgradeLevelDict.ContainsKey(muId))
                        {
                            // CurrentLevel stays unset when the user level has no row, for example
                            // level 0 when rows start at 1.
                            if (MuseumUpgradeLevelDict[muId].ContainsKey(umu.UserLevel))
                            {
                                umu.CurrentLevel = MuseumUpgradeLevelDict[muId][umu.UserLevel];
                            }

                            // NextLevel stays unset at the highest configured level; CanUpgrade
                            // reports that state as false.
                            if (MuseumUpgradeLevelDict[muId].ContainsKey(umu.UserLevel + 1))
                            {
                                umu.NextLevel = MuseumUpgradeLevelDict[muId][umu.UserLevel + 1];
                            }
                        }
                        else
                        {
                            // Logged once per definition without level rows. The user record is
                            // still kept, but its level links stay unset.
                            Debug.LogError("MuseumUpgradeId not found in MuseumUpgradeLevel table");
                        }
                    }
                }

                return _userMuseumUpgradeDict;
            }
        }

        public UserMuseumUpgrade GetUserMuseumUpgrade(int museumUpgradeId)
        {
            if (UserMuseumUpgadeDict.ContainsKey(museumUpgradeId))
            {
                return UserMuseumUpgadeDict[museumUpgradeId];
            }

            return null;
        }

        public MuseumUpgradeLevel GetMuseumUpgradeLevel(int museumUpgradeId,int level)
        {
            if (MuseumUpgradeLevelDict.ContainsKey(museumUpgradeId) && MuseumUpgradeLevelDict[museumUpgradeId].ContainsKey(level))
            {
                return MuseumUpgradeLevelDict[museumUpgradeId][level];
            }

            return null;
        }

        /// <summary>
        /// True only if a row exists for the level after the user's. With rows 1 to 5, level 3
        /// gives true and level 5 gives false. No cost or requirement is checked.
        /// </summary>
        public bool CanUpgrade(int museumUpgradeId)
        {
            var umu = GetUserMuseumUpgrade(museumUpgradeId);
            if (umu != null)
            {
                var nextLevel = GetMuseumUpgradeLevel(museumUpgradeId,umu.UserLevel + 1);
                if (nextLevel != null)
                {
                    return true;
                }
            }
            return false;
        }

        public void IncreaseMuseumUpgradeLevel(int museumUpgradeId, bool isInit = false)
        {
            var umu = GetUserMuseumUpgrade(museumUpgradeId);
            if (umu != null)
            {
                var nextLevel = GetMuseumUpgradeLevel(museumUpgradeId, umu.UserLevel + 1);
                if (nextLevel != null)
                {
                    // The level is raised and saved before the links are refreshed, so NextLevel
                    // is looked up from the new level. For example, level 2 becomes 3,
                    // CurrentLevel becomes row 3 and NextLevel becomes row 4, or null if there is
                    // none.
                    umu.UserLevel++;
                    umu.Save();
                    umu.CurrentLevel = nextLevel;
                    umu.NextLevel = GetMuseumUpgradeLevel(museumUpgradeId, umu.UserLevel + 1);

                    if (museumUpgradeId == MuseumUpgradeType.MuseumUpgradeId)
                    {
                        // Only the main museum upgrade raises this change, because
                        // CurrentMuseumLevel reads only that upgrade's level.
                        this.RaisePropertyChanged(nameof(CurrentMuseumLevel), PropertyChanged);
                    }

                    // The :000 format pads to at least three digits. Upgrade 7 reaching level 12
                    // gives "funnel_c_museumupgrade_007_012"; values above 999 print in full.
                    var funnel = $"funnel_c_museumupgrade_{museumUpgradeId:000}_{umu.UserLevel:000}";
                    TrackEventWithSession(funnel);
                }
                else
                {
                    Debug.LogError($"IncreaseMuseumUpgradeLevel failed, Level not found: ID:{museumUpgradeId}, Level:{umu.UserLevel + 1}");
                }
            }
            else
            {
                Debug.LogError($"IncreaseMuseumUpgradeLevel failed, ID not found: {museumUpgradeId}");
            }
        }

        public void UnlockMuseumUpgrade(int museumUpgradeId)
        {
            var userUpgrade = GetUserMuseumUpgrade(museumUpgradeId);
            if (userUpgrade != null)
            {
                // Acts only at level 0, moving it to 1 if a level-1 row exists; otherwise the
                // increase logs an error. Records already above 0 are left unchanged.
                if (userUpgrade.UserLevel == 0)
                {
                    IncreaseMuseumUpgradeLevel(museumUpgradeId,true);
                }
            }
        }

        public List<IUserMuseumUpgrade> GetUserMuseumUpgradeList()
        {
            // Returns a new list on each call, but the elements are the same cached records, so
            // changes to them affect the service's state.
            return UserMuseumUpgadeDict.Values.Cast<IUserMuseumUpgrade>().ToList();
        }
    }
}
