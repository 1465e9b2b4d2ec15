/*
 * Loads static game tables for achievements, artifacts, pricing, levels and auctions from
 * Connection into dictionaries, and keeps each one in a backing field the first time its property
 * is read. Each per-user table is then joined to its static table. A default user row is created
 * and persisted for every static entry that has none, and each user row gets a reference back to
 * its definition. The user caches build on the static caches: UserArtifactDict reads ArtifactDict
 * and ArtifactLevelDict, and UserMapArtifactDict resolves entries through GetUserArtifact and
 * GetUserCaretaker. Lookup methods return null on an unknown key, and nothing in this file clears
 * a cache once it is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra.Data;
using UnityDI;


using LORVAFEN.Models;

namespace LORVAFEN.Service {
    /// <summary>
    /// Supplies data about the currently logged in user.
    /// </summary>
    public partial class UserService : IAchievementService, IArtifactService, IArtifactUpgradeService, 
        IAuctionService, IAuctionHouseService, ICaretakerService, ICaretakerSkillService, IChallengeService, ICharacterService,
        ICheatService, ICloudService, INotifyPropertyChanged, IDecorationService, IDialogueService, IFacebookInviteService,
        IGachaService, IGemRecoveryService, IGeneralConfigService, IIapService, IIapDataService, IIncomeService,
        IIncomeBonusVideoService, IMapActionService, IMapService, IMuseumUpgradeService, IPresentService, IRequestService,
        IScriptService, IStatService, ITapVisitorService, IThiefService, ITicketService, ITranslationService,ITrendService,
        ITutorialService, IUserDataService, IVisitorService {


        /// <summary>
        /// Achievement definitions keyed by AchievementId, read from the table on first access
        /// only; ToDictionary throws if two rows share an id.
        /// </summary>
        public Dictionary<int, Achievement> AchievementDictionary {
            get {
                if(_achievementDictionary == null) {
                    _achievementDictionary = Connection.Table<Achievement>().ToDictionary(x=>x.AchievementId);
                }

                return _achievementDictionary;
            }
        }

        /// <summary>
        /// Achievement type definitions keyed by AchievementTypeId; UserAchievementTypeDictionary
        /// is built from this cache.
        /// </summary>
        public Dictionary<int, AchievementType> AchievementTypeDictionary {
            get {
                if(_AchievementTypeDictionary == null) {
                    _AchievementTypeDictionary = Connection.Table<AchievementType>().ToDictionary(x=>x.AchievementTypeId);
                }

                return _AchievementTypeDictionary;
            }
        }
        public Dictionary<int, UserAchievement> UserAchievementDictionary {
            get {
                if(_userAchievementDictionary == null) {
                    // User rows whose AchievementId has no definition are dropped before keying,
                    // so stale rows never reach callers; duplicate AchievementIds among the
                    // remaining rows make ToDictionary throw.
                    _userAchievementDictionary = Connection.Table<UserAchievement>().ToList().Where(x=>AchievementDictionary.ContainsKey(x.AchievementId)).ToDictionary(x=>x.AchievementId);

                    // Each definition ends up with exactly one user row: missing ones are created
                    // and persisted with Create(), then every row, new or loaded, gets its
                    // Achievement set so callers can read the definition without a second lookup.
                    foreach(var item in AchievementDictionary) {
                        if(!_userAchievementDictionary.ContainsKey(item.Key)) {
                            var newData = new UserAchievement();
                            newData.AchievementId = item.Key;
                            newData.Create();

                            _userAchievementDictionary[item.Key] = newData;
                        }

                        _userAchievementDictionary[item.Key].Achievement = item.Value;
                    }
                }

                return _userAchievementDictionary;
            }
        }

        public Dictionary<int, UserAchievementType> UserAchievementTypeDictionary {
            get {
                if(_userAchievementTypeDictionary == null) {
                    // Same merge as for achievements, keyed by AchievementTypeId; rows for unknown
                    // types are dropped, and new rows start with Amount 0.
                    _userAchievementTypeDictionary = Connection.Table<UserAchievementType>().ToList().Where(x=>AchievementTypeDictionary.ContainsKey(x.AchievementTypeId)).ToDictionary(x=>x.AchievementTypeId);
                    foreach(var item in AchievementTypeDictionary) {
                        if(!_userAchievementTypeDictionary.ContainsKey(item.Key)) {
                            var newData = new UserAchievementType();
                            newData.AchievementTypeId = item.Value.AchievementTypeId;
                            newData.Amount = 0;
                            newData.Create();

                            _userAchievementTypeDictionary[item.Key] = newData;
                        }

                        _userAchievementTypeDictionary[item.Key].AchievementType = item.Value;
                    }
                }

                return _userAchievementTypeDictionary;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the id has no definition.
        /// </summary>
        public Achievement GetAchievement(int achievementId) {
            if(AchievementDictionary.ContainsKey(achievementId)) {
                return AchievementDictionary[achievementId];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Because the cache holds a row for every defined achievement, null here means only that
        /// the id is not a defined achievement.
        /// </summary>
        public UserAchievement GetUserAchievement(int achievementId) {
            if(UserAchievementDictionary.ContainsKey(achievementId)) {
                return UserAchievementDictionary[achievementId];
            } else {
                return null;
            }
        }


        /// <summary>
        /// Null only for a type id absent from AchievementTypeDictionary, since every defined type
        /// gets a row when the cache is built.
        /// </summary>
        public UserAchievementType GetUserAchievementType(int AchievementTypeId) {
            if(UserAchievementTypeDictionary.ContainsKey(AchievementTypeId)) {
                return UserAchievementTypeDictionary[AchievementTypeId];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Builds a new list on each call, but the UserAchievement objects in it are the cached
        /// instances, so changes to them show up in the cache.
        /// </summary>
        public List<UserAchievement> GetUserAchievementList() {
            return UserAchievementDictionary.Values.ToList();
        }




        /// <summary>
        /// Artifact definitions keyed by ArtifactId; UserArtifactDict, AuctionPoolDict and the user
        /// map entries all depend on it.
        /// </summary>
        public Dictionary<int, Artifact> ArtifactDict {
            get {
                if(_artifactDict == null) {
                    _artifactDict = Connection.Table<Artifact>().ToDictionary(x=>x.ArtifactId);
                }

                return _artifactDict;
            }
        }

        public Dictionary<int, ArtifactCost> ArtifactCostDict {
            get {
                if(_artifactCostDict == null) {
                    // Keyed by ArtifactCount rather than by a row id, so GetArtifactCostFactor can
                    // look up a cost factor by how many artifacts there are.
                    _artifactCostDict = Connection.Table<ArtifactCost>().ToDictionary(x=>x.ArtifactCount);
                }

                return _artifactCostDict;
            }
        }

        /// <summary>
        /// Pricing rows keyed by ArtifactPricingId; GetDynamicArtifactPricing walks these keys in
        /// ascending order.
        /// </summary>
        public Dictionary<int, ArtifactPricing> ArtifactPricingDict {
            get {
                if(_artifactPricingDict == null) {
                    _artifactPricingDict = Connection.Table<ArtifactPricing>().ToDictionary(x=>x.ArtifactPricingId);
                }

                return _artifactPricingDict;
            }
        }

        public Dictionary<int, UserArtifact> UserArtifactDict {
            get {
                if(_userArtifactDict == null) {
                    // Rows for artifacts with no definition are discarded before keying; duplicate
                    // ArtifactIds among the rest make ToDictionary throw.
                    _userArtifactDict = Connection.Table<UserArtifact>().ToList().Where(x=>ArtifactDict.ContainsKey(x.ArtifactId)).ToDictionary(x=>x.ArtifactId);

                    foreach(var item in ArtifactDict) {
                        if(!_userArtifactDict.ContainsKey(item.Key)) {
                            // A missing user row starts as not owned, not discovered, flagged new
                            // and at level 1, and is persisted at once.
                            var newData = new UserArtifact();
                            newData.ArtifactId = item.Key;
                            newData.IsOwned = false;
                            newData.IsDiscovered = false;
                            newData.IsNew = true;
                            newData.UserLevel = 1;
                            newData.Create( );

                            _userArtifactDict[item.Key] = newData;
                        }

                        _userArtifactDict[item.Key].Artifact = item.Value;

                        // A stored level of 0 is raised to 1 and saved, so every cached artifact
                        // has a level of at least 1 before its level data is resolved.
                        if(_userArtifactDict[item.Key].UserLevel == 0) {
                            _userArtifactDict[item.Key].UserLevel = 1;
                            _userArtifactDict[item.Key].Save();
                        }
                        // Level data comes from ArtifactLevelDict, and GetArtifactLevel returns
                        // null for a missing level; for example, with levels 1 to 5 defined, an
                        // artifact at level 5 gets a NextLevelData of null.
                        _userArtifactDict[item.Key].LevelData = GetArtifactLevel(_userArtifactDict[item.Key].UserLevel);
                        _userArtifactDict[item.Key].NextLevelData = GetArtifactLevel(_userArtifactDict[item.Key].UserLevel+1);
                    }
                }

                return _userArtifactDict;
            }
        }

		/// <summary>
		/// User map entries grouped by LayoutId, each layout holding its own list;
		/// CreateUserMapArtifact adds to these lists in place.
		/// </summary>
		private Dictionary<int, List<UserMapArtifact>> UserMapArtifactDict {
			get {
				if(_userMapArtifactDict == null) {
					_userMapArtifactDict = Connection.Table<UserMapArtifact>().GroupBy(x=>x.LayoutId).ToDictionary(x=>x.Key, x=>x.ToList());

                    foreach(var layoutMapArtifacts in _userMapArtifactDict.Values) {
                        foreach(var userMapArtifact in layoutMapArtifacts) {
                            // An id of 0 or below leaves the link null. GetUserArtifact also
                            // returns null for an id with no definition, so UserArtifact can be
                            // null even when ArtifactId is positive.
                            if(userMapArtifact.ArtifactId > 0) {
                                userMapArtifact.UserArtifact = GetUserArtifact(userMapArtifact.ArtifactId);
                            }
                            if(userMapArtifact.CaretakerId > 0) {
                                userMapArtifact.UserCaretaker = GetUserCaretaker(userMapArtifact.CaretakerId);
                            }
                        }
                    }
				}

				return _userMapArtifactDict;
			}
		}

		/// <summary>
		/// The GeneralConfig getters below read the current config value on every access and do no
		/// caching of their own.
		/// </summary>
		public float ArtifactRefreshTime {
			get {
				return GeneralConfig.ArtifactRefreshTime;
			}
		}

        public float TrendMatchYes {
            get {
                return GeneralConfig.TrendMatchYes;
            }
        }

        public float TrendMatchNo {
            get {
                return GeneralConfig.TrendMatchNo;
            }
        }

        public float ArtifactPricingMin {
			get {
				return GeneralConfig.ArtifactPricingMin;
			}
		}

		public float ArtifactPricingMax {
			get {
				return GeneralConfig.ArtifactPricingMax;
			}
		}

		public int UnlockThiefRequestId {
			get {
				return GeneralConfig.UnlockThiefRequestId;
			}
		}

		public float RushVideoReduceTime {
			get {
				return GeneralConfig.RushVideoReduceTime;
			}
		}

        /// <summary>
        /// Returns null for an id with no artifact definition; the first call builds the whole
        /// UserArtifactDict, including any rows it creates.
        /// </summary>
        public UserArtifact GetUserArtifact(int artifactId) {
            if(UserArtifactDict.ContainsKey(artifactId)) {
                return UserArtifactDict[artifactId];
            } else {
                return null;
            }
        }

        /// <summary>
        /// New list on each call, holding the same cached UserArtifact instances.
        /// </summary>
        public List<UserArtifact> GetUserArtifactList() {
            return UserArtifactDict.Values.ToList();
        }

		/// <summary>
		/// When the layout has no entries, a fresh empty list is returned but not stored, so adding
		/// to it registers nothing; use CreateUserMapArtifact to add entries.
		/// </summary>
		private List<UserMapArtifact> GetUserMapArtifactList(int layoutId) {
			if (UserMapArtifactDict.ContainsKey(layoutId)) {
				return UserMapArtifactDict[layoutId];
			} else {
				return new List<UserMapArtifact>();
			}
		}

        /// <summary>
        /// Uses the layout currently recorded in _userData.LayoutId.
        /// </summary>
        public List<UserMapArtifact> GetUserMapArtifactList() {
            return GetUserMapArtifactList(_userData.LayoutId);
        }

        /// <summary>
        /// Returns the first entry in the layout whose ExhibitIndex matches, or null when the
        /// layout is unknown or no entry has that index.
        /// </summary>
        public UserMapArtifact GetUserMapArtifact(int layoutId, int exhibitIndex) {
            UserMapArtifact userMapArtifact = null;

            if(UserMapArtifactDict.ContainsKey(layoutId)) {
                userMapArtifact = UserMapArtifactDict[layoutId].FirstOrDefault(x=>x.ExhibitIndex == exhibitIndex);
            }

            return userMapArtifact;
        }

        /// <summary>
        /// The argument is passed through as the exhibit index within the current layout.
        /// </summary>
        public UserMapArtifact GetUserMapArtifact(int exhibitId) {
            return GetUserMapArtifact(_userData.LayoutId, exhibitId);
        }

        /// <summary>
        /// Creates the layout's list first, so the Add further down cannot fail on a missing key.
        /// </summary>
        public UserMapArtifact CreateUserMapArtifact(int layoutId, int unlockOrder, int exhibitIndex, bool isUnlocked) {
            if(!UserMapArtifactDict.ContainsKey(layoutId)) {
                UserMapArtifactDict.Add(layoutId, new List<UserMapArtifact>());
            }

            // If an entry already exists at this index it is returned unchanged, and unlockOrder
            // and isUnlocked are ignored; only a new entry is persisted with Create() and
            // appended.
            var userMapArtifact = GetUserMapArtifact(layoutId, exhibitIndex);
            if(userMapArtifact == null) {
                userMapArtifact = new UserMapArtifact();
                userMapArtifact.LayoutId = layoutId;
                userMapArtifact.UnlockOrder = unlockOrder;
                userMapArtifact.ExhibitIndex = exhibitIndex;
                userMapArtifact.IsUnlocked = isUnlocked;
                userMapArtifact.Create();

                UserMapArtifactDict[layoutId].Add(userMapArtifact);
            }

            return userMapArtifact;
        }

        /// <summary>
        /// Does nothing when no entry exists at the index; otherwise it sets the entry unlocked and
        /// saves it.
        /// </summary>
        public void UnlockUserMapArtifact(int layoutId, int exhibitIndex) {
            var userMapArtifact = GetUserMapArtifact(layoutId, exhibitIndex);

            if(userMapArtifact != null) {
                userMapArtifact.IsUnlocked = true;
                userMapArtifact.Save();
            }
        }

        /// <summary>
        /// False both for an unknown artifact id and for a known artifact that is not owned.
        /// </summary>
        public bool IsUnlockedArtifact(int artifactId) {
            var userArtifact = GetUserArtifact(artifactId);
            if(userArtifact != null) {
                return userArtifact.IsOwned;
            }
            return false;
        }

        public string GetArtifactTip(int artifactId) {
			return null;
        }

        /// <summary>
        /// An exact ArtifactCount match wins; otherwise the nearest key is used, e.g. with keys 5
        /// and 10 a count of 7 has differences 2 and 3 and takes key 5.
        /// </summary>
        public long GetArtifactCostFactor(int artifactCount) {

            long artifactCost = 0;
            if(ArtifactCostDict.ContainsKey(artifactCount)) {
                artifactCost = ArtifactCostDict[artifactCount].ArtifactCostFactor;
            } else {
                int minDifference = int.MaxValue;
                int closestKey = 0;

                foreach(var item in ArtifactCostDict.Keys) {
                    int difference = System.Math.Abs(item - artifactCount);

                    // The strict less-than means a tie keeps the key met first in the dictionary's
                    // enumeration. With an empty table closestKey stays 0 and the indexer below
                    // throws KeyNotFoundException.
                    if(difference < minDifference) {
                        minDifference = difference;
                        closestKey = item;
                    }
                }

                artifactCost = ArtifactCostDict[closestKey].ArtifactCostFactor;
            }

            return artifactCost;
        }

        /// <summary>
        /// Direct lookup by id, with null for an unknown id; GetDynamicArtifactPricing instead
        /// chooses by artifact count.
        /// </summary>
        public ArtifactPricing GetArtifactPricing(int artifactPricingId) {
            if(ArtifactPricingDict.ContainsKey(artifactPricingId)) {
                return ArtifactPricingDict[artifactPricingId];
            }

            return null;
        }

        /// <summary>
        /// Walks pricing ids in ascending order and keeps the last row whose ArtifactCount
        /// threshold the count reaches, stopping at the first row it does not. For example, ids 1,
        /// 2 and 3 with thresholds 0, 10 and 25 and a count of 12 give id 2. This relies on
        /// thresholds rising with id.
        /// </summary>
        public ArtifactPricing GetDynamicArtifactPricing(int artifactCount) {

            var retValue = (ArtifactPricing)null;
            var keyOrder = ArtifactPricingDict.Keys.OrderBy(x=>x);

            foreach(var item in keyOrder) {
                if(artifactCount >= ArtifactPricingDict[item].ArtifactCount) {
                    retValue = ArtifactPricingDict[item];
                } else {
                    break;
                }
            }

            // A count below the first row's threshold falls back to the row with the highest id;
            // an empty table makes Last() throw InvalidOperationException.
            if(retValue == null) {
                retValue = ArtifactPricingDict[keyOrder.Last()];
            }

            return retValue;
        }


		public Dictionary<int, ArtifactPayoutMultiplier> ArtifactPayoutMultiplierDict {
			get {
				if(_ArtifactPayoutMultiplierDict == null) {
					// Keyed by each row's Ar value, which is the key GetPayoutMultiplier takes.
					_ArtifactPayoutMultiplierDict = Connection.Table<ArtifactPayoutMultiplier>().ToDictionary(x=>x.Ar);
				}

				return _ArtifactPayoutMultiplierDict;
			}
		}

		public Dictionary<int, ArtifactLevel> ArtifactLevelDict {
			get {
				if(_ArtifactLevelDict == null) {
					// Keyed by Level; UserArtifactDict reads it through GetArtifactLevel to fill
					// LevelData and NextLevelData.
					_ArtifactLevelDict = Connection.Table<ArtifactLevel>().ToDictionary(x=>x.Level);
				}

				return _ArtifactLevelDict;
			}
		}

		/// <summary>
		/// Null when no multiplier row has the given key.
		/// </summary>
		public ArtifactPayoutMultiplier GetPayoutMultiplier(int ar) {
			if(ArtifactPayoutMultiplierDict.ContainsKey(ar)) {
				return ArtifactPayoutMultiplierDict[ar];
			} else {
				return null;
			}
		}

		public ArtifactLevel GetArtifactLevel(int level) {
			if(ArtifactLevelDict.ContainsKey(level)) {
				return ArtifactLevelDict[level];
			} else {
				return null;
			}
		}


        /// <summary>
        /// Auction definitions keyed by AuctionId; UserAuctionList follows the enumeration order of
        /// this dictionary.
        /// </summary>
        public Dictionary<int, Auction> AuctionDictionary {
            get {
                if(_auctionDictionary == null) {
                    _auctionDictionary = Connection.Table<Auction>().ToDictionary(x=>x.AuctionId);
                }

                return _auctionDictionary;
            }
        }

        public Dictionary<int, List<AuctionDetail>> AuctionDetailDictionary {
            get {
                if(_auctionDetailDictionary == null) {
                    // Detail rows grouped per auction; an auction with no details gets no entry,
                    // so GetAuctionDetailList returns null for it.
                    _auctionDetailDictionary = Connection.Table<AuctionDetail>().GroupBy(x => x.AuctionId).ToDictionary(x => x.Key, x => x.ToList());
                }

                return _auctionDetailDictionary;
            }
        }

        /// <summary>
        /// NPC definitions keyed by AuctionNpcId; GetAuctionNpc returns null for an unknown id.
        /// </summary>
        public Dictionary<int, AuctionNpc> AuctionNpcDictionary {
            get {
                if(_auctionNpcDictionary == null) {
                    _auctionNpcDictionary = Connection.Table<AuctionNpc>().ToDictionary(x=>x.AuctionNpcId);
                }

                return _auctionNpcDictionary;
            }
        }

        /// <summary>
        /// Every pool item row keyed by AuctionPoolItemId; AuctionPoolDict is built from this cache
        /// and stores only ids that resolve here.
        /// </summary>
        public Dictionary<int, AuctionPoolItem> AuctionPoolItemDict {
            get {
                if(_AuctionPoolItemDict == null) {
                    _AuctionPoolItemDict = Connection.Table<AuctionPoolItem>().ToDictionary(x=>x.AuctionPoolItemId);
                }

                return _AuctionPoolItemDict;
            }
        }

        private Dictionary<int, List<int>> AuctionPoolDict {
            get {
                if(_auctionPoolDict == null) {
                    // For each auction, lists the pool item ids whose artifact has a definition;
                    // pool items that point at unknown artifacts are left out.
                    _auctionPoolDict = AuctionPoolItemDict.Values.Where( x => ArtifactDict.ContainsKey(x.ArtifactId)).GroupBy(x=>x.AuctionId).ToDictionary(x => x.Key, x => x.Select(y => y.AuctionPoolItemId).ToList());
                }

                return _auctionPoolDict;
            }
        }

        public Dictionary<int, List<AuctionRigging>> AuctionRiggingDictionary {
            get {
                if(_auctionRiggingDictionary == null) {
                    // Within each auction, rigging rows are ordered by Sequence, so list position
                    // follows that ordering.
                    _auctionRiggingDictionary = Connection.Table<AuctionRigging>().GroupBy(x=>x.AuctionId).ToDictionary(x=>x.Key, x=>x.OrderBy(y=>y.Sequence).ToList());
                }

                return _auctionRiggingDictionary;
            }
        }

        /// <summary>
        /// Holds one user auction per defined auction, in AuctionDictionary order; stored rows for
        /// undefined auctions are left out, and duplicate stored AuctionIds make ToDictionary
        /// throw.
        /// </summary>
        public List<UserAuction> UserAuctionList {
            get {
                if(_userAuctionList == null) {
                    _userAuctionList = new List<UserAuction>();

                    var userAuctionDictionary = Connection.Table<UserAuction>().ToDictionary(x=>x.AuctionId);

                    foreach(var item in AuctionDictionary.Values) {
                        if(!userAuctionDictionary.ContainsKey(item.AuctionId)) {
                            // A missing row is created and persisted before Auction is set on each
                            // row.
                            var userAuction = new UserAuction();
                            userAuction.AuctionId = item.AuctionId;
                            userAuction.Create();

                            userAuctionDictionary.Add(item.AuctionId, userAuction);
                        }

                        userAuctionDictionary[item.AuctionId].Auction = item;

                        _userAuctionList.Add(userAuctionDictionary[item.AuctionId]);
                    }
                }

                return _userAuctionList;
            }
        }

        public Dictionary<int, Dictionary<int, UserAuctionPoolItem>> UserAuctionPoolItemDict {
            get {
                if(_UserAuctionPoolItemDict == null) {
                    // Two-level lookup: the outer key is AuctionId and the inner key is
                    // ArtifactId. Nothing here checks these rows against the static tables, and
                    // two rows with the same artifact in one auction make ToDictionary throw.
                    _UserAuctionPoolItemDict = Connection.Table<UserAuctionPoolItem>().GroupBy(x => x.AuctionId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ArtifactId));
                }

                return _UserAuctionPoolItemDict;
            }
        }

        public Dictionary<int, UserAuctionRigging> UserAuctionRiggingDict {
            get {
                if(_userAuctionRiggingDict == null) {
                    // At most one rigging state per auction; a second stored row for the same
                    // AuctionId makes ToDictionary throw.
                    _userAuctionRiggingDict = Connection.Table<UserAuctionRigging>().ToDictionary(x=>x.AuctionId);
                }

                return _userAuctionRiggingDict;
            }
        }

        /// <summary>
        /// The setter does not compare the old and new values before raising the notification, so
        /// every assignment reaches PropertyChanged listeners.
        /// </summary>
        public int TriggerCompleteAuction {
            get {
                return _triggerCompleteAuction;
            }
            set {
                _triggerCompleteAuction = value;
                this.RaisePropertyChanged("TriggerCompleteAuction", PropertyChanged);
            }
        }

        /// <summary>
        /// Like TriggerCompleteAuction, each assignment raises TriggerAuctionEnterable to listeners
        /// without comparing values.
        /// </summary>
        public int TriggerAuctionEnterable {
            get {
                return _triggerAuctionEnterable;
            }
            set {
                _triggerAuctionEnterable = value;
                this.RaisePropertyChanged("TriggerAuctionEnterable", PropertyChanged);
            }
        }

        /// <summary>
        /// Read from GeneralConfig on each access.
        /// </summary>
        public int MaxAuctionCount {
            get {
                return GeneralConfig.MaxAuctionCount;
            }
        }

        public float AuctionRefreshTime {
            get {
                return GeneralConfig.AuctionRefreshTime;
            }
        }


        /// <summary>
        /// Null for an auction id that has no definition.
        /// </summary>
        public Auction GetAuction(int auctionId) {
            if(AuctionDictionary.ContainsKey(auctionId)) {
                return AuctionDictionary[auctionId];
            }

            return null;
        }

        /// <summary>
        /// Returns the cached list itself, so changes to it change the cache; null when the auction
        /// has no detail rows.
        /// </summary>
        public List<AuctionDetail> GetAuctionDetailList(int auctionId) {
            if(AuctionDetailDictionary.ContainsKey(auctionId)) {
                return AuctionDetailDictionary[auctionId];
            }

            return null;
        }

        /// <summary>
        /// Null when no NPC has the given id.
        /// </summary>
        public AuctionNpc GetAuctionNpc(int auctionNpcId) {
            if(AuctionNpcDictionary.ContainsKey(auctionNpcId)) {
                return AuctionNpcDictionary[auctionNpcId];
            }

            return null;
        }


    }

}
