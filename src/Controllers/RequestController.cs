/*
 * Runs the whole life of player requests (quest-like tasks): it spawns them on a timer from
 * configured target and reward pools, lets the player accept, decline, rush or restart them,
 * counts down timed ones, notices completion from game events, and pays rewards when they finish.
 * The constructor reads the saved request list from RequestService, rebuilds the per-type index of
 * accepted requests and the two counters, and then subscribes to trigger properties on other
 * controllers, so those events re-check completion or mark availability stale. ProgressTime drives
 * request timers and the shared spawn countdown. Spawning first tries scripted, non-repeating
 * requests, then a random eligible one; both rely on the IsMeetRequirement flags that
 * UpdateRequestAvailability sets. A request's state moves through the strings "None", "Available",
 * "Accepted" and "Finished", and each change is saved and announced by setting a Trigger property,
 * which raises PropertyChanged.
 */
namespace LORVAFEN.Controllers {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Melsatra;
	using Melsatra.Data;
	using LORVAFEN;
	using LORVAFEN.Models;
	using LORVAFEN.Service;

	/// <summary>
	/// Each subscription made in the constructor is passed to AddDisposable from the Disposable
	/// base, and every public Trigger property raises PropertyChanged for listeners.
	/// </summary>
	public class RequestController : Disposable, IRequestController, System.ComponentModel.INotifyPropertyChanged {
		/// <summary>
		/// Number of target slots and reward slots on a request. Every loop over slots runs from
		/// index 0 to 2 with this bound: setting targets and rewards, paying rewards, checking
		/// PlaceArtifact completion and filling delivery rewards.
		/// </summary>
		public const int MaxRequestTargetOrReward = 3;
		/// <summary>
		/// Cap on Available plus Accepted requests. The spawn countdown in ProgressTime runs only
		/// while their sum is below it, so 2 available and 1 accepted (sum 3) freezes spawning.
		/// </summary>
		private const int MaxDynamicRequestCount = 3;
		/// <summary>
		/// Accepted requests grouped by RequestType, so event handlers only scan requests of the
		/// matching type. RegisterActiveRequest adds to it and UnregisterActiveRequest removes from
		/// it.
		/// </summary>
		private Dictionary<string, List<UserRequest>> _activeUserRequestDictionary;
		/// <summary>
		/// Stale flag for IsMeetRequirement. It is set by ResetRequestAvailability and
		/// UpdateUnlockedExploreLocations and cleared by UpdateRequestAvailability, which
		/// ProgressTime runs on the next spawn tick while the flag is set.
		/// </summary>
		private bool _needUpdateRequestAvailability;

		//
		//  CONFIG
		//  define properties for runtime config values below
		//
		private IRequestConfig RequestConfig { get; set; }


		//
		//  SERVICE
		//  define property for service objects below
		//
		private IRequestService RequestService { get; set; }
		private ICaretakerService CaretakerService { get; set; }
		private IArtifactService ArtifactService { get; set; }
		private IUserDataService UserDataService { get; set; }
		private IArtifactController ArtifactController { get; set; }
		private ITapVisitorController TapVisitorController { get; set; }
		private IThiefController ThiefController { get; set; }
		private IMuseumUpgradeController MuseumUpgradeController { get; set; }
		private IAuctionHouseController AuctionHouseController { get; set; }
		private IGemRecoveryService GemRecoveryService { get; set; }
		private ICaretakerSkillController CaretakerSkillController { get; set; }
		private ICaretakerController CaretakerController { get; set; }
		private IStatService StatService { get; set; }
		//
		//  MODEL
		//  define properties for model object below
		//
		public bool IsPaused { get; protected set; }
		/// <summary>
		/// Created on first use, because the constructor registers requests through this property
		/// before anything else touches the field.
		/// </summary>
		private Dictionary<string, List<UserRequest>> ActiveUserRequestDictionary {
			get {
				if (_activeUserRequestDictionary == null) {
					_activeUserRequestDictionary = new Dictionary<string, List<UserRequest>>();
				}

				return _activeUserRequestDictionary;
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The setter raises PropertyChanged on every assignment, even with the same request, so
		/// listeners hear about each state change and read this value to learn which request
		/// changed.
		/// </summary>
		public IUserRequest TriggerRequestChanged {
			get { return _triggerRequestChanged; }
			set {
				_triggerRequestChanged = value;
				PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerRequestChanged", PropertyChanged);
			}
		}

		/// <summary>
		/// Set when a request becomes Available (StartRequest, StartRandomRequest, retrieve spawn)
		/// and when a restart re-accepts one.
		/// </summary>
		public IUserRequest TriggerRequestAvailable {
			get { return _triggerRequestAvailable; }
			set {
				_triggerRequestAvailable = value;
				PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerRequestAvailable", PropertyChanged);
			}
		}
		/// <summary>
		/// Set by FinishRequest when the finished request has a caretaker reward, after that
		/// caretaker has been unlocked.
		/// </summary>
		public RequestRewardCaretaker TriggerRequestRewardCaretaker {
			get { return _triggerRequestRewardCaretaker; }
			protected set {
				_triggerRequestRewardCaretaker = value;
				PropertyChangedExtensions.RaisePropertyChanged (this, "TriggerRequestRewardCaretaker", PropertyChanged);
			}
		}

		/// <summary>
		/// Count of requests in the Available state. It raises no notification, and together with
		/// TotalAcceptedRequests it gates spawning.
		/// </summary>
		public int TotalAvailableRequests { get; protected set; }
		public int TotalAcceptedRequests {
			get { return _totalAcceptedRequests;}
			protected set {
				_totalAcceptedRequests = value;
				PropertyChangedExtensions.RaisePropertyChanged (this, "TotalAcceptedRequests", PropertyChanged);
			}
		}
		/// <summary>
		/// Explore location id mapped to the caretakers whose unlocked skill opens that location.
		/// UpdateUnlockedExploreLocations rebuilds it, and the explore checks use it to find a free
		/// caretaker for skill-only locations.
		/// </summary>
		private Dictionary<int, List<int>> SkillUnlockedExploreLocationDict {
			get {
				if (_skillUnlockedExploreLocationDict == null) {
					_skillUnlockedExploreLocationDict = new Dictionary<int, List<int>>();
				}

				return _skillUnlockedExploreLocationDict;
			}
		}

		private IUserRequest _triggerRequestChanged, _triggerRequestAvailable;
		private RequestRewardCaretaker _triggerRequestRewardCaretaker;
		private int _totalAcceptedRequests;
		private Dictionary<int, List<int>> _skillUnlockedExploreLocationDict;


		/// <summary>
		/// Dependencies are injected. RequestConfig is read from RequestService, so RequestService
		/// has to be assigned first.
		/// </summary>
		public RequestController(
			IRequestService requestService,
			IArtifactService artifactService,
			ICaretakerService caretakerService,
			IUserDataService userDataService,
			IArtifactController artifactController,
			ITapVisitorController tapVisitorController,
			IThiefController thiefController,
			IMuseumUpgradeController museumUpgradeController,
			IAuctionHouseController auctionHouseController,
			IGemRecoveryService gemRecoveryService,
			ICaretakerSkillController caretakerSkillController,
			ICaretakerController caretakerController,
			IStatService statService
			) {
			RequestService = requestService;
			ArtifactService = artifactService;
			RequestConfig = RequestService.GetRequestConfig();
			UserDataService = userDataService;
			CaretakerService = caretakerService;
			ArtifactController = artifactController;
			TapVisitorController = tapVisitorController;
			ThiefController = thiefController;
			MuseumUpgradeController = museumUpgradeController;
			AuctionHouseController = auctionHouseController;
			GemRecoveryService = gemRecoveryService;
			CaretakerSkillController = caretakerSkillController;
			CaretakerController = caretakerController;
			StatService = statService;
			//
			//  SUBSCRIBE
			//  define weak property subscriptions below
			//
			AddDisposable (
				PropertyWeakSubscription.Subscribe (TapVisitorController, () => TapVisitorController.TriggerVisitorTapped, OnVisitorTapped));
			AddDisposable (
				PropertyWeakSubscription.Subscribe (ArtifactController, () => ArtifactController.TriggerMapArtifactChanged, OnMapArtifactSet));
			AddDisposable (
				PropertyWeakSubscription.Subscribe (UserDataService, () => UserDataService.UserCoin, OnUserCoinChanged)
			);
			AddDisposable (
				PropertyWeakSubscription.Subscribe (ThiefController, () => ThiefController.TriggerThiefStart, OnThiefStart)
			);
			AddDisposable (
				PropertyWeakSubscription.Subscribe (MuseumUpgradeController, () => MuseumUpgradeController.TriggerMuseumUpgraded, OnMuseumUpgraded)
			);
			AddDisposable (
				PropertyWeakSubscription.Subscribe (AuctionHouseController, () => AuctionHouseController.TriggerAuctionEntered, OnAuctionEntered)
			);
			AddDisposable (
				PropertyWeakSubscription.Subscribe (ArtifactController, () => ArtifactController.TriggerGainArtifact, OnGainArtifact)
			);
			// Equipping a caretaker changes who can give requests, so availability is only marked
			// stale here instead of being recomputed straight away.
			AddDisposable (
				PropertyWeakSubscription.Subscribe (CaretakerController, () => CaretakerController.TriggerEquipCaretaker, ResetRequestAvailability)
			);
			// A change of caretaker on a map artifact can change which explore locations are
			// skill-unlocked, so the location map is rebuilt.
			AddDisposable (
				PropertyWeakSubscription.Subscribe (ArtifactController, () => ArtifactController.TriggerMapArtifactCaretakerChanged, UpdateUnlockedExploreLocations)
			);
			//
			//  INITIALIZE
			//  initialisation of the constructor should go here
			//
			var requestList = RequestService.GetUserRequestList();

			// The counters start at zero on a new instance and are rebuilt from saved states.
			// Accepted requests also go back into the active index so event handlers find them.
			// States other than Available and Accepted are not counted.
			foreach (var r in requestList) {
				if (r.State == "Accepted") {
					RegisterActiveRequest(r);
					TotalAcceptedRequests++;
				} else if (r.State == "Available") {
					TotalAvailableRequests++;
				}
			}
			// Builds the skill-unlocked location map before availability is marked stale, so the
			// first recompute sees the current caretakers.
			UpdateUnlockedExploreLocations ();
			ResetRequestAvailability ();
			
		}

		/// <summary>
		/// Offline time is applied as one large ProgressTime step, so a timer that ran out while
		/// offline is clamped and notified once. Zero or negative values are ignored.
		/// </summary>
		public void ProcessOfflineTime(float elapsedOfflineTime)
		{
			if (elapsedOfflineTime > 0f)
				ProgressTime (elapsedOfflineTime);
		}

		/// <summary>
		/// Per-frame tick. While IsPaused is set, neither request timers nor the spawn countdown
		/// move.
		/// </summary>
		public void ProgressTime (float deltaTime) {
			if (IsPaused) {
				return;
			}
			var requestList = RequestService.GetUserRequestList ();
			foreach (var r in requestList) {
				// Only accepted requests of the timed types count down. Other types complete
				// through event handlers.
				if (r.State == "Accepted" && HasTimer (r.RequestType)) {
					// Requests already at zero are skipped, so the completion notice fires once.
					// Example: RemainTime 0.3 with deltaTime 0.5 becomes -0.2, is clamped to 0, is
					// saved, and then notifies if CanCompleteRequest agrees.
					if (r.RemainTime > 0f) {
						r.RemainTime -= deltaTime;
						if (r.RemainTime <= 0f) {
							r.RemainTime = 0f;
							r.Save();
							// DidNotifyComplete keeps the completion event and tracking from
							// firing twice for the same request.
							if (CanCompleteRequest(r) && !r.DidNotifyComplete)
							{
								r.DidNotifyComplete = true;
								TriggerRequestChanged = r;
								OnTrackCompleteRequest (r);
							}
						}
					}
				}
			}

			// The spawn countdown is held on RequestService. It only decreases while the cap has
			// room, so it pauses at the cap and resumes from the same value.
			if (TotalAvailableRequests + TotalAcceptedRequests < MaxDynamicRequestCount) {
				RequestService.RequestSpawnRemainTime -= deltaTime;
				if (RequestService.RequestSpawnRemainTime <= 0f) {
					// Recomputes IsMeetRequirement for every request only when something marked it
					// stale, before either spawn path reads it.
					if (_needUpdateRequestAvailability) {
						UpdateRequestAvailability ();
					}
					// A thief event that has not yet produced a request takes priority over normal
					// spawning. The countdown is reset here because
					// AttemptSpawnRetrieveArtifactRequest does not reset it, while
					// AttemptSpawnRequest does.
					if(ThiefController.TriggerThiefStart != null && !ThiefController.TriggerThiefStart.IsRequestGenerated) {
						RequestService.RequestSpawnRemainTime = RequestConfig.RequestSpawnTime;
						AttemptSpawnRetrieveArtifactRequest();
					}
					else
						AttemptSpawnRequest ();
				}
			}
		}

		/// <summary>
		/// Types whose RemainTime ProgressTime decreases. All other types complete through events
		/// or checks in CanCompleteRequest.
		/// </summary>
		public bool HasTimer (string requestType) {
			switch (requestType) {
				case "BuyArtifact":
				case "SellArtifact":
				case "Explore":
				case "RetrieveArtifact":
				case "DeliverArtifact":
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Resets the countdown first, so a failed spawn still waits a full interval before the
		/// next try. It tries scripted requests, then random ones. The spawned id is stored as
		/// LastRequestId, and UpdateRequestAvailability then skips that request, so the same one is
		/// not offered twice in a row.
		/// </summary>
		public void AttemptSpawnRequest () {
			RequestService.RequestSpawnRemainTime = RequestConfig.RequestSpawnTime;
			var r = SpawnNewRequest ();
			if (r == null) {
				r = SpawnNewRandomRequest ();
			}
			if (r != null) {
				RequestService.LastRequestId = r.RequestId;
			}
		}

		/// <summary>
		/// Scans the configured list in order and starts the first non-repeating request flagged as
		/// meeting requirements. The list order sets priority, and a request that fails to start is
		/// skipped in favour of the next.
		/// </summary>
		public UserRequest SpawnNewRequest () {
			var requestList = RequestService.GetRequestList ();

			for (var i = 0; i < requestList.Count; i++) {
				var r = requestList [i];
				if (r.IsRepeating) {
					continue;
				}
				var ur = RequestService.GetUserRequest (r.RequestId);
				if (ur.IsMeetRequirement == false) {
					continue;
				}
				ur = StartRequest (r.RequestId);
				if (ur == null) {
					continue;
				}
				return ur;
			}
			return null;
		}
		/// <summary>
		/// Cheap mark only. The full recompute happens on the next spawn tick, or when a caller
		/// runs UpdateRequestAvailability directly.
		/// </summary>
		public void ResetRequestAvailability () {
			_needUpdateRequestAvailability = true;
		}
		/// <summary>
		/// Clears the stale flag before recomputing every configured request.
		/// </summary>
		public void UpdateRequestAvailability () {
			_needUpdateRequestAvailability = false;
			var requestList = RequestService.GetRequestList ();
			for (var i = 0; i < requestList.Count; i++) {
				UpdateRequestAvailability (requestList [i].RequestId);
			}
		}

		/// <summary>
		/// Clears IsMeetRequirement first, and each check returns early on failure, so the flag
		/// ends true only if every check passes. Checks in order: not already completed (unless
		/// repeating), not in progress, not the last spawned, museum level in range, prerequisite
		/// done, fixed giver free, then type-specific rules.
		/// </summary>
		public void UpdateRequestAvailability (int requestId) {
			var r = RequestService.GetRequest (requestId);
			var ur = RequestService.GetUserRequest (r.RequestId);
			ur.IsMeetRequirement = false;
			// IsRequestCompleted also returns true when no user record exists, so such a request
			// is skipped unless it repeats.
			if (IsRequestCompleted (r.RequestId) && !r.IsRepeating) {
				return;
			}
			if (IsRequestInProgress (r.RequestId)) {
				return;
			}
			if (r.RequestId == RequestService.LastRequestId) {
				return;
			}
			// The range is inclusive. With MinMuseumLevel 2 and MaxMuseumLevel 5, levels 2 to 5
			// pass and levels 1 and 6 fail.
			if (RequestService.CurrentMuseumLevel < r.MinMuseumLevel || RequestService.CurrentMuseumLevel > r.MaxMuseumLevel) {
				return;
			}
			// A PrevQuestId of 0 means no prerequisite.
			if (r.PrevQuestId > 0 && !IsRequestCompleted (r.PrevQuestId)) {
				return;
			}
			// A RequestCharacterId of 0 means no fixed giver. SpawnNewRandomRequest picks one
			// later.
			if (r.RequestCharacterId > 0 && !IsQuestGiverAvailable (r.RequestCharacterType, r.RequestCharacterId)) {
				return;
			}
			// Needs at least one owned artifact that is either not tied to a request (RequestId 0)
			// or tied to one that is already completed.
			if (r.RequestType == "SellArtifact") {
				var artifactIsOwned = ArtifactService.GetUserArtifactList().Any (
					x => x.IsOwned &&
					(x.RequestId == 0 || IsRequestCompleted (x.RequestId))
				);

				if (!artifactIsOwned) {
					return;
				}
			}
			// Retrieve requests are never flagged here. Only AttemptSpawnRetrieveArtifactRequest
			// offers them.
			if (r.RequestType == "RetrieveArtifact") {
				return;
			}
			// Explore is eligible only when a drawn target location exists, any skill it needs is
			// covered by a free caretaker, and at least one artifact in the reward pool is still
			// unowned.
			if (r.RequestType == "Explore") {
				bool exploreLocationAvalable = true;
				// This draw is only used for the check. SetRequestTarget draws its own target when
				// the request starts.
				var payload = GenerateRequestTarget(r.TargetPoolId);
				if(payload == null)
					exploreLocationAvalable = false;
				else {
					var el = RequestService.GetExploreLocation((int)payload.TargetValue);
					if(el == null) 
						exploreLocationAvalable = false;
					else if(el.IsSkillOnly)
					{
						// check if location need caretaker skill unlock, if so, check if there is caretaker available to explore
						bool skillCaretakerAvailable = false;
						// A skill-only location needs an entry in the skill map and at least one
						// caretaker in it who is equipped and not giving another request.
						if (!SkillUnlockedExploreLocationDict.ContainsKey (el.ExploreLocationId))
							exploreLocationAvalable = false;
						else
						{
							
							foreach (var caretakerId in SkillUnlockedExploreLocationDict[el.ExploreLocationId])
							{
								if(IsQuestGiverAvailable("Caretaker", caretakerId))
								{
									skillCaretakerAvailable = true;
									break;
							}
							}
							if (!skillCaretakerAvailable) {
								exploreLocationAvalable = false;
							}
						}
					}
				}
				// Starts true and turns false when any reward-pool artifact is unowned. If every
				// artifact is owned, or the pool has no artifacts and the list is empty, the
				// request is skipped.
				bool exploreArtifactOwned = true;
				var exploreArtifactIdList = GetExploreArtifactIdList(r.RequestId);
				foreach(var exploreArtifactId in exploreArtifactIdList)
				{
					var exploreArtifact = this.ArtifactController.GetUserArtifact(exploreArtifactId);
					if(!exploreArtifact.IsOwned)
						exploreArtifactOwned = false;
				}

				if (exploreArtifactOwned || !exploreLocationAvalable) {
					return;
				}
			}

			ur.IsMeetRequirement = true;
		}

		/// <summary>
		/// Gathers flagged requests that belong to no quest line and picks one at random; the
		/// integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. Only
		/// a pick without a fixed giver is started. Any other pick returns null for this tick
		/// without trying another request.
		/// </summary>
		public UserRequest SpawnNewRandomRequest () {
			List<Request> availableQuestList = new List<Request> ();
			var requestList = RequestService.GetRequestList ();
			for (var i = 0; i < requestList.Count; i++) {
				var r = requestList [i];
				var ur = RequestService.GetUserRequest (r.RequestId);
                if (r.QuestLineId > 0) {
                    continue;
                }

				if (ur.IsMeetRequirement == false) {
					continue;
				}
				availableQuestList.Add (r);
			}

			if (availableQuestList.Count () > 0) {
				var r = availableQuestList.ElementAt (UnityEngine.Random.Range (0, availableQuestList.Count ()));
                if (r.RequestCharacterId == 0) {
                    // Returns 0 when no giver of the needed type is free, and the pick is
                    // abandoned with a log entry.
                    var randomCharacterId = GetAvailableRequestCharacterId (r.RequestType, r.RequestCharacterType);
                    if (randomCharacterId > 0) {
                        return StartRandomRequest (r.RequestId, randomCharacterId);
                    } else {
                        Debug.Log (string.Format ("No characters available for dynamic request: {0}({1})", r.RequestId, r.RequestType));
                    }
                }
			}
			return null;
		}

		/// <summary>
		/// Available and Accepted both count as in progress. A missing record does not.
		/// </summary>
		private bool IsRequestInProgress (int requestId) {
			var ur = RequestService.GetUserRequest (requestId);
			return ur != null && (ur.State == "Available" || ur.State == "Accepted");
		}

		/// <summary>
		/// Caretaker candidates are caretakers assigned to map artifacts who are equipped and free.
		/// Npc candidates are the user's NPCs who are free. Any other character type, or an empty
		/// candidate list, yields 0.
		/// </summary>
		private int GetAvailableRequestCharacterId (string requestType, string requestCharacterType) {
			if (requestCharacterType == "Caretaker") {
				var characterIdList = ArtifactController.GetUserMapArtifactList ().Where (x => x.CaretakerId > 0 && IsQuestGiverAvailable ("Caretaker", x.CaretakerId)).Select (x => x.CaretakerId).ToList ();
				if (characterIdList.Count () > 0) {
					return characterIdList.ElementAt (UnityEngine.Random.Range (0, characterIdList.Count ()));
				}
			} else if (requestCharacterType == "Npc") {
                var userNpcs = RequestService.GetUserNpcList ().Where (x => IsQuestGiverAvailable ("Npc", x.NpcId));
                if (userNpcs.Count () > 0) {
                    return userNpcs.ElementAt (UnityEngine.Random.Range (0, userNpcs.Count ())).NpcId;
                }
			}
			return 0;
		}

		/// <summary>
		/// NPCs always count as present, while caretakers must be equipped. Both must also not be
		/// the giver of any Available or Accepted request.
		/// </summary>
		private bool IsQuestGiverAvailable (string requestCharacterType, int requestCharacterId) {
			var requestCharacterAvailable = ArtifactController.IsCaretakerEquipped (requestCharacterId) || requestCharacterType == "Npc";
			var isCharacterFree = !IsCharacterInRequest (requestCharacterType, requestCharacterId, true);
			return requestCharacterAvailable && isCharacterFree;
		}

		/// <summary>
		/// By default only Accepted requests count. With checkAvailable set, open offers count too.
		/// Both the character type and the id must match.
		/// </summary>
		public bool IsCharacterInRequest (string requestCharacterType, int requestCharacterId, bool checkAvailable = false) {
			var ur = RequestService.GetUserRequestList ();
			return ur.Any (
				x => (x.State == "Accepted" || (x.State == "Available" && checkAvailable)) &&
				(x.RequestCharacterType == requestCharacterType && x.RequestCharacterId == requestCharacterId)
			);
		}

		/// <summary>
		/// Completed means a missing record or one finished at least once (FinishCount &gt; 0).
		/// </summary>
		private bool IsRequestCompleted (int requestId) {
			var ur = RequestService.GetUserRequest (requestId);
			return ur == null || ur.FinishCount > 0;
		}

		/// <summary>
		/// True when both requests are on the same quest line and this one's order is one past the
		/// previous, for example order 4 after order 3. It returns false if either record is
		/// missing.
		/// </summary>
		private bool IsNextRequest (int requestId, int prevQuestId) {

			var ur = RequestService.GetUserRequest (requestId);
			var prevUr = RequestService.GetUserRequest (prevQuestId);
			if (ur != null && prevUr != null) {
				return ((ur.Request.QuestLineId == prevUr.Request.QuestLineId) && (ur.Request.RequestOrder == (prevUr.Request.RequestOrder + 1)));
			}
			return false;
		}

		/// <summary>
		/// Starts a scripted request. Target goes first because the BuyArtifact reward is taken
		/// from the target. If either target or reward fails, it logs and returns null before the
		/// state changes. On success it fixes the configured giver, sets the cost, marks the
		/// request Available and new, saves it, bumps the counter and raises
		/// TriggerRequestAvailable.
		/// </summary>
		public UserRequest StartRequest (int requestId) {
			var r = RequestService.GetUserRequest (requestId);
			var targetSet = SetRequestTarget (r);
			if (!targetSet) {
				Debug.LogError (string.Format ("failed to start request: {0}", requestId));
				return null;
			}
			var rewardSet = SetRequestReward (r);
			if (!rewardSet) {
				Debug.LogError (string.Format ("failed to start request, set reward fail: {0}", requestId));
				return null;
			}

			// Scripted requests always use the giver from configuration, unlike random ones.
			r.RequestCharacterType = r.Request.RequestCharacterType;
			r.RequestCharacterId = r.Request.RequestCharacterId;
			r.IsSuccess = false;
			SetRequestReward (r);
			SetRequestCost (r);

			r.State = "Available";
			r.IsNew = true;
			r.SpawnTimeStamp = CreateRequestSpawnTime ();
			r.Save ();
			r.IsMeetRequirement = false;
			
			TotalAvailableRequests++;
			TriggerRequestAvailable = r;

			// The id is zero-padded to three digits. Request 7 on the main line produces
			// "funnel_b_mainrequest_007_start".
			string trackEvent = string.Format ("funnel_b_{1}_{0:000}_start",r.RequestId, r.QuestLineId == Request.MainQuestLineId ?  "mainrequest" : "dynamicrequest");
			StatService.TrackEventWithSession (trackEvent);

			return r;
		}

		/// <summary>
		/// Same flow as StartRequest, but with random giver selection. Failures are logged only
		/// when the EnableCheat flag is on, and no start event is tracked. Returning null after
		/// target and reward were written leaves the request unsaved and in its previous state.
		/// </summary>
		public UserRequest StartRandomRequest (int requestId, int requestCharacterId = 0) {
			var r = RequestService.GetUserRequest (requestId);
			var targetSet = SetRequestTarget (r);
			if (!targetSet) {
				if (ApplicationDetails.CurrentDetails.EnableCheat) {
					Debug.Log (string.Format ("failed to start random request: {0}", requestId));
				}
				return null;
			}
			var rewardSet = SetRequestReward (r);
			if (!rewardSet) {
				if (ApplicationDetails.CurrentDetails.EnableCheat) {
					Debug.Log (string.Format ("failed to start random request, set re: {0}", requestId));
				}
				return null;
			}
			var isExplore = false;
			var exploreLocationCaretakers = new List<int>();
			r.RequestCharacterType = r.Request.RequestCharacterType;
			// For Explore, a missing location aborts the start. A skill-only location switches
			// giver choice to the caretakers who unlocked it.
			if (r.RequestType == "Explore") {
				var el = RequestService.GetExploreLocation ((int)r.TargetValue);
				if (el != null) {
					if (el.IsSkillOnly)
					{
						// check if location need caretaker skill unlock, if so, check if there is caretaker available to explore
						isExplore = true;
						if (SkillUnlockedExploreLocationDict.ContainsKey (el.ExploreLocationId))
						{
							foreach (var caretakerId in SkillUnlockedExploreLocationDict[el.ExploreLocationId])
							{
								if(IsQuestGiverAvailable("Caretaker", caretakerId))
								{
									exploreLocationCaretakers.Add(caretakerId);
								}
							}
						}
					}
				} else {
					Debug.LogError (string.Format ("failed to start random request, explore location is null, requestId: {0}, exploreLocation: {1}", requestId, r.TargetValue));
					return null;
				}
			} else {
				r.RequestCharacterId = requestCharacterId > 0 ? requestCharacterId : r.Request.RequestCharacterId;
			}

			// A skill-only explore takes a random free unlocking caretaker, or aborts if there is
			// none. Every other case uses the passed id, falling back to the configured giver when
			// the passed id is 0.
			if (isExplore) {
				if (exploreLocationCaretakers.Count > 0) {
					r.RequestCharacterId = exploreLocationCaretakers [UnityEngine.Random.Range (0, exploreLocationCaretakers.Count)];
				} else
					return null;
			} else {
				r.RequestCharacterId = requestCharacterId > 0 ? requestCharacterId : r.Request.RequestCharacterId;
			}

			SetRequestCost (r);

			r.State = "Available";
			r.IsNew = true;
			r.SpawnTimeStamp = CreateRequestSpawnTime ();
			r.Save ();
			r.IsMeetRequirement = false;

			TotalAvailableRequests++;
			TriggerRequestAvailable = r;
			return r;
		}

		/// <summary>
		/// Bundles the request with values derived from its current giver and cost: success chance,
		/// adjusted cost and adjusted time.
		/// </summary>
		public RequestContainer GetRequestContainer (int requestId) {
			var r = RequestService.GetUserRequest (requestId);
			var container = new RequestContainer (r) {
				SuccessChance = GetRequestSuccessChance (r),
				AdjustedCost = GetAdjustedCost (r),
				AdjustedTime = GetAdjustedTime (r),
			};
			return container;
		}

		/// <summary>
		/// Seconds since the Unix epoch in UTC, stored as a float.
		/// </summary>
		private float CreateRequestSpawnTime () {
			return (float)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		public IUserRequest GetUserRequest (int requestId) {
			return RequestService.GetUserRequest (requestId);
		}

		/// <summary>
		/// Returns a new list, so callers can change the list without touching the service's
		/// collection. The request objects inside are shared.
		/// </summary>
		public List<IUserRequest> GetUserRequestList () {
			return RequestService.GetUserRequestList ().Cast<IUserRequest> ().ToList ();
		}

		public List<IUserRequest> GetUserDeliveryRequestList () {
			return RequestService.GetUserDeliverRequestList ().Cast<IUserRequest> ().ToList ();
		}

		/// <summary>
		/// SellArtifact also needs the target artifact owned. Every listed type needs the raw
		/// CostValue to be zero or affordable. Types not listed, such as DeliverArtifact, cannot be
		/// accepted.
		/// </summary>
		public bool CanAcceptRequest (RequestContainer requestContainer) {
			switch (requestContainer.RequestType) {
				case "SellArtifact":
					var artifact = ArtifactService.GetUserArtifact ((int)requestContainer.TargetValue);
					return artifact.IsOwned && (requestContainer.CostValue == 0 || UserDataService.CanSpend (requestContainer.CostType, requestContainer.CostValue));
				case "BuyArtifact":
				case "Explore":
				case "PayLoan":
				case "TapVisitor":
				case "PlaceArtifact":
				case "RetrieveArtifact":
				case "UpgradeMuseum":
				case "EnterAuction":
				case "TotalArtifact":
					return requestContainer.CostValue == 0 || UserDataService.CanSpend (requestContainer.CostType, requestContainer.CostValue);
			}
			return false;
		}

		/// <summary>
		/// Only Accepted requests can complete. Each type has its own rule. For TapVisitor, slot 0
		/// holds the required taps and slot 1 the progress, so a target of 10 completes once
		/// progress reaches 10.
		/// </summary>
		public bool CanCompleteRequest (IUserRequest userRequest) {
			if (userRequest.State != "Accepted") {
				return false;
			}
			switch (userRequest.RequestType) {
				case "SellArtifact":
				case "Explore":
				case "PayLoan":
				case "DeliverArtifact":
				case "RetrieveArtifact":
					return (userRequest.RemainTime <= 0f);
				case "PlaceArtifact":
					// Every non-zero artifact slot must be on display. Empty slots are ignored.
					for (int i = 0; i < MaxRequestTargetOrReward; ++i) {
						var artifactId = (int)userRequest.GetTargetValue (i);
						if (artifactId > 0 && !ArtifactController.IsArtifactDisplayed (artifactId)) {
							return false;
						}
					}
					return true;
				case "TapVisitor":
					return (userRequest.GetTargetValue (1) >= userRequest.GetTargetValue (0));
				case "EnterAuction":
					// Slot 1 counts auction entries, incremented by OnAuctionEntered. Either an
					// entry or the auction's completion is enough.
					return (userRequest.GetTargetValue (1) > 0 || AuctionHouseController.IsAuctionComplete ((int)userRequest.GetTargetValue (0)));
				case "UpgradeMuseum":
					var upgrade = MuseumUpgradeController.GetUserMuseumUpgrade ((int)userRequest.GetTargetValue (0));
					if (upgrade != null) {
						return (upgrade.UserLevel >= (int)userRequest.GetTargetValue (1));
					}
					return false;
				case "TotalArtifact":
					var ownedArtifactCount = ArtifactController.GetUserArtifactList ().Count (x => x.IsOwned);
					return (ownedArtifactCount >= (int)userRequest.TargetValue);
				// BuyArtifact completes early once the target artifact is owned. Otherwise it
				// waits for its timer.
				case "BuyArtifact":
					var artifact = ArtifactController.GetUserArtifact ((int)userRequest.TargetValue);
					if (artifact != null && artifact.IsOwned) {
						return true;
					}
					return (userRequest.RemainTime <= 0f);
			}
			return false;
		}

		public bool CanRushRequest (IUserRequest userRequest) {
			switch (userRequest.RequestType) {
				case "Explore":
				case "BuyArtifact":
				case "RetrieveArtifact":
					return true;
			}
			return false;
		}

		/// <summary>
		/// A fresh accept copies cost and reward from the container, tracks the accept event,
		/// charges the cost, and moves one request from the available count to the accepted count.
		/// A restart skips the copy and the counter change and charges only for BuyArtifact. Both
		/// paths reset the timer from the container and re-roll success.
		/// </summary>
		public void AcceptRequest (RequestContainer requestContainer, bool isRestart = false) {
			var ur = RequestService.GetUserRequest (requestContainer.RequestId);
			if (ur != null) {
				if (!isRestart) {
					ur.CostValue = requestContainer.CostValue;
					ur.RewardValue = requestContainer.RewardValue;

					if (requestContainer.IsMainQuestLine) {
						string trackEvent = string.Format ("funnel_b_mainrequest_{0:000}_acceptrequest", requestContainer.RequestId);
						StatService.TrackEventWithSession (trackEvent);
					} else {						
						string trackEvent = string.Format ("funnel_b_dynamicrequest_{0:000}_acceptrequest", requestContainer.RequestId);
						StatService.TrackEventWithSession (trackEvent);
					}
				} else if (!requestContainer.IsMainQuestLine) {
					string trackEvent = string.Format ("funnel_b_dynamicrequest_{0:000}_retry", requestContainer.RequestId);
					StatService.TrackEventWithSession (trackEvent);
				}
				ur.IsMeetRequirement = false;
				ur.RemainTime = requestContainer.TimeValue;

				if (ur.RequestType == "BuyArtifact") {
					var userArt = ArtifactController.GetUserArtifact ((int)ur.TargetValue);
					if (!userArt.IsOwned) {
						if (!string.IsNullOrEmpty (requestContainer.CostType) && requestContainer.CostValue > 0) {
							// The amount charged is the one stored on the request. The container's
							// cost only decides whether to charge. An artifact that is already
							// owned is not charged for.
							UserDataService.Spend (requestContainer.CostType, ur.CostValue, true);
						}
					} else {
						Debug.LogError (string.Format ("BuyRequest artifact already owned: {0}", ur.TargetValue));
					}
				} else if (!isRestart && !string.IsNullOrEmpty (requestContainer.CostType) && requestContainer.CostValue > 0) {
					UserDataService.Spend (requestContainer.CostType, ur.CostValue, true);
				}
                ur.State = "Accepted";
				// The float Random.Range includes both ends. A SuccessChance of 1 always succeeds,
				// and 0.7 succeeds about 70% of the time.
				ur.IsSuccess = UnityEngine.Random.Range (0f, 1f) <= requestContainer.SuccessChance;
				ur.Save ();
				RegisterActiveRequest (ur);

				if (!isRestart) {
					TotalAcceptedRequests++;
					TotalAvailableRequests--;
					TriggerRequestChanged = ur;
				} else {
					TriggerRequestAvailable = ur;
				}
			} else {
				Debug.LogError ("UserRequest is null");
			}
		}

		/// <summary>
		/// Returns the request to None and clears its giver, so that character is free again.
		/// Availability is recomputed at once, even when the id has no record.
		/// </summary>
		public void DeclineRequest (int requestId) {

			var ur = RequestService.GetUserRequest (requestId);
			if (ur != null) {
				ur.State = "None";
				ur.RequestCharacterType = null;
				ur.RequestCharacterId = 0;
				ur.Save ();
				TotalAvailableRequests--;
				TriggerRequestChanged = ur;

				if (ur.QuestLineId != Request.MainQuestLineId) {
					string trackEvent = string.Format ("funnel_b_dynamicrequest_{0:000}_decline", requestId );
					StatService.TrackEventWithSession (trackEvent);
				}
			}
			UpdateRequestAvailability ();
		}

		/// <summary>
		/// Pays each slot that has a type and a positive value. Artifact rewards from Explore are
		/// tagged "Exploration", and a coin cost is passed along with them. Present and unknown
		/// types grant nothing here.
		/// </summary>
		public void GainRequestReward (IUserRequest userRequest) {
			for (var i = 0; i < MaxRequestTargetOrReward; ++i) {
				var rewardType = userRequest.GetRewardType (i);
				var rewardValue = userRequest.GetRewardValue (i);
				if (rewardType != null && rewardValue > 0) {
					switch (rewardType) {
						case "Gem":
						case "Coin":
							var currency = Common.GetCurrencyByString (rewardType);
							UserDataService.GainCurrency (currency, rewardValue);
							break;
						case "Artifact":
							ArtifactController.GainArtifact ((int)rewardValue, userRequest.RequestType == "Explore" ? "Exploration" : "None", userRequest.CostType == "Coin" ? userRequest.CostValue : 0);
							break;
						case "Present":
							break;
                        default:
                            break;
					}
				}
			}
		}

		/// <summary>
		/// Deliveries are marked Finished and kept so CreateDeliverRequest can reuse the record.
		/// For BuyArtifact, an owned target finishes with no reward, success pays the reward, and
		/// failure returns to None. A retrieve goes back to None and hands its reward artifact id
		/// to the thief controller. Other types pay and finish on success, and SellArtifact also
		/// removes the sold artifact. The accepted count always drops, and availability is marked
		/// stale.
		/// </summary>
		public void FinishRequest (string requestType, int requestId) {
			if (requestType == "DeliverArtifact") {
				var ur = RequestService.GetUserDeliverRequest (requestId);
				GainRequestReward (ur);
				ur.State = "Finished";
				ur.Save ();
				TriggerRequestChanged = ur;
			} else {
				var ur = RequestService.GetUserRequest (requestId);
				if (requestType == "BuyArtifact") {
					ur = RequestService.GetUserRequest (requestId);
					if (ur != null) {						
						var uArt = ArtifactController.GetUserArtifact ((int)ur.TargetValue);
						if (uArt != null && uArt.IsOwned) {
							ur.State = "Finished";
							ur.FinishCount++;
						} else if (ur.IsSuccess) {
							GainRequestReward (ur);
							ur.State = "Finished";
							ur.FinishCount++;
						} else {
							ur.State = "None";
						}
						ur.Save ();
						TriggerRequestChanged = ur;
					}
				} else if (requestType == "RetrieveArtifact") {
					ur = RequestService.GetUserRequest (requestId);
					ur.State = "None";
					ur.Save ();
					ThiefController.OnRetrieveArtifactSuccess ((int)ur.RewardValue);
					
					TriggerRequestChanged = ur;
				} else {
					ur = RequestService.GetUserRequest (requestId);
					if (ur != null) {
						if (ur.IsSuccess) {
							GainRequestReward (ur);
							if (requestType == "SellArtifact")
								ArtifactController.LoseArtifact ((int)ur.TargetValue);
							ur.State = "Finished";
							ur.FinishCount++;
						} else {
							ur.State = "None";
						}
						ur.Save ();
						UnregisterActiveRequest (ur);
					}
					TriggerRequestChanged = ur;
					if (ur.Request.QuestLineId == Request.MainQuestLineId) {
						UpdateRequestAvailability ();
						// Finishing a main-line request spawns the next scripted one at once,
						// ignoring both the spawn countdown and the request cap.
						SpawnNewRequest ();
					}
				}
				// A caretaker reward is checked for every non-delivery finish, whether or not the
				// request succeeded.
				var rrc = RequestService.GetRequestRewardCaretaker (requestId);
				if (rrc != null) {
					CaretakerController.UnlockCaretaker (rrc.RewardCaretakerId);
					TriggerRequestRewardCaretaker = rrc;
				}
			}

			TotalAcceptedRequests--;
			ResetRequestAvailability ();

		}
		/// <summary>
		/// Clears all reward slots, then fills them by type. BuyArtifact rewards the target
		/// artifact, so the target must be set first, and it draws an offer factor from the
		/// configured range. PayLoan has no reward. Explore returns false when every artifact
		/// reward is already owned. Other types take a weighted draw.
		/// </summary>
		private bool SetRequestReward (UserRequest userRequest) {
			for (var i = 0; i < MaxRequestTargetOrReward; ++i) {
				userRequest.SetRewardType (i, null);
				userRequest.SetRewardValue (i, 0);
			}

			switch (userRequest.RequestType) {
				case "BuyArtifact":
					var artifact = ArtifactService.GetUserArtifact ((int)userRequest.TargetValue);
					if (artifact != null) {
						userRequest.RewardType = "Artifact";
						userRequest.RewardValue = artifact.ArtifactId;
						userRequest.Factor = UnityEngine.Random.Range (RequestConfig.NpcBuyOfferFactorMin, RequestConfig.NpcBuyOfferFactorMax);
					} else {
						Debug.Log (string.Format ("BuyArtifact failed to find artifact Id: {0}", (int)userRequest.TargetValue));
					}
					break;
				case "PayLoan":
					break;
				case "Explore":
					var rrp = GenerateExploreRequestReward (userRequest.Request.RewardPoolId);
					if (rrp == null) {
						return false;
					}
					userRequest.RewardType = rrp.RewardType;
					userRequest.RewardValue = rrp.RewardValue;
					break;
				default:
					var rr = GenerateRequestReward (userRequest.Request.RewardPoolId);

					userRequest.RewardType = rr.RewardType;
					userRequest.RewardValue = rr.RewardValue;
					break;
			}
			return true;
		}

		/// <summary>
		/// Clears all target slots, then fills them by type. PlaceArtifact copies up to three pool
		/// entries in pool order, with no random draw. BuyArtifact uses a filtered draw and fails
		/// when it finds nothing. TapVisitor stores the required count in slot 0 and zero progress
		/// in slot 1. UpgradeMuseum stores the upgrade id in slot 0 and the level in slot 1.
		/// </summary>
		private bool SetRequestTarget (UserRequest userRequest) {
			for (var i = 0; i < MaxRequestTargetOrReward; ++i) {
				userRequest.SetTargetType (i, null);
				userRequest.SetTargetValue (i, 0);
			}

			switch (userRequest.RequestType) {
				case "PlaceArtifact":
					var targetList = GetPlaceRequestTargetList (userRequest.Request.TargetPoolId);
					for (var i = 0; i < MaxRequestTargetOrReward; ++i) {
						if (i < targetList.Count) {
							userRequest.SetTargetType (i, targetList [i].TargetType);
							userRequest.SetTargetValue (i, targetList [i].TargetValue);
						}
					}
					break;
				case "BuyArtifact":
					var buyArtifactTarget = GenerateBuyArtifactRequestTarget (userRequest.Request.TargetPoolId, userRequest.Request.QuestLineId);
					if (buyArtifactTarget != null) {
						userRequest.SetTargetType (0, buyArtifactTarget.TargetType);
						userRequest.SetTargetValue (0, buyArtifactTarget.TargetValue);
					} else {
						return false;
					}
					break;
				case "TapVisitor":
					var tapTarget = GenerateRequestTarget (userRequest.Request.TargetPoolId);
					if (tapTarget.TargetType == "Tap") {
						userRequest.SetTargetType (0, tapTarget.TargetType);
						userRequest.SetTargetValue (0, tapTarget.TargetValue);
						userRequest.SetTargetType (1, "TapProgress");
						userRequest.SetTargetValue (1, 0);
					} else {
						Debug.LogError (string.Format ("Target pool did not return tap data type", userRequest.Request.TargetPoolId));
						return false;
					}
					break;
				case "UpgradeMuseum":
					targetList = RequestService.GetRequestTargetPoolList (userRequest.Request.TargetPoolId);
					// If the pool holds several entries of one type, a later entry overwrites the
					// slot set by an earlier one.
					for (var i = 0; i < targetList.Count; ++i) {
						if (targetList [i].TargetType == "Upgrade") {
							userRequest.SetTargetType (0, targetList [i].TargetType);
							userRequest.SetTargetValue (0, targetList [i].TargetValue);
						} else if (targetList [i].TargetType == "UpgradeLevel") {
							userRequest.SetTargetType (1, targetList [i].TargetType);
							userRequest.SetTargetValue (1, targetList [i].TargetValue);
						} else {
							Debug.LogError (string.Format ("Upgrade museum target pool error, Request Id: {0}", userRequest.Request.RequestId));
						}
					}
					break;
				case "Explore":
					var exploreTarget = GenerateRequestTarget (userRequest.Request.TargetPoolId);
					userRequest.SetTargetType (0, exploreTarget.TargetType);
					userRequest.SetTargetValue (0, exploreTarget.TargetValue);
					break;
				default:
					var requestTarget = GenerateRequestTarget (userRequest.Request.TargetPoolId);
					userRequest.SetTargetType (0, requestTarget.TargetType);
					userRequest.SetTargetValue (0, requestTarget.TargetValue);
					break;
			}
			return true;
		}

		/// <summary>
		/// Weighted pick. For weights 1 and 3 the total is 4; a roll up to 1 picks the first entry
		/// (about 25%), and anything higher picks the second. A missing pool logs and returns null,
		/// and an empty pool also yields null because the loop never matches.
		/// </summary>
		private RequestTargetPool GenerateRequestTarget (int poolId) {
			RequestTargetPool targetPool = null;
			var targetPoolList = RequestService.GetRequestTargetPoolList (poolId);
			if (targetPoolList != null) {
				var totalWeight = targetPoolList.Sum (x => x.Weight);
				var random = UnityEngine.Random.Range (0.0f, totalWeight);
				var sum = 0.0f;

				foreach (var item in targetPoolList) {
					sum += item.Weight;
					if (random <= sum) {
						targetPool = item;
						break;
					}
				}
			} else {
				Debug.LogError (string.Format ("RequestTargetPoolId not found: {0}", poolId));
			}
			return targetPool;
		}

		/// <summary>
		/// Same weighted pick as GenerateRequestTarget, over the reward pool.
		/// </summary>
		private RequestRewardPool GenerateRequestReward (int poolId) {
			RequestRewardPool rewardPool = null;
			var rewardPoolList = RequestService.GetRequestRewardPoolList (poolId);
			if (rewardPoolList != null) {
				var totalWeight = rewardPoolList.Sum (x => x.Weight);
				var random = UnityEngine.Random.Range (0.0f, totalWeight);
				var sum = 0.0f;

				foreach (var item in rewardPoolList) {
					sum += item.Weight;
					if (random <= sum) {
						rewardPool = item;
						break;
					}
				}
			} else {
				Debug.LogError (string.Format ("RequestRewardPoolId not found: {0}", poolId));
			}
			return rewardPool;
		}

		private List<RequestTargetPool> GetPlaceRequestTargetList (int poolId) {
			var result = RequestService.GetRequestTargetPoolList (poolId);

			return result;
		}

		/// <summary>
		/// Drops artifact rewards that are already owned or have no user record, then makes a
		/// weighted pick from what remains. It returns null when nothing remains.
		/// </summary>
		private RequestRewardPool GenerateExploreRequestReward (int poolId) {
			RequestRewardPool rewardPool = null;
			List<RequestRewardPool> excludeList = new List<RequestRewardPool> ();
			var rewardPoolList = RequestService.GetRequestRewardPoolList (poolId).ToList();
			for (int i = 0; i < rewardPoolList.Count; i++) {
				if (rewardPoolList [i].RewardType == "Artifact") {
					var artifact = ArtifactController.GetUserArtifact ((int)rewardPoolList [i].RewardValue);
					if (artifact == null || artifact.IsOwned == true) {
						excludeList.Add (rewardPoolList [i]);
					}
				}
			}
			for (int i = 0; i < excludeList.Count; i++) {
				rewardPoolList.Remove (excludeList [i]);
			}

			if (rewardPoolList != null) {
				var totalWeight = rewardPoolList.Sum (x => x.Weight);
				var random = UnityEngine.Random.Range (0.0f, totalWeight);
				var sum = 0.0f;

				foreach (var item in rewardPoolList) {
					sum += item.Weight;
					if (random <= sum) {
						rewardPool = item;
						break;
					}
				}
			} else {
				Debug.LogError (string.Format ("RequestRewardPoolId not found: {0}", poolId));
			}
			return rewardPool;
		}

		/// <summary>
		/// Lists every artifact id in the request's reward pool, owned or not.
		/// UpdateRequestAvailability uses it to see whether an explore can still give something
		/// new.
		/// </summary>
		public List<int> GetExploreArtifactIdList (int requestId) {
			List<int> idList = new List<int> ();
			var rq = RequestService.GetRequest (requestId);
			var rewardPoolList = RequestService.GetRequestRewardPoolList (rq.RewardPoolId);
			if (rewardPoolList != null) {
				for (int i = 0; i < rewardPoolList.Count; i++) {
					if (rewardPoolList [i].RewardType == "Artifact") {
						idList.Add ((int)rewardPoolList [i].RewardValue);
					}
				}
			}
			return idList;
		}

		/// <summary>
		/// Keeps only artifact targets. Outside a quest line (questLineId 0) it also drops
		/// artifacts that are already unlocked, while quest-line requests keep them all. It then
		/// makes a weighted pick, which is null when nothing qualifies.
		/// </summary>
		private RequestTargetPool GenerateBuyArtifactRequestTarget (int poolId, int questLineId) {
			RequestTargetPool targetPool = null;
			var targetPoolList = RequestService.GetRequestTargetPoolList (poolId)
				.Where (x => x.TargetType == "Artifact" &&
					(!ArtifactService.IsUnlockedArtifact ((int)x.TargetValue) || questLineId > 0));

			if (targetPoolList != null || targetPoolList.Count() == 0) {
				var totalWeight = targetPoolList.Sum (x => x.Weight);
				var random = UnityEngine.Random.Range (0.0f, totalWeight);
				var sum = 0.0f;

				foreach (var item in targetPoolList) {
					sum += item.Weight;
					if (random <= sum) {
						targetPool = item;
						break;
					}
				}
			} else {
				Debug.LogError (string.Format ("RequestTargetPoolId not found: {0}", poolId));
			}
			return targetPool;
		}

		/// <summary>
		/// Creates the per-type list on demand and ignores a request already in it, so a restart
		/// does not add the same request twice.
		/// </summary>
		private void RegisterActiveRequest (UserRequest userRequest) {
			if (!ActiveUserRequestDictionary.ContainsKey (userRequest.RequestType)) {
				ActiveUserRequestDictionary.Add (userRequest.RequestType, new List<UserRequest> ());
			}
			if (!ActiveUserRequestDictionary [userRequest.RequestType].Contains (userRequest)) {
				ActiveUserRequestDictionary [userRequest.RequestType].Add (userRequest);
			}
		}

		private void UnregisterActiveRequest (UserRequest userRequest) {
			if (ActiveUserRequestDictionary.ContainsKey (userRequest.RequestType)) {
				ActiveUserRequestDictionary [userRequest.RequestType].Remove (userRequest);
			} else {
				Debug.LogError ("Unregister active request failed, request type key didnt exist");
			}
		}

		/// <summary>
		/// Explore and BuyArtifact cost coins: the dynamic artifact price at the current owned
		/// count times a random factor, computed in decimal and truncated to long. A price of 1000
		/// with factor 1.25 gives 1250. PayLoan takes its currency and amount from the first
		/// target-pool entry. All other types are free.
		/// </summary>
		public void SetRequestCost (UserRequest userRequest) {
			switch (userRequest.RequestType) {
				case "Explore":
				case "BuyArtifact":
					userRequest.CostType = "Coin";
					var factor = (decimal)UnityEngine.Random.Range (RequestConfig.ArtifactPricingMin, RequestConfig.ArtifactPricingMax);
					userRequest.CostValue = (long)((decimal)ArtifactController.GetDynamicArtifactPricing (ArtifactController.GetUserOwnedArtifactCount ()).Price * factor);
					break;
				case "PayLoan":
					var targetList = RequestService.GetRequestTargetPoolList (userRequest.Request.TargetPoolId);
					if (targetList.Count () > 0) {
						userRequest.CostType = targetList [0].TargetType;
						userRequest.CostValue = targetList [0].TargetValue;
					} else {
						Debug.LogError (string.Format ("Pay loan amount not found: {0}", userRequest.RequestId));
					}
					break;
				default:
					userRequest.CostType = null;
					userRequest.CostValue = 0;
					break;
			}
		}

		/// <summary>
		/// NPC-given requests always succeed. A caretaker's BuyArtifact chance comes from that
		/// caretaker's total ability stat. Everything else succeeds.
		/// </summary>
		public float GetRequestSuccessChance (IUserRequest userRequest) {
			if (userRequest.RequestCharacterType == "Npc") {
				return 1;
			}
			switch (userRequest.RequestType) {
				case "BuyArtifact":
					return CaretakerSkillController.GetBuyArtifactChance (CaretakerService.GetUserCaretaker (userRequest.RequestCharacterId).AbilityStatTotal);
				default:
					return 1;
			}
		}

		/// <summary>
		/// Only caretaker-given BuyArtifact and Explore costs change, using CaretakerService's
		/// total "Buyer" or "Seeker" ability. All else keeps the stored cost.
		/// </summary>
		public long GetAdjustedCost (IUserRequest userRequest) {
			
			if (userRequest.RequestCharacterType == "Caretaker") {
				switch (userRequest.RequestType) {
					case "BuyArtifact":
						return CaretakerSkillController.GetBuyArtifactCost (userRequest.CostValue, CaretakerService.GetTotalAbility ("Buyer"));
					case "Explore":
						return CaretakerSkillController.GetExplorationCost (userRequest.CostValue, CaretakerService.GetTotalAbility ("Seeker"));
				}
			}
			return userRequest.CostValue;
		}

		/// <summary>
		/// A caretaker's Explore time is scaled by their ability. A caretaker's RetrieveArtifact
		/// time starts from RemainTime, where the retrieve spawn put the artifact's retrieve time.
		/// It is reduced by the summed SkillValue of their type-7 skills, capped at 1, so a rate of
		/// 0.25 turns 200 into 150. Other cases use RequestTime.
		/// </summary>
		public float GetAdjustedTime (IUserRequest userRequest) {
			if (userRequest.RequestCharacterType == "Caretaker") {
				var userCaretaker = CaretakerService.GetUserCaretaker (userRequest.RequestCharacterId);
				if (userCaretaker != null) {
					switch (userRequest.RequestType) {
						case "Explore":
							return CaretakerSkillController.GetExplorationTime (userRequest.RequestTime, userCaretaker.AbilityStatTotal);
						case "RetrieveArtifact":
							var rate = 0f;
							foreach (var usc in userCaretaker.CaretakerSkillList) {
								var skill = CaretakerSkillController.GetUserCaretakerSkill (usc);
								if (skill != null && skill.SkillType == 7) {
									rate += skill.SkillValue;
								}
							}
							if (rate > 1) {
								rate = 1;
							}
							// With the rate capped at 1, the result never goes below zero when
							// RemainTime is non-negative.
							return userRequest.RemainTime * (1 - rate);
					}
				} else {
					Debug.LogError (string.Format ("caretaker request but usercaretaker was null: {0}, no time adjusted", userRequest.RequestCharacterId));
				}
			} else if (userRequest.RequestType == "RetrieveArtifact") {
				return userRequest.RemainTime;
			}
			return userRequest.RequestTime;
		}

		/// <summary>
		/// Each tap adds one to slot 1 for every accepted TapVisitor request and saves it. A
		/// request is notified when it first becomes completable, and its flag is reset if it stops
		/// being completable.
		/// </summary>
		public void OnVisitorTapped () {
			if (ActiveUserRequestDictionary.ContainsKey ("TapVisitor") && ActiveUserRequestDictionary ["TapVisitor"].Count > 0) {
				foreach (var ur in ActiveUserRequestDictionary ["TapVisitor"]) {
					var tapProgress = ur.GetTargetValue (1);
					tapProgress++;
					ur.SetTargetValue (1, tapProgress);
					ur.Save ();

					if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
						ur.DidNotifyComplete = true;
						TriggerRequestChanged = ur;
						OnTrackCompleteRequest (ur);
					} else if (ur.DidNotifyComplete && !CanCompleteRequest (ur)) {
						ur.DidNotifyComplete = false;
						TriggerRequestChanged = ur;
					}
				}
			}
		}
		/// <summary>
		/// Re-checks PlaceArtifact and PlaceArtifactSet requests when a map artifact changes. It
		/// gathers requests that became completable or stopped being completable, then sends all
		/// notifications after both scans. A null trigger value does nothing.
		/// </summary>
		public void OnMapArtifactSet () {
			var completeList = new List<UserRequest> ();
			var incompleteList = new List<UserRequest> ();
			var mapArtifact = ArtifactController.TriggerMapArtifactChanged;

			if (mapArtifact != null) {
				if (ActiveUserRequestDictionary.ContainsKey ("PlaceArtifact") && ActiveUserRequestDictionary ["PlaceArtifact"].Count > 0) {
					foreach (var ur in ActiveUserRequestDictionary ["PlaceArtifact"]) {
						if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
							completeList.Add (ur);
						} else if (ur.DidNotifyComplete && !CanCompleteRequest (ur)) {
							incompleteList.Add (ur);
						}
					}
				}
				if (ActiveUserRequestDictionary.ContainsKey ("PlaceArtifactSet") && ActiveUserRequestDictionary ["PlaceArtifactSet"].Count > 0) {
					foreach (var ur in ActiveUserRequestDictionary ["PlaceArtifactSet"]) {
						if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
							completeList.Add (ur);
						} else if (ur.DidNotifyComplete && !CanCompleteRequest (ur)) {
							incompleteList.Add (ur);
						}
					}
				}

				foreach (var ur in completeList) {
					ur.DidNotifyComplete = true;
					TriggerRequestChanged = ur;
					OnTrackCompleteRequest (ur);
				}
				foreach (var ur in incompleteList) {
					ur.DidNotifyComplete = false;
					TriggerRequestChanged = ur;
				}
			}
		}


		/// <summary>
		/// Rebuilt from scratch each time. Every map artifact whose caretaker has a levelled
		/// explore-location skill adds that caretaker under the skill's target location. It ends by
		/// marking availability stale.
		/// </summary>
		public void UpdateUnlockedExploreLocations()
		{
			SkillUnlockedExploreLocationDict.Clear();

			var artList = ArtifactController.GetUserMapArtifactList();
			foreach (var art in artList)
			{
				if(art.UserCaretaker != null)
				{
					foreach(var skillId in art.UserCaretaker.CaretakerSkillList)
					{
						var skill = CaretakerSkillController.GetUserCaretakerSkill(skillId);
						// Skills with UserLevel 0 are not yet learned and unlock nothing.
						if(skill.SkillType == CaretakerSkillType.ExploreLocationId && skill.UserLevel > 0)
						{
							if(!SkillUnlockedExploreLocationDict.ContainsKey(skill.TargetId))
								SkillUnlockedExploreLocationDict[skill.TargetId] = new List<int>();

							SkillUnlockedExploreLocationDict[skill.TargetId].Add(art.CaretakerId);
						}

					}
				}
			}
			_needUpdateRequestAvailability = true;
		}

		/// <summary>
		/// Re-evaluates accepted PayLoan requests on every coin change, notifying on entry to
		/// completable and resetting the flag on exit.
		/// </summary>
		public void OnUserCoinChanged () {
			if (ActiveUserRequestDictionary.ContainsKey ("PayLoan") && ActiveUserRequestDictionary ["PayLoan"].Count > 0) {
				foreach (var ur in ActiveUserRequestDictionary ["PayLoan"]) {
					if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
						ur.DidNotifyComplete = true;
						TriggerRequestChanged = ur;
						OnTrackCompleteRequest (ur);
					} else if (ur.DidNotifyComplete && !CanCompleteRequest (ur)) {
						ur.DidNotifyComplete = false;
						TriggerRequestChanged = ur;
					}
				}
			}
		}

		/// <summary>
		/// Only requests whose target equals the upgraded id are re-checked. The flag is never
		/// reset here.
		/// </summary>
		public void OnMuseumUpgraded () {
			if (ActiveUserRequestDictionary.ContainsKey ("UpgradeMuseum") && ActiveUserRequestDictionary ["UpgradeMuseum"].Count > 0) {
				foreach (var ur in ActiveUserRequestDictionary ["UpgradeMuseum"]) {
					if (ur.TargetValue == MuseumUpgradeController.TriggerMuseumUpgraded) {
						if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
							ur.DidNotifyComplete = true;
							TriggerRequestChanged = ur;
							OnTrackCompleteRequest (ur);
						}
					}
				}
			}
		}

		/// <summary>
		/// Counts an entry in slot 1 for requests aimed at the entered auction, saves, and then
		/// checks completion.
		/// </summary>
		public void OnAuctionEntered () {
			if (ActiveUserRequestDictionary.ContainsKey ("EnterAuction") && ActiveUserRequestDictionary ["EnterAuction"].Count > 0) {
				foreach (var ur in ActiveUserRequestDictionary ["EnterAuction"]) {
					if (ur.TargetValue == AuctionHouseController.TriggerAuctionEntered) {
						ur.SetTargetValue (1, ur.GetTargetValue (1) + 1);
						ur.Save ();
						if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
							ur.DidNotifyComplete = true;
							TriggerRequestChanged = ur;
							OnTrackCompleteRequest (ur);
						}
					}
				}
			}
		}

		/// <summary>
		/// Owning a new artifact can change SellArtifact and Explore eligibility, so availability
		/// is marked stale. TotalArtifact requests are then compared with the owned count.
		/// </summary>
		public void OnGainArtifact () {
			ResetRequestAvailability ();

			if (ActiveUserRequestDictionary.ContainsKey ("TotalArtifact") && ActiveUserRequestDictionary ["TotalArtifact"].Count > 0) {
				foreach (var ur in ActiveUserRequestDictionary ["TotalArtifact"]) {
					if (ArtifactController.GetUserOwnedArtifactCount () >= ur.TargetValue) {
						if (!ur.DidNotifyComplete && CanCompleteRequest (ur)) {
							ur.DidNotifyComplete = true;
							TriggerRequestChanged = ur;
							OnTrackCompleteRequest (ur);
						}
					}
				}
			}
		}

		/// <summary>
		/// Request 12 off the main line produces "funnel_b_dynamicrequest_012_success".
		/// </summary>
		private void OnTrackCompleteRequest (UserRequest userRequest) {
			string trackEvent = string.Format ("funnel_b_{1}_{0:000}_success",userRequest.RequestId, userRequest.QuestLineId == Request.MainQuestLineId ?  "mainrequest" : "dynamicrequest");
			StatService.TrackEventWithSession (trackEvent);
		}

		/// <summary>
		/// Saves only when the new flag actually flips.
		/// </summary>
		public void SetRequestSeen (int requestId) {
			var ur = RequestService.GetUserRequest (requestId);
			if (ur != null && ur.IsNew) {
				ur.IsNew = false;
				ur.Save ();
			}
		}

		/// <summary>
		/// A failed defence spawns the retrieve request at once. If the spawn does not happen,
		/// ProgressTime retries on spawn ticks while the thief event has IsRequestGenerated false.
		/// </summary>
		public void OnThiefStart () {
			if (!ThiefController.TriggerThiefStart.IsDefendSuccess) {
				AttemptSpawnRetrieveArtifactRequest ();
			}
		}

		#region requests.txt action
		/// <summary>
		/// Reuses the first RetrieveArtifact record and refuses while it is already open. It picks
		/// a random undefended stolen artifact by shuffling on Random.value. The giver is the
		/// defending guard as a caretaker, or else the player's own character as an NPC. Reward
		/// slot 0 is the stolen artifact, the timer is the artifact's retrieve time, and the thief
		/// controller is told the request exists.
		/// </summary>
		public void AttemptSpawnRetrieveArtifactRequest()
		{
			var retrieveArtifactRequest = RequestService.GetUserRequestList().Where(x => x.RequestType == "RetrieveArtifact").FirstOrDefault();
			if (retrieveArtifactRequest != null)
			{
				if (retrieveArtifactRequest.State == "Available" || retrieveArtifactRequest.State == "Accepted")
				{
					Debug.LogError("retrieve artifact request already exist");
					return;
				}

				var stolenArtifact = ThiefController.GetUserThiefList().Where(x => x.ArtifactId > 0 && !x.IsDefendSuccess)
					.OrderBy(x => UnityEngine.Random.value)
					.FirstOrDefault();

				if (stolenArtifact != null)
				{
					if (stolenArtifact.DefendGuardId > 0)
					{
						retrieveArtifactRequest.RequestCharacterType = "Caretaker";
						retrieveArtifactRequest.RequestCharacterId = stolenArtifact.DefendGuardId;
					}
					else
					{
						retrieveArtifactRequest.RequestCharacterType = "Npc";
						retrieveArtifactRequest.RequestCharacterId = UserDataService.UserCharacterId;
					}

					var artifact = ArtifactService.GetUserArtifact(stolenArtifact.ArtifactId);

					retrieveArtifactRequest.SetRewardType(0, "Artifact");
					retrieveArtifactRequest.SetRewardValue(0, stolenArtifact.ArtifactId);
					retrieveArtifactRequest.State = "Available";
					retrieveArtifactRequest.RemainTime = artifact.Artifact.ArtifactRetrieveTime;
					retrieveArtifactRequest.SpawnTimeStamp = CreateRequestSpawnTime();
					retrieveArtifactRequest.IsNew = true;
					retrieveArtifactRequest.Save();

					TotalAvailableRequests++;
					TriggerRequestAvailable = retrieveArtifactRequest;

					ThiefController.OnRetrieveArtifactRequestGenerated(stolenArtifact.ArtifactId);
				}
				else
				{
					Debug.LogError("no stolen artifact found");
				}
			} else {
				Debug.Log ("Failed to find retrieve artifact request");
			}
		}
		#endregion

		/// <summary>
		/// LastRequestId is cleared, then set to the tutorial request. The next availability pass
		/// therefore skips it, just as it would after a normal spawn.
		/// </summary>
		public void StartTutorialRequest (int tutorialRequestId) {
			RequestService.LastRequestId = 0;
			var r = StartRequest (tutorialRequestId);
			RequestService.LastRequestId = r.RequestId;
		}

		/// <summary>
		/// Returns null for an empty or null list. Otherwise it reuses a Finished delivery record,
		/// or creates one, so records are recycled. Up to three items fill the reward slots and the
		/// rest are cleared. The delivery goes straight to Accepted with guaranteed success and the
		/// configured delivery timer.
		/// </summary>
		public IUserRequest CreateDeliverRequest (List<DeliverItem> deliverItemList) {
			if (deliverItemList == null || deliverItemList.Count == 0) {
				return null;
			}
            var unusedUr = RequestService
                .GetUserDeliverRequestList()
                .Where(x => x.State == "Finished")
                .FirstOrDefault();
			if (unusedUr == null) {
				unusedUr = RequestService.CreateUserDeliverRequest ();
			}
			for (int i = 0; i < MaxRequestTargetOrReward; i++) {
				if (i < deliverItemList.Count) {
					switch (deliverItemList [i].Type) {
						case "Artifact":
							unusedUr.SetRewardType (i, "Artifact");
							break;
						case "Present":
							unusedUr.SetRewardType (i, "Present");
							break;
						case "Gem":
							unusedUr.SetRewardType (i, "Gem");
							break;
					}
					unusedUr.SetRewardValue (i, deliverItemList [i].Value);
				} else {
					unusedUr.SetRewardType (i, null);
					unusedUr.SetRewardValue (i, 0);
				}
			}
			unusedUr.RequestType = "DeliverArtifact";
			unusedUr.IsSuccess = true;
			unusedUr.State = "Accepted";
			unusedUr.RemainTime = RequestConfig.ArtifactDeliverTime;
			unusedUr.Save ();

			TotalAcceptedRequests++;

			return unusedUr;
		}

		/// <summary>
		/// Re-accepts with the cost already stored on the request instead of a freshly adjusted
		/// one. The restart flag means no cost copy, no counter change and, except for BuyArtifact,
		/// no charge.
		/// </summary>
		public void RestartRequest (int requestId) {
			var ur = RequestService.GetUserRequest (requestId);
			var rc = GetRequestContainer (requestId);
			rc.AdjustedCost = ur.CostValue;
			AcceptRequest (rc, true);
		}

		public long GetRushGemCost (float remainTime) {
			return GemRecoveryService.GetRushGemCost (remainTime);
		}

		/// <summary>
		/// Only rushable types are shortened, by the service's fixed RushVideoReduceTime. The
		/// result is clamped at zero and saved.
		/// </summary>
		public void RushRequest (int requestId) {
			var ur = RequestService.GetUserRequest (requestId);
			if (ur != null && CanRushRequest (ur)) {
				ur.RemainTime -= RequestService.RushVideoReduceTime;
				if (ur.RemainTime < 0) {
					ur.RemainTime = 0;
				}

				ur.Save ();
			}
		}

		public ExploreLocation GetExploreLocation (int exploreLocationId) {
			return RequestService.GetExploreLocation (exploreLocationId);
		}

		/// <summary>
		/// One delivery item. CreateDeliverRequest maps Type values "Artifact", "Present" and "Gem"
		/// to reward types, and Value becomes the slot's reward value.
		/// </summary>
		public struct DeliverItem {
			public string Type { get; set; }
			public long Value { get; set; }
		}
	}
}
