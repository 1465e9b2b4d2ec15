/*
 * Loads request data on first use and caches it. The tables cover requests, their requirements,
 * target and reward pools, explore locations, caretaker rewards, and per-user request and delivery
 * records. Per-user requests follow the same pattern as other user tables: rows for unknown
 * requests are dropped and missing ones are created with State "None". Two spawn values are kept
 * in PlayerPrefs rather than in the database.
 */
using System;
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
        public Dictionary<int, Request> RequestDictionary
        {
            get
            {
                if (_requestDictionary == null)
                {
                    _requestDictionary = Connection.Table<Request>().ToDictionary(x => x.RequestId);
                }

                return _requestDictionary;
            }
        }
        
        public Dictionary<int, List<RequestRequirement>> RequestRequirementDictionary
        {
            get
            {
                if (_requestRequirementDictionary == null)
                {
                    // Each list keeps the row order returned by the table. A request with no
                    // requirements has no key at all, so callers must check ContainsKey before
                    // indexing.
                    _requestRequirementDictionary = Connection.Table<RequestRequirement>().GroupBy(x => x.RequestId).ToDictionary(x => x.Key, 
                        x => x.ToList());
                }

                return _requestRequirementDictionary;
            }
        }
        
        public Dictionary<int, List<RequestTargetPool>> RequestTargetPoolDictionary
        {
            get
            {
                if (_requestTargetPoolDictionary == null)
                {
                    // Keyed by PoolId, not by request id; several rows in one pool share a list.
                    _requestTargetPoolDictionary = Connection.Table<RequestTargetPool>().GroupBy(x => x.PoolId).ToDictionary(x => x.Key,
                        x => x.ToList());
                }

                return _requestTargetPoolDictionary;
            }
        }
        
        public Dictionary<int, List<RequestRewardPool>> RequestRewardPoolDictionary
        {
            get
            {
                if (_requestRewardPoolDictionary == null)
                {
                    // Keyed by PoolId like the target pools, with rows grouped into one list per
                    // pool.
                    _requestRewardPoolDictionary = Connection.Table<RequestRewardPool>().GroupBy(x => x.PoolId).ToDictionary(x => x.Key,
                        x => x.ToList());
                }

                return _requestRewardPoolDictionary;
            }
        }
        
        public Dictionary<int, ExploreLocation> ExploreLocationDictionary
        {
            get
            {
                if (_exploreLocationDictionary == null)
                {
                    _exploreLocationDictionary = Connection.Table<ExploreLocation>().ToDictionary(x => x.ExploreLocationId);
                }

                return _exploreLocationDictionary;
            }
        }

        public Dictionary<int, RequestRewardCaretaker> RequestRewardCaretakerDictionary
        {
            get
            {
                if (_requestRewardCaretakerDictionary == null)
                {
                    // Only one caretaker row per request is allowed; a repeated RequestId makes
                    // ToDictionary throw.
                    _requestRewardCaretakerDictionary = Connection.Table<RequestRewardCaretaker>().ToDictionary(x => x.RequestId);
                }

                return _requestRewardCaretakerDictionary;
            }
        }

        public int LastRequestId 
        {
            // The PlayerPrefs key is the property name, so renaming the property loses the stored
            // value. The value reads 0 until it is first set.
            get => PlayerPrefs.GetInt(nameof(LastRequestId));
            set => PlayerPrefs.SetInt(nameof(LastRequestId), value);
        }

        public float RequestSpawnRemainTime
        {
            // Stored under the property name as well. It reads 0 until it is first set.
            get => PlayerPrefs.GetFloat(nameof(RequestSpawnRemainTime), 0);
            set => PlayerPrefs.SetFloat(nameof(RequestSpawnRemainTime), value);
        }

        public Dictionary<int, UserRequest> UserRequestDictionary
        {
            get
            {
                if (_userRequestDictionary == null)
                {
                    // Stored rows for requests no longer defined are dropped. Two rows for the
                    // same RequestId make ToDictionary throw.
                    _userRequestDictionary = Connection.Table<UserRequest>().ToList().Where(x => RequestDictionary.ContainsKey(x.RequestId)).ToDictionary(x => x.RequestId);
                    
                    foreach (var Request in RequestDictionary.Values)
                    {
                        var RequestId = Request.RequestId;
                        
                        if (!_userRequestDictionary.ContainsKey(RequestId))
                        {
                            // Missing requests get a record with State "None", which is cached
                            // right after Create.
                            var newUserRequest = new UserRequest
                            {
                                RequestId = Request.RequestId, State = "None"
                            };
                            
                            //setup default
                            newUserRequest.Create();
                            _userRequestDictionary.Add(RequestId,newUserRequest);
                        }

                        // Runs for loaded and new records alike, attaching the definition to every
                        // cached record.
                        _userRequestDictionary[RequestId].Request = Request;
                    }
                }

                return _userRequestDictionary;
            }
        }

        public Dictionary<int, UserDeliverRequest> UserDeliverRequestDict
        {
            get
            {
                if (_userDeliverRequestDict == null)
                {
                    // Loaded as stored, keyed by its own id. Unlike UserRequestDictionary, rows
                    // are not checked against request definitions and no defaults are created.
                    _userDeliverRequestDict = Connection.Table<UserDeliverRequest>().ToDictionary(x=> x.UserDeliverRequestId);
                }

                return _userDeliverRequestDict;
            }
        }

        public Request GetRequest(int requestId)
        {
            if (RequestDictionary.ContainsKey(requestId))
                return RequestDictionary[requestId];

            return null;
        }
    }
}
