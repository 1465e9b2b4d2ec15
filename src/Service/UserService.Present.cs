/*
 * Loads present definitions, per-rarity present configs and per-user present records on first use.
 * Each present without a stored record gets a locked record with quantity 0. Every record is
 * linked to its definition. The getters return null for unknown ids or rarities, and the list
 * getters copy into new lists.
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
        //Lazy loading mode
        public Dictionary<int, Present> PresentDictionary
        {
            get
            {
                if (_presentDictionary == null)
                {
                    _presentDictionary = Connection.Table<Present>().ToDictionary(x => x.PresentId);
                }

                return _presentDictionary;
            }
        }
        public Dictionary<int, PresentConfig> PresentConfigDictionary
        {
            get
            {
                if(_presentConfigDictionary == null) {
                    // Keyed by Rarity, so only one config can exist per rarity; a repeated rarity
                    // makes ToDictionary throw.
                    _presentConfigDictionary = Connection.Table<PresentConfig>().ToDictionary(x => x.Rarity);
                }

                return _presentConfigDictionary;
            }
        }
        public Dictionary<int, UserPresent> UserPresentDictionary
        {
            get
            {
                if (_userPresentDictionary == null)
                {
                    // Stored rows for presents no longer defined are dropped. Two rows for the
                    // same PresentId make ToDictionary throw.
                    _userPresentDictionary = Connection.Table<UserPresent>().ToList().Where(x => PresentDictionary.ContainsKey(x.PresentId)).ToDictionary(x => x.PresentId);
                    
                    foreach (var present in PresentDictionary.Values)
                    {
                        var presentId = present.PresentId;
                        
                        if (!_userPresentDictionary.ContainsKey(presentId))
                        {
                            // New records start at Quantity 0 and IsUnlocked false, and are cached
                            // right after Create.
                            var newUserPresent = new UserPresent
                            {
                                PresentId = present.PresentId, Quantity = 0, IsUnlocked = false,
                            };
                            
                            //setup default
                            newUserPresent.Create();
                            _userPresentDictionary.Add(presentId,newUserPresent);
                        }

                        // Runs for loaded and new records alike, so every cached record has its
                        // definition attached.
                        _userPresentDictionary[presentId].Present = present;
                    }
                }

                return _userPresentDictionary;
            }
        }
        
        public Present GetPresent(int presentId)
        {
            if (PresentDictionary.ContainsKey(presentId))
                return PresentDictionary[presentId];

            return null;
        }
        
        public PresentConfig GetPresentConfig(int rarity)
        {
            if (PresentConfigDictionary.ContainsKey(rarity))
                return PresentConfigDictionary[rarity];

            return null;
        }

        public List<Present> GetPresentList()
        {
            // Returns a new list on each call; the Present objects are the cached ones.
            return PresentDictionary.Values.ToList();
        }
        
        public UserPresent GetUserPresent(int presentId)
        {
            return UserPresentDictionary.ContainsKey(presentId) ? UserPresentDictionary[presentId] : null;
        }

        public List<UserPresent> GetUserPresentList()
        {
            return UserPresentDictionary.Values.ToList();
        }
    }
}
