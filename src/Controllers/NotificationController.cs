/*
 * Tracks which kinds of game content have unseen news and keeps their notification icons shown or
 * hidden to match. For each notification type, a Container pairs the registered icons with the ids
 * still pending. OnGain adds an id and shows the icons, and OnView removes ids and hides the icons
 * once none are left. The constructor subscribes to triggers on the caretaker, artifact, auction,
 * request and challenge sources, holds those subscriptions as disposables, and seeds pending ids
 * from the current state. For challenges it also maps unowned target artifacts to pages, so
 * gaining such an artifact can complete a page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melsatra;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Controllers {
        public class NotificationController : Disposable, INotificationController {
                #region temporary storage
                /// <summary>
                /// Per-type state made of the icons that display this type and the ids not yet
                /// viewed. OnGain, OnView and RegisterNotificationImage play show or hide
                /// animations so the icons follow whether NewIdList is empty.
                /// </summary>
                class Container {
                        List<NotifyIconBase> _notificationIconList;
                        public List<NotifyIconBase> NotificationIconList {
                                get {
                                        if (_notificationIconList == null)
                                                _notificationIconList = new List<NotifyIconBase> ();
                                        return _notificationIconList;
                                }
                        }

                        List<int> _newIdList;
                        public List<int> NewIdList {
                                get {
                                        if (_newIdList == null)
                                                _newIdList = new List<int> ();
                                        return _newIdList;
                                }
                        }
                }

                /// <summary>
                /// Keyed by NotifyContentType strings. A container is created on first use by
                /// either RegisterNotificationImage or OnGain, so icons and pending ids can arrive
                /// in either order.
                /// </summary>
                Dictionary<string, Container> _notificationImageDictionary;
                Dictionary<string, Container> NotificationImageDictionary {
                        get {
                                if (_notificationImageDictionary == null)
                                        _notificationImageDictionary = new Dictionary<string, Container> ();
                                return _notificationImageDictionary;
                        }
                }

                /// <summary>
                /// Maps each unowned target artifact id to the challenge page index that needs it.
                /// OnChallengeChanged rebuilds the map and OnGainArtifact drains it.
                /// </summary>
                Dictionary<int, int> _targetArtifactIdDict;
                /*
		* Target Artifact to Challenge pages
		*/
                Dictionary<int, int> TargetArtifactIdDict {
                        get {
                                if (_targetArtifactIdDict == null)
                                        _targetArtifactIdDict = new Dictionary<int, int> ();
                                return _targetArtifactIdDict;
                        }
                }

                ICaretakerService CaretakerService { get; set; }
                IArtifactController ArtifactController { get; set; }
                IAuctionHouseService AuctionHouseService { get; set; }
                IRequestController RequestController { get; set; }
                IChallengeController ChallengeController { get; set; }
                IStatService StatService { get; set; }

		#endregion temporary storage

		#region constructors
                /// <summary>
                /// Initializes a new instance of the <see cref="NotificationController"/> class.
                /// </summary>
                /// <param name="caretakerService">Caretaker service.</param>
                /// <param name="artifactController">Artifact controller.</param>
                /// <param name="auctionHouseService">Auction house service.</param>
                /// <param name="requestController">Request controller.</param>
                /// <param name="challengeController">Challenge controller.</param>
                /// <param name="statService">Stat service.</param>
                public NotificationController (
                        ICaretakerService caretakerService, IArtifactController artifactController,
                        IAuctionHouseService auctionHouseService, IRequestController requestController,
                                                IChallengeController challengeController, IStatService statService) {

                        CaretakerService = caretakerService;
                        ArtifactController = artifactController;
                        AuctionHouseService = auctionHouseService;
                        RequestController = requestController;
                        ChallengeController = challengeController;
                        StatService = statService;
			
                        //Set observables
                        AddDisposable (PropertyWeakSubscription.Subscribe<ICaretakerService, IUserCaretaker> (
                                CaretakerService, () => CaretakerService.TriggerGainCaretaker, OnGainCaretaker));
                        // Each handler reads the current trigger value itself, so the subscription
                        // only has to signal that the property changed.
                        AddDisposable (PropertyWeakSubscription.Subscribe<IArtifactController, IUserArtifact> (
                                ArtifactController, () => ArtifactController.TriggerGainArtifact, OnGainArtifact));
                        AddDisposable (PropertyWeakSubscription.Subscribe<IAuctionHouseService, int> (
                                AuctionHouseService, () => AuctionHouseService.TriggerAuctionEnterable, OnAuctionEnterable));
                        AddDisposable (PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest> (
                                RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
                        AddDisposable (PropertyWeakSubscription.Subscribe<IChallengeController, int> (
                                ChallengeController, () => ChallengeController.TriggerChallengeUpdated, OnChallengeChanged));
                        AddDisposable (PropertyWeakSubscription.Subscribe<IChallengeController, int> (
                                ChallengeController, () => ChallengeController.TriggerNewChallengePage, OnNewChallengePage));

			//Update initial notifications

                        //Caretakers
                        List<UserCaretaker> crts = caretakerService.GetUserCaretakerList ();
                        // Seeds pending ids from the current state, so content that is already new
                        // when the controller is created is notified too.
                        foreach (UserCaretaker crt in crts) {
                                if (crt.IsNew && crt.IsOwned)
                                        OnGain (NotifyContentType.Caretaker, crt.Id);
                        }
			
                        //Artifacts
                        List<IUserArtifact> arts = artifactController.GetUserArtifactList ();
                        foreach (IUserArtifact art in arts) {
                                if (art.IsNew && art.IsOwned)
                                        OnGain (NotifyContentType.Artifact, art.Id);
                        }

                        //Requests
                        List<IUserRequest> reqs = requestController.GetUserRequestList ();
                        // Only accepted requests that can be completed right now count as pending
                        // progress.
                        foreach (IUserRequest req in reqs) {
                                if (req.State == "Accepted" &&
                                        requestController.CanCompleteRequest (req))
                                        OnGain (NotifyContentType.RequestProgress, req.RequestId);
                        }
                }
		#endregion constructors

		#region public methods
                public void RegisterNotificationImage (string notifyType, NotifyIconBase image) {
                        if (!NotificationImageDictionary.ContainsKey (notifyType))
                                NotificationImageDictionary.Add (notifyType, new Container ());

                        Container container = NotificationImageDictionary [notifyType];

                        // An icon registered twice is ignored. A new icon is put at once into the
                        // current state of its type: shown if ids are pending, hidden otherwise.
                        // For example, registering a Caretaker icon while id 4 is pending plays
                        // its show animation.
                        if (!container.NotificationIconList.Contains (image)) {

                                container.NotificationIconList.Add (image);

                                if (container.NewIdList.Count > 0)
                                        image.PlayShowAnimation ();
                                else
                                        image.PlayHideAnimation ();
                        }
                }
		#endregion public methods

		#region notification methods
                void OnGainCaretaker () {
                        IUserCaretaker crt = CaretakerService.TriggerGainCaretaker;
                        // Only caretakers still flagged as new are notified, and the id passed is
                        // CaretakerId, read again from the trigger.
                        if (crt != null && crt.IsNew)
                                OnGain (NotifyContentType.Caretaker,
                                        CaretakerService.TriggerGainCaretaker.CaretakerId);
                }
                void OnGainArtifact () {
                        IUserArtifact art = ArtifactController.TriggerGainArtifact;
                        if (art != null) {
                                int artId = art.Id;
				
                                if (art.IsNew)
                                        OnGain (NotifyContentType.Artifact, artId);

                                // When the artifact is a tracked target of a page that could not
                                // be completed yet, its entry is removed so that page is handled
                                // only once.
                                if (TargetArtifactIdDict.ContainsKey (artId)) {
                                        // The challenge id comes from ActiveChallengeId, not from
                                        // the challenge whose update built the map.
                                        int challengeId = ChallengeController.ActiveChallengeId;
                                        int pageId = TargetArtifactIdDict [artId];
                                        TargetArtifactIdDict.Remove (artId);

                                        //Report completing the challenge page
                                        if (StatService != null) {
                                                // Challenge and page ids are zero-padded to three
                                                // digits but the artifact id is not. Challenge 7,
                                                // page 2 and artifact 15 give
                                                // funnel_d_challengecomplete_007_002_15.
                                                string statPage = string.Format (
                                                        "funnel_d_challengecomplete_{0:000}_{1:000}_{2}",
                                                        challengeId, pageId, artId);
                                                StatService.TrackEventWithSession (statPage);
                                        }
                                    

                                        // Page indexes and challenge ids both go into the pending
                                        // list of the Challenge container.
                                        if (ChallengeController.CanCompleteChallengePage (challengeId, pageId)) {
                                                // If the map is empty after this removal, no tracked
                                                // target remains, and the challenge id itself is
                                                // also marked pending.
                                                OnGain (NotifyContentType.Challenge, pageId);


                                                //Check if this was the last passed page in the challenge
                                                if (TargetArtifactIdDict.Keys.Count == 0)
                                                        OnGain (NotifyContentType.Challenge, challengeId);
                                        }
                                }
                        }
                }
                void OnAuctionEnterable () {
                        // The trigger's int value is used as the id. OnView clears every auction
                        // id at once, so this value matters only for the duplicate check in
                        // OnGain.
                        OnGain (NotifyContentType.Auction, AuctionHouseService.TriggerAuctionEnterable);
                }
                void OnRequestChanged () {
                        IUserRequest userRequest = RequestController.TriggerRequestChanged;
                        // Nothing happens until a RequestProgress container exists, created either
                        // by registering an icon or by an earlier gain.
                        if (userRequest != null && NotificationImageDictionary.ContainsKey (
                                NotifyContentType.RequestProgress)) {
				
                                // DidNotifyComplete decides the direction: true marks the request
                                // pending, false clears it as viewed.
                                bool shouldNotifyComplete = userRequest.DidNotifyComplete;
                                if (shouldNotifyComplete)
                                        OnGain (NotifyContentType.RequestProgress, userRequest.RequestId);
                                else if (!shouldNotifyComplete)
                                        OnView (NotifyContentType.RequestProgress, userRequest.RequestId);
                        }
                }
                public void OnChallengeChanged () {
                        int id = ChallengeController.TriggerChallengeUpdated;

                        // A null challenge leaves both the notifications and the target map
                        // unchanged.
                        IUserChallenge uch = ChallengeController.GetUserChallenge (id);
                        if (uch != null) {

                                //Determine if this challenge is completable, or if it is new
                                if (uch.IsNew ||
                                        (!uch.IsFinished && ChallengeController.CanCompleteChallenge (id)))
                                        OnGain (NotifyContentType.Challenge, id);

                                //Determine pages that are completable, and the target artifacts of
				// pages that are not completable yet
                                TargetArtifactIdDict.Clear ();
				
                                // The target map is cleared first and rebuilt for this challenge
                                // only, so targets of a previously updated challenge are dropped.
                                // Pages run from 1 to PageCount inclusive; PageCount 3 visits
                                // pages 1, 2 and 3.
                                for (int pageIdx = 1; pageIdx <= uch.PageCount; pageIdx ++) {
					
                                        // The page object is used only when the page cannot be
                                        // completed, to walk its targets.
                                        IUserChallengePage uchp = ChallengeController.GetUserChallengePage (id, pageIdx);
                                        // A page is notified when it can be completed or when it
                                        // is the page reported by TriggerNewChallengePage.
                                        bool canComplete = ChallengeController.CanCompleteChallengePage (
                                                id, pageIdx);
					
                                        //Notify if completable page, or if page is new
                                        if (canComplete || pageIdx == ChallengeController.TriggerNewChallengePage)
                                                OnGain (NotifyContentType.Challenge, pageIdx);
					
                                        //Remember the unowned target artifacts of pages that cannot be completed yet
                                        if (!canComplete) {

						//Check targets in each challenge page
                                                for (int targetIdx = 0; targetIdx < uchp.TargetCount; targetIdx ++) {
                                                        // Target indexes start at 0 and run to TargetCount -
                                                        // 1, unlike page indexes.
                                                        ChallengePageTarget target = uchp.GetTarget (targetIdx);

                                                        switch (target.TargetType) {
                                                        case "Artifact":
                                                                // TargetValue is cast to int and used as an artifact
                                                                // id.
                                                                int artifactId = (int)target.TargetValue;
                                                                IUserArtifact art = ArtifactController.GetUserArtifact (
                                                                        artifactId);

                                                                // Owned artifacts are skipped, and an unowned one
                                                                // maps to this page. If several pages target the
                                                                // same artifact, the last page visited wins. A
                                                                // missing artifact is logged with its challenge,
                                                                // page and target so it can be traced.
                                                                if (art != null) {
                                                                      if (!art.IsOwned)
                                                                          TargetArtifactIdDict [artifactId] = pageIdx;
                                                                } else {
                                                                      Debug.LogError (string.Format (
                                                                          "artifact not found in challenge: " +
                                                                          "id:{0} page:{1} targetIndex:{2}, " +
                                                                          "type:{3}, value:{4} ",
                                                                          id, pageIdx, targetIdx,
                                                                          target.TargetType, target.TargetValue));
                                                                }
                                                                break;

                                                        default:
                                                                // Only Artifact targets are tracked. Any other type
                                                                // is logged and adds nothing to the map, so such
                                                                // pages can never be completed through
                                                                // OnGainArtifact.
                                                                Debug.LogError ("Non artifacts not supported in challenge");
                                                                break;
                                                        }
					
                                                }
                                        }
				}
			}
                }
                /// <summary>
                /// Called to update the challenge notification icon for a new challenge page.
                /// </summary>
                public void OnNewChallengePage () {
                        // Page ids go into the same Challenge list that OnChallengeChanged fills,
                        // so a page that is already pending is not animated again.
                        int pageId = ChallengeController.TriggerNewChallengePage;
                        OnGain (NotifyContentType.Challenge, pageId);
                }

                void OnGain (string notifyType, int id) {

                        if (!NotificationImageDictionary.ContainsKey (notifyType))
                                NotificationImageDictionary.Add (notifyType, new Container ());

                        Container container = NotificationImageDictionary [notifyType];
			
                        // Duplicate ids are ignored, so repeated triggers for the same item play
                        // the show animation only once.
                        if (!container.NewIdList.Contains (id)) {
                                
                                container.NewIdList.Add (id);
				
                                foreach (NotifyIconBase iconBase in container.NotificationIconList)
                                        iconBase.PlayShowAnimation ();
                        }
                }
                public void OnView (string notifyType, int id) {
                        // Viewing a type that never had a container does nothing.
                        if (!NotificationImageDictionary.ContainsKey (notifyType))
                                return;
			
                        // Auction ids are all cleared at once, whatever id is passed. Other types
                        // remove only the given id, and removing an id that is not pending changes
                        // nothing.
                        if (notifyType == NotifyContentType.Auction)
                                NotificationImageDictionary [notifyType].NewIdList.Clear ();
                        else
                                NotificationImageDictionary [notifyType].NewIdList.Remove (id);
			
                        // Icons are hidden only after the last pending id of the type is gone.
                        // With ids 2 and 5 pending, viewing 2 keeps the icons shown and viewing 5
                        // hides them. If the list was already empty, they are hidden again.
                        if (NotificationImageDictionary [notifyType].NewIdList.Count == 0) {
                                foreach (NotifyIconBase iconBase in NotificationImageDictionary [notifyType].NotificationIconList)
                                        iconBase.PlayHideAnimation ();
                        }
                }

                public void PlayBulgeAnimations () {
                        foreach (Container container in NotificationImageDictionary.Values) {
                                if (container != null) {
                                        // Only types with pending ids bulge, so hidden icons are
                                        // left alone.
                                        if (container.NewIdList.Count > 0) {
                                                foreach (NotifyIconBase iconBase in container.NotificationIconList) 
                                                        iconBase.PlayBulgeAnimation ();
                                        }
                                }
                        }
                }

                #endregion notification methods
        }
}
