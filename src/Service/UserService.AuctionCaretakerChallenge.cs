/*
 * Lazily loads the static auction, caretaker, caretaker skill and challenge tables from the SQLite
 * connection into cached dictionaries, and pairs each static entry with a per-user record,
 * building a default user record via its Create method when none exists. The caches feed each
 * other: loading CaretakerDict loads CaretakerSkillDict, which loads CaretakerSkillLevelDict, and
 * ChallengeDict loads ChallengePageDict, which loads ChallengePageTargetDict. User dictionaries
 * filter out rows whose static entry is gone. UserCaretakerDict and UserCaretakerSkillDict re-run
 * their fill-in loop on every access, while the slot and challenge dictionaries do it only on
 * first load. Lookup methods return null for unknown ids rather than throwing.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite4Unity3d;
using Melsatra.Data;
using UnityEngine;
using System;
using UnityPurchasing = UnityEngine.Purchasing;
using Facebook.Unity;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
	public partial class UserService: IAchievementService, 
		IArtifactService, 
		IArtifactUpgradeService, 
		IAuctionService, 
		IAuctionHouseService,
		ICaretakerService, 
		ICaretakerSkillService, 
		IChallengeService, 
		ICharacterService, 
		ICheatService,
		ICloudService, 
		System.ComponentModel.INotifyPropertyChanged,
		IDecorationService,	 
		IDialogueService, 
		IFacebookInviteService, 
		IGachaService, 
		IGemRecoveryService, 
		IGeneralConfigService, 
		IIapService,
		IIapDataService,
		IIncomeService, 
		IIncomeBonusVideoService,
		IMapActionService, 
		IMapService, 	
		IMuseumUpgradeService,
		IPresentService,
		IRequestService,
		IScriptService, 
		IStatService,
		ITapVisitorService,
		IThiefService,
		ITranslationService,
		ITrendService, 
		ITicketService, 
		ITutorialService, 
		IUserDataService, 
		IVisitorService
	{

		/// <summary>
		/// Returns an empty list when the auction has no pool. Otherwise it returns one user pool
		/// item per pool artifact, creating a missing user record on the way and linking the static
		/// pool item and the user's artifact onto it.
		/// </summary>
		public List<UserAuctionPoolItem> GetAuctionPoolItemList(int auctionId)
		{
			List<UserAuctionPoolItem> itemList = new List<UserAuctionPoolItem>();
			if (AuctionPoolDict.ContainsKey(auctionId))
			{
				foreach (int artifactId in AuctionPoolDict[auctionId])
				{
					// Direct indexing means a pool artifact id with no entry in
					// AuctionPoolItemDict throws KeyNotFoundException instead of being skipped.
					AuctionPoolItem apl = AuctionPoolItemDict[artifactId];
					UserAuctionPoolItem userAPL = GetUserAuctionPoolItem(auctionId, apl.ArtifactId);
					Artifact artifact = GetArtifact(apl.ArtifactId);
					// The artifact check runs before any user record is built, so no record is
					// created for an artifact that cannot be found.
					if (artifact == null)
					{
						Debug.LogError("Null artifact found in auction pool: AuctionId=" + auctionId + ", ArtifactId=" + apl.ArtifactId);
						continue;
					}
					if (userAPL == null)
					{
						// The inner dictionary for the auction is created on demand the first time
						// any of its items needs a user record.
						if (!UserAuctionPoolItemDict.ContainsKey(auctionId))
							UserAuctionPoolItemDict.Add(auctionId, new Dictionary<int, UserAuctionPoolItem>());
						if (!UserAuctionPoolItemDict[auctionId].ContainsKey(apl.ArtifactId))
						{
							userAPL = new UserAuctionPoolItem();
							userAPL.ArtifactId = apl.ArtifactId;
							userAPL.AuctionId = auctionId;
							userAPL.Create();
							UserAuctionPoolItemDict[auctionId].Add(apl.ArtifactId, userAPL);
						}
					}
					// These links are set on every call, for new and existing records alike, so
					// each returned item carries the current static pool data and user artifact.
					userAPL.AuctionPoolItem = apl;
					userAPL.UserArtifact = this.GetUserArtifact(userAPL.ArtifactId);
					itemList.Add(userAPL);
				}
			}
			return itemList;
		}

		/// <summary>
		/// Pure lookup with no side effects: null if either the auction level or the artifact level
		/// is missing, and nothing is created.
		/// </summary>
		public UserAuctionPoolItem GetUserAuctionPoolItem(int auctionId, int artifactId)
		{
			if (UserAuctionPoolItemDict.ContainsKey(auctionId) && UserAuctionPoolItemDict[auctionId].ContainsKey(artifactId))
				return UserAuctionPoolItemDict[auctionId][artifactId];
			return null;
		}

		/// <summary>
		/// Returns the cached list itself, so changes a caller makes to it change the cache.
		/// </summary>
		public List<AuctionRigging> GetAuctionRiggingList(int auctionId)
		{
			if (AuctionRiggingDictionary.ContainsKey(auctionId))
				return AuctionRiggingDictionary[auctionId];
			return null;
		}

		/// <summary>
		/// Get-or-create: the first call for an auction builds and caches a record, and later calls
		/// return that same instance.
		/// </summary>
		public UserAuctionRigging GetUserAuctionRigging(int auctionId)
		{
			if (!UserAuctionRiggingDict.ContainsKey(auctionId))
			{
				UserAuctionRigging userAR = new UserAuctionRigging();
				userAR.AuctionId = auctionId;
				userAR.Create();
				UserAuctionRiggingDict.Add(auctionId, userAR);
			}
			return UserAuctionRiggingDict[auctionId];
		}

		public Dictionary<int, AuctionEvent> AuctionEventDictionary
		{
			get
			{
				if(_auctionEventDictionary == null)
				{
					// Loaded once on first access; ToDictionary throws if two rows share an
					// AuctionEventId.
					_auctionEventDictionary = Connection.Table<AuctionEvent>().ToDictionary(x => x.AuctionEventId);
				}
				return _auctionEventDictionary;
			}
		}

		public Dictionary<int, List<AuctionEventOutcome>> AuctionEventOutcomeDict
		{
			get
			{
				if (_auctionEventOutcomeDict == null)
				{
					// Groups all outcome rows under their event id; an event with no outcome rows
					// has no key, so GetAuctionEventOutcomes returns null for it rather than an
					// empty list.
					_auctionEventOutcomeDict = Connection.Table<AuctionEventOutcome>()                       
						.GroupBy(x => x.AuctionEventId)
						.ToDictionary(x => x.Key, x => x.ToList());
				}
				return _auctionEventOutcomeDict;
			}
		}

		public Dictionary<int, List<AuctionEventChance>> AuctionEventChanceDict
		{
			get
			{
				if (_auctionEventChanceDict == null)
				{
					// Keyed by AuctionId, not by event id, which is why GetAuctionEventChanceList
					// takes an auction id.
					_auctionEventChanceDict = Connection.Table<AuctionEventChance>()
						.GroupBy(x => x.AuctionId)
						.ToDictionary(x => x.Key, x => x.ToList());
				}
				return _auctionEventChanceDict;
			}
		}

		public AuctionEvent GetAuctionEvent(int auctionEventId)
		{
			if (AuctionEventDictionary.ContainsKey(auctionEventId))
				return AuctionEventDictionary[auctionEventId];
			return null;
		}
		public List<AuctionEventOutcome> GetAuctionEventOutcomes(int auctionEventId)
		{
			if (AuctionEventOutcomeDict.ContainsKey(auctionEventId))
				return AuctionEventOutcomeDict[auctionEventId];
			return null;
		}

		public List<AuctionEventChance> GetAuctionEventChanceList(int auctionId)
		{
			if (AuctionEventChanceDict.ContainsKey(auctionId))
				return AuctionEventChanceDict[auctionId];
			return null;
		}


		public Dictionary<int, Caretaker> CaretakerDict
		{
			get
			{
				if (_caretakerDict == null)
				{
					// Reading CaretakerSkillDict here forces the skill and skill-level tables to
					// load first. Skill ids are then appended to their caretaker's list, and
					// skills whose CaretakerId matches no caretaker are ignored.
					_caretakerDict = Connection.Table<Caretaker>().ToDictionary(x => x.CaretakerId);
					foreach (CaretakerSkill cs in this.CaretakerSkillDict.Values)
					{
						if (_caretakerDict.ContainsKey(cs.CaretakerId))
							_caretakerDict[cs.CaretakerId].CaretakerSkillList.Add(cs.CaretakerSkillId);
					}
				}
				return _caretakerDict;
			}
		}

		public Dictionary<int, CaretakerSlot> CaretakerSlotDict
		{
			get
			{
				if (_caretakerSlotDict == null)
				{
					_caretakerSlotDict = Connection.Table<CaretakerSlot>().ToDictionary(x => x.CaretakerSlotId);
				}
				return _caretakerSlotDict;
			}
		}

		public Dictionary<int, UserCaretaker> UserCaretakerDict
		{
			get
			{
				if (_userCaretakerDict == null)
				{
					// The table is materialised with ToList before filtering, so the existence
					// check runs in memory and drops user rows whose caretaker no longer exists.
					_userCaretakerDict = Connection.Table<UserCaretaker>()
						.ToList()
						.Where(x => this.CaretakerDict.ContainsKey(x.CaretakerId))
						.ToDictionary(x => x.CaretakerId);
				}
				
				// this allows us to add new caretakers without adding a new usercaretaker record
				foreach(KeyValuePair<int, Caretaker> entry in this.CaretakerDict)
				{
					// This loop sits outside the null check and runs on every access, so each call
					// may create records and always re-links Caretaker. New records start with
					// IsOwned false.
					if (!_userCaretakerDict.ContainsKey(entry.Key))
					{
						UserCaretaker newUserCaretaker = new UserCaretaker();
						newUserCaretaker.CaretakerId = entry.Key;
						newUserCaretaker.IsOwned = false;
						newUserCaretaker.Create();
						_userCaretakerDict[entry.Key] = newUserCaretaker;
					}
					_userCaretakerDict[entry.Key].Caretaker = entry.Value;
				}
				return _userCaretakerDict;
			}
		}

		public Dictionary<int, UserCaretakerSlot> UserCaretakerSlotDict
		{
			get
			{
				if (_userCaretakerSlotDict == null)
				{
					// Unlike UserCaretakerDict, the filtering and the fill-in loop both run only
					// on first load.
					_userCaretakerSlotDict = Connection.Table<UserCaretakerSlot>()
						.ToList()
						.Where(x => this.CaretakerSlotDict.ContainsKey(x.CaretakerSlotId))
						.ToDictionary(x => x.CaretakerSlotId);

					// this allows us to add new caretaker slots without adding a new usercaretakerslot record
					foreach (int slotId in this.CaretakerSlotDict.Keys)
					{
						if (!_userCaretakerSlotDict.ContainsKey(slotId))
						{
							UserCaretakerSlot newUserCaretakerSlot = new UserCaretakerSlot();
							newUserCaretakerSlot.CaretakerSlotId = slotId;
							// Only slots with an UnlockCost of exactly 0 start unlocked; a slot
							// costing 500, for example, starts locked.
							newUserCaretakerSlot.IsUnlocked = this.CaretakerSlotDict[slotId].UnlockCost == 0;
							newUserCaretakerSlot.Create();
							_userCaretakerSlotDict[slotId] = newUserCaretakerSlot;
						}
						_userCaretakerSlotDict[slotId].CaretakerSlot = this.CaretakerSlotDict[slotId];
						// GetUserCaretaker reads UserCaretakerDict, so loading slots also loads
						// caretakers. A slot whose CaretakerId matches no caretaker gets a null
						// UserCaretaker.
						_userCaretakerSlotDict[slotId].UserCaretaker = GetUserCaretaker(_userCaretakerSlotDict[slotId].CaretakerId);
					}
				}
				return _userCaretakerSlotDict;
			}
		}


		/// <summary>
		/// Plain auto-property, so unlike TriggerGainCaretaker, setting it raises no change
		/// notification.
		/// </summary>
		public string TriggerStatChanged
		{
			get;
			set;
		}

		public IUserCaretaker TriggerGainCaretaker
		{
			get
			{
				return _triggerGainCaretaker;
			}
			set
			{
				// Compares by reference, so assigning the instance already held raises no
				// PropertyChanged.
				if (_triggerGainCaretaker != value)
				{
					_triggerGainCaretaker = value;
					this.RaisePropertyChanged("TriggerGainCaretaker", PropertyChanged);
				}
			}
		}

		public UserCaretaker GetUserCaretaker(int caretakerId)
		{
			if (UserCaretakerDict.ContainsKey(caretakerId))
				return UserCaretakerDict[caretakerId];
			return null;
		}

		/// <summary>
		/// Builds a new list on each call, and reading UserCaretakerDict also runs its fill-in
		/// loop.
		/// </summary>
		public List<UserCaretaker> GetUserCaretakerList()
		{
			return UserCaretakerDict.Values.ToList();
		}

		public List<UserCaretakerSlot> GetUserCaretakerSlotList()
		{
			return UserCaretakerSlotDict.Values.ToList();
		}

		public CaretakerSlot GetCaretakerSlot(int caretakerSlotId)
		{
			if (CaretakerSlotDict.ContainsKey(caretakerSlotId))
				return CaretakerSlotDict[caretakerSlotId];
			return null;
		}

		public UserCaretakerSlot GetUserCaretakerSlot(int caretakerSlotId)
		{
			if (UserCaretakerSlotDict.ContainsKey(caretakerSlotId))
				return UserCaretakerSlotDict[caretakerSlotId];
			return null;
		}

		/// <summary>
		/// Ids of 0 or below always return false, so a slot holding no caretaker never makes an id
		/// count as equipped.
		/// </summary>
		public bool IsCaretakerEquipped(int caretakerId)
		{
			return caretakerId > 0 && UserCaretakerSlotDict.Values.Any(x => x.CaretakerId == caretakerId);
		}

		/// <summary>
		/// Sums AbilityStatTotal over slots of the given type that hold a caretaker. For example,
		/// two slots of that type holding caretakers with totals 12 and 8 give 20, and slots with
		/// CaretakerId 0 add nothing.
		/// </summary>
		public int GetTotalAbility(string caretakerType)
		{
			return UserCaretakerSlotDict.Values
				.Where(x => x.CaretakerSlot.Type == caretakerType && x.CaretakerId > 0)
				.Sum(x => x.UserCaretaker.AbilityStatTotal);
		}

		/// <summary>
		/// Each of these getters reads GeneralConfig on every call and keeps no copy of its own.
		/// </summary>
		public float SellChancePercentBase { get { return GeneralConfig.SellChancePercentBase; } }
		public int SellChanceAbilityBase { get {  return GeneralConfig.SellChanceAbilityBase; } }
		public int SellBonusAbilityBase { get { return GeneralConfig.SellBonusAbilityBase; } }
		public int BuyBonusAbilityBase { get { return GeneralConfig.BuyBonusAbilityBase; } }
		public float BuyChancePercentBase { get { return GeneralConfig.BuyChancePercentBase; } }
		public int BuyChanceAbilityBase { get { return GeneralConfig.BuyChanceAbilityBase; } }
		public float RetrieveTimeMagicNumber { get { return GeneralConfig.RetrieveTimeMagicNumber; } }
		public int RetrieveAbilityBase { get { return GeneralConfig.RetrieveAbilityBase; } }
		public int GuardAbilityBase { get { return GeneralConfig.GuardAbilityBase; } }
		public float GuardChanceBase { get { return GeneralConfig.GuardChanceBase; } }
		public int ExploreTimeBase { get { return GeneralConfig.ExploreTimeBase; } }
		public int ExploreTimeAbilityBase { get {  return GeneralConfig.ExploreTimeAbilityBase; } }
		public float ExploreTimeBaseMagicNumber { get { return GeneralConfig.ExploreTimeBaseMagicNumber; } }
		public float ExploreCostBaseMultiplier { get { return GeneralConfig.ExploreCostBaseMultiplier; } }
		public int ExploreCostAbilityBase { get { return GeneralConfig.ExploreCostAbilityBase; } }

		public Dictionary<int, CaretakerSkill> CaretakerSkillDict
		{
			get
			{
				if (_caretakerSkillDict == null)
				{
					// Keeps only the highest-level row per skill, so a skill with level rows 1, 2
					// and 3 gets TotalLevels 3. A skill with no level rows is logged and keeps
					// whatever TotalLevels it already had.
					_caretakerSkillDict = Connection.Table<CaretakerSkill>().ToDictionary(x => x.CaretakerSkillId);
					Dictionary<int, CaretakerSkillLevel> caretakerSkillLevels = CaretakerSkillLevelDict.Values
						.GroupBy(x => x.CaretakerSkillId)
						.ToDictionary(
							x => x.Key,
							x => x.OrderByDescending(y => y.Level).FirstOrDefault()
						);
					foreach (CaretakerSkill cs in _caretakerSkillDict.Values)
					{
						if (caretakerSkillLevels.ContainsKey(cs.CaretakerSkillId))
						{
							cs.TotalLevels = caretakerSkillLevels[cs.CaretakerSkillId].Level;
						} else
						{
							Debug.LogError("caretaker skill had no levels, skill id: " + cs.CaretakerSkillId);
						}
					}
				}
				return _caretakerSkillDict;
			}
		}

		private Dictionary<string, CaretakerSkillLevel> CaretakerSkillLevelDict
		{
			get
			{
				if (_caretakerSkillLevelDict == null)
				{
					// Keyed by the composite string from GetCaretakerSkillLevelLookupKey, so two
					// rows with the same skill and level throw on load.
					_caretakerSkillLevelDict = Connection.Table<CaretakerSkillLevel>()
						.ToList()
						.ToDictionary(x => GetCaretakerSkillLevelLookupKey(x.CaretakerSkillId, x.Level));
				}
				return _caretakerSkillLevelDict;
			}
		}

		private Dictionary<int, UserCaretakerSkill> UserCaretakerSkillDict
		{
			get
			{
				if (_userCaretakerSkillDict == null)
				{
					// The filter runs in memory after ToList and drops user skills whose static
					// skill no longer exists.
					_userCaretakerSkillDict = Connection.Table<UserCaretakerSkill>()
						.ToList()
						.Where(x => this.CaretakerSkillDict.ContainsKey(x.CaretakerSkillId))
						.ToDictionary(x => x.CaretakerSkillId);
				}

				// this allows us to add new skills without adding a new usercaretakerskill record
				foreach (KeyValuePair<int, CaretakerSkill> entry in this.CaretakerSkillDict)
				{
					if (!_userCaretakerSkillDict.ContainsKey(entry.Key))
					{
						UserCaretakerSkill newUserCaretakerSkill = new UserCaretakerSkill();
						newUserCaretakerSkill.CaretakerSkillId = entry.Key;
						// A new user skill starts at the skill's InitialLevel.
						newUserCaretakerSkill.UserLevel = entry.Value.InitialLevel;
						newUserCaretakerSkill.Create();
						_userCaretakerSkillDict[entry.Key] = newUserCaretakerSkill;
					}

					// update the user level on the skill if it's below the initial level of the new skill
					// we need this for things like skills that unlock from a subscription status
					if (_userCaretakerSkillDict[entry.Key].UserLevel < entry.Value.InitialLevel)
					{
						_userCaretakerSkillDict[entry.Key].UserLevel = entry.Value.InitialLevel;
						// Save is only called when the level was actually raised, not on every
						// access.
						_userCaretakerSkillDict[entry.Key].Save();
					}

					_userCaretakerSkillDict[entry.Key].CaretakerSkill = entry.Value;
					// LevelData is resolved again on each access from the current UserLevel. It is
					// null when no level row matches, for example UserLevel 4 on a skill that has
					// only three level rows.
					_userCaretakerSkillDict[entry.Key].LevelData = GetCaretakerSkillLevel(entry.Value.CaretakerSkillId, _userCaretakerSkillDict[entry.Key].UserLevel);
				}
				return _userCaretakerSkillDict;
			}
		}

		private string GetCaretakerSkillLevelLookupKey(int skillId, int level)
		{
			// Skill 7 at level 3 gives the key "7_3"; the underscore keeps skill 1 level 23
			// ("1_23") apart from skill 12 level 3 ("12_3").
			return skillId + "_" + level;
		}

		public CaretakerSkillLevel GetCaretakerSkillLevel(int skillId, int level)
		{
			// Builds the same composite key used to fill CaretakerSkillLevelDict, so both sides
			// must go through GetCaretakerSkillLevelLookupKey.
			string caretakerSkillLevelKey = GetCaretakerSkillLevelLookupKey(skillId, level);
			if (CaretakerSkillLevelDict.ContainsKey(caretakerSkillLevelKey))
				return CaretakerSkillLevelDict[caretakerSkillLevelKey];
			return null;
		}

		public UserCaretakerSkill GetUserCaretakerSkill(int skillId)
		{
			if (UserCaretakerSkillDict.ContainsKey(skillId))
				return UserCaretakerSkillDict[skillId];
			return null;
		}

		public Dictionary<int, Challenge> ChallengeDict
		{
			get
			{
				if (_challengeDict == null)
				{
					_challengeDict = Connection.Table<Challenge>().ToDictionary(x => x.ChallengeId);
					// PageCount is the number of pages whose ChallengeId matches. It scans every
					// page once per challenge, and reading ChallengePageDict here loads pages and
					// targets first.
					foreach (int id in _challengeDict.Keys)
						_challengeDict[id].PageCount = ChallengePageDict.Values.Count(x => x.ChallengeId == id);
				}
				return _challengeDict;
			}
		}

		public Dictionary<int, ChallengePage> ChallengePageDict
		{
			get
			{
				if (_challengePageDict == null)
				{
					_challengePageDict = Connection.Table<ChallengePage>().ToDictionary(x => x.ChallengePageId);
					// Each page's TargetList holds its matching targets sorted by Sequence, so the
					// list position follows Sequence order.
					foreach (ChallengePage challengePage in _challengePageDict.Values)
						challengePage.TargetList = ChallengePageTargetDict.Values
							.Where(x => x.ChallengePageId == challengePage.ChallengePageId)
							.OrderBy(x => x.Sequence)
							.ToList();
				}
				return _challengePageDict;
			}
		}

		public Dictionary<int, ChallengePageTarget> ChallengePageTargetDict
		{
			get
			{
				if (_challengePageTargetDict == null)
				{
					_challengePageTargetDict = Connection.Table<ChallengePageTarget>().ToDictionary(x => x.ChallengePageTargetId);
				}
				return _challengePageTargetDict;
			}
		}

		public Dictionary<string, int> ChallengePageLookupDict
		{
			get
			{
				if (_challengePageLookupDict == null)
				{
					_challengePageLookupDict = new Dictionary<string, int>();
					foreach (int challengePageId in this.ChallengePageDict.Keys)
					{
						string lookupKey = GetChallengePageLookupKey(ChallengePageDict[challengePageId].ChallengeId, ChallengePageDict[challengePageId].Page);
						// Add throws on a duplicate key, so two pages with the same challenge and
						// page number make the first access fail.
						_challengePageLookupDict.Add(lookupKey, challengePageId);
					}
				}
				return _challengePageLookupDict;
			}
		}

		public Dictionary<string, int> ChallengePageTargetLookupDict
		{
			get
			{
				if (_challengePageTargetLookupDict == null)
				{
					_challengePageTargetLookupDict = new Dictionary<string, int>();
					foreach (int challengePageTargetId in this.ChallengePageTargetDict.Keys)
					{
						string lookupKey = GetChallengePageTargetLookupKey(ChallengePageTargetDict[challengePageTargetId].ChallengePageId, ChallengePageTargetDict[challengePageTargetId].Sequence);
						// Add throws here too, so two targets on one page with the same Sequence
						// make the first access fail.
						_challengePageTargetLookupDict.Add(lookupKey, challengePageTargetId);
					}
				}
				return _challengePageTargetLookupDict;
			}
		}

		public Dictionary<int, UserChallenge> UserChallengeDict
		{
			get
			{
				if (_userChallengeDict == null)
				{
					// Rows whose ChallengeId has no static challenge are left out of the
					// dictionary.
					_userChallengeDict = Connection.Table<UserChallenge>()
						.ToList()
						.Where(x => this.ChallengeDict.ContainsKey(x.ChallengeId))
						.ToDictionary(x => x.ChallengeId);

					// this allows us to add new challenges without adding a new userchallenge record
					foreach (KeyValuePair<int, Challenge> entry in this.ChallengeDict)
					{
						if (!_userChallengeDict.ContainsKey(entry.Key))
						{
							UserChallenge newUserChallenge = new UserChallenge();
							newUserChallenge.ChallengeId = entry.Key;
							// Challenges that had no user record are marked IsNew when their
							// record is created.
							newUserChallenge.IsNew = true;
							newUserChallenge.Create();
							_userChallengeDict[entry.Key] = newUserChallenge;
						}
						// The Challenge link is set only during the first load, because this loop
						// sits inside the null check.
						_userChallengeDict[entry.Key].Challenge = this.ChallengeDict[entry.Key];
					}
				}
				return _userChallengeDict;
			}
		}
	}
}
