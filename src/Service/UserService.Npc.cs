/*
 * Loads NPC definitions and per-user NPC records on first use. Any NPC without a stored record
 * gets a new record with State "None". Every record is linked to its definition through its Npc
 * property. The lookups return null for unknown ids.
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
        public Dictionary<int,Npc> NpcDictionary
        {
            get
            {
                if (_npcDictionary == null)
                {
                    _npcDictionary = Connection.Table<Npc>().ToDictionary(x => x.NpcId);
                }

                return _npcDictionary;
            }
        }


        public Dictionary<int, UserNpc> UserNpcDictionary
        {
            get
            {
                if (_userNpcDictionary == null)
                {
                    // GetNpc loads NpcDictionary first if needed. Stored rows for NPCs no longer
                    // defined are dropped, and two rows for the same NpcId make ToDictionary
                    // throw.
                    _userNpcDictionary = Connection.Table<UserNpc>().ToList().Where(x => GetNpc(x.NpcId) != null).ToDictionary(x => x.NpcId);
                    
                    foreach (var npc in NpcDictionary.Values)
                    {
                        var npcId = npc.NpcId;
                        
                        if (!_userNpcDictionary.ContainsKey(npcId))
                        {
                            // Created records start in State "None" and are cached right after
                            // Create.
                            var uNpc = new UserNpc
                            {
                                NpcId = npc.NpcId, State = "None",
                            };
                            
                            //setup default
                            uNpc.Create();
                            _userNpcDictionary.Add(npcId,uNpc);
                        }

                        // Runs for loaded and new records alike, so every cached record has its
                        // definition attached.
                        _userNpcDictionary[npcId].Npc = npc;
                    }
                }

                return _userNpcDictionary;
            }
        }

        public Npc GetNpc(int npcId)
        {
            if (NpcDictionary.ContainsKey(npcId))
                return NpcDictionary[npcId];

            return null;
        }
        
        public UserNpc GetUserNpc(int userNpcId)
        {
            // The dictionary is keyed by NpcId, so the argument must be an NPC id.
            return UserNpcDictionary.ContainsKey(userNpcId) ? UserNpcDictionary[userNpcId] : null;
        }
        
        public List<UserNpc> GetUserNpcList()
        {
            // Returns a new list on each call that holds the same cached records.
            return UserNpcDictionary.Values.ToList();
        }
    }
}
