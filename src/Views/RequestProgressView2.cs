/*
 * Shows the progress screen for one user request passed in through the enter parameters. The
 * request's type decides which icon, character, description and progress rows appear, and the
 * player can rush the request with an ad or gems, give it up or close the screen. Init must run
 * first, because it fetches the controllers, the user data service and the icon atlas that
 * OnEnterView and the helpers read. OnEnterView hides every optional container, fills the ones the
 * request type needs, and subscribes OnRequestChanged to the controller's change trigger so that a
 * completable request opens the result view. The rush handlers drop that subscription while their
 * popup is open and restore it on every path except a played ad or a gem payment, then check the
 * request once right away. Update refreshes the remaining-time text about once per second.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Progress view of reqest
    /// </summary>
    public class RequestProgressView2 : DefaultView
    {
        public Text TextTitle;
        public UIButton BtnRushVideo;
        public UIButton BtnRushGem;
        public UIButton BtnOkay;
        public UIButton BtnGiveUp;
        public Button BtnClose;
        public Text TextRemainTime;
        public Text TextTitle2;
        /// <summary>
        /// Callers must put the request under this key in the OnEnterView parameters; without it
        /// the view keeps no request, and Update and the rush handlers have nothing to show.
        /// </summary>
        public const string UserRequestKey = "user_request_key";
        /// <summary>
        /// This constant and the other two below are matched against the Name of each entry in
        /// InfoContainerArray, so they must equal the names set on those containers.
        /// </summary>
        private const string ExploreArtifactKey = "ExploreArtifact";
        private const string RequestTimeKey = "RequestTime";
        private const string TapKey = "Tap";
        /// <summary>
        /// Number of target slots that the PlaceArtifact case walks, and so the most reward
        /// containers it will ever create.
        /// </summary>
        private const int MaxRequestTargetOrReward = 3;
        public RequestRewardContainer RequestRewardContainerPrefab;
        public Transform IconContainer;
        public Image ImageIcon;
        public Transform AuctionContainer;
        public Image ImageAuctionIcon;
        public Transform TapVisitorContainer;
        public Image ImageTapVisitorFingerIcon;
        public Transform ExploreContainer;
        public Image ImageExploreIcon;
        public Image ImageExploreFlagIcon;
        public Text TextExploreName;

        // Store Bought artifact
        public Transform BuyArtifactContainer;
        public CollectionCell BuyArtifactCell;
        public Text TextArtifactName;

        /// <summary>
        /// Progress rows looked up by their Name in SetRequestInfo; OnEnterView hides them all
        /// first, and only the row whose name matches the requested type is shown again.
        /// </summary>
        public RequestInfoContainer[] InfoContainerArray;

        //Character
        public CharacterContainer CharacterContainer;
        public Transform ImageBubbleBg;
        public Text TextBubble;

        public Transform RequestTargetArea;
        public CharacterContainer GuardCharacterContainer;

        public UIAnimationClip UIAnimation;

        #region In -constructor

        /// <summary>
        /// Cached backing field for AdsService; it stays null until a resolve succeeds.
        /// </summary>
        Melsatra.AdsService.IAdsService _AdsService;
        private LORVAFEN.Models.IUserRequest _userRequest;

        /// <summary>
        /// Created lazily by RequestInfoDict on first access.
        /// </summary>
        private Dictionary<int, RequestInfoContainer> _requestInfoDict;
        /// <summary>
        /// Reward containers created by the PlaceArtifact case; they are kept across entries and
        /// reused rather than created again.
        /// </summary>
        private List<RequestRewardContainer> _RequestRewardContainerList;
        #region properties
        private IRequestController RequestController { get; set; }

        private IArtifactController ArtifactController { get; set; }

        private IUserDataService UserDataService { get; set; }
        /// <summary>
        /// Resolves the ads service on first use and caches it; while resolving fails, each access
        /// tries again and returns null.
        /// </summary>
        Melsatra.AdsService.IAdsService AdsService
        {
            get
            {
                if (_AdsService == null)
                {
                    Melsatra.SC.TryResolve(out _AdsService);
                }
                return _AdsService;
            }
        }
        public Dictionary<int, RequestInfoContainer> RequestInfoDict
        {
            get
            {
                if (_requestInfoDict == null)
                {
                    _requestInfoDict = new Dictionary<int, RequestInfoContainer>();
                }
                return _requestInfoDict;
            }
        }

        /// <summary>
        /// Creates the list on first access, so callers never see null.
        /// </summary>
        public List<RequestRewardContainer> RequestRewardContainerList
        {
            get
            {
                if (_RequestRewardContainerList == null)
                {
                    _RequestRewardContainerList = new List<RequestRewardContainer>();
                }
                return _RequestRewardContainerList;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Must run before OnEnterView, since SetIconContainer, the explore flag and the reward
        /// containers all read _iconAtlas, and the handlers use the three controller references set
        /// here.
        /// </summary>
        public override void Init()
        {
            RequestController = GameLogicController.Instance.RequestController;
            ArtifactController = GameLogicController.Instance.ArtifactController;
            UserDataService = GameLogicController.Instance.UserDataService;
            _iconAtlas = ViewManager.GetIconAtlas();
            BuyArtifactCell.Init(_iconAtlas, TranslationService, false);
            CharacterContainer.Init(GameLogicController.Instance.CharacterController);
            GuardCharacterContainer.Init(GameLogicController.Instance.CharacterController);
        }

        /// <summary>
        /// Time of the last timer refresh, moved forward in fixed one-second steps by Update.
        /// </summary>
        private float _lastUpdateTime;
        private SpriteAtlas _iconAtlas;

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            // Cleared first so a request from an earlier entry is never reused when the new
            // parameters lack one.
            _userRequest = null;

            if (param != null)
            {
                if (param.ContainsKey(UserRequestKey))
                {
                    _userRequest = (IUserRequest) param[UserRequestKey];
                    // Button layout depends only on whether the request can be rushed, so it is
                    // set before the type-specific content.
                    UpdateButtonPositions();
                    // The title key is built from the request type, for example "UI_Explore_Title"
                    // for the Explore type.
                    TextTitle.text =
                        TranslationService.GetTranslatedText(string.Format("UI_{0}_Title", _userRequest.RequestType));

                    //Default
                    for (int i = 0; i < RequestRewardContainerList.Count; i++)
                    {
                        RequestRewardContainerList[i].gameObject.SetActive(false);
                    }
                    IconContainer.gameObject.SetActive(false);
                    AuctionContainer.gameObject.SetActive(false);
                    TapVisitorContainer.gameObject.SetActive(false);
                    ExploreContainer.gameObject.SetActive(false);
                    ImageExploreFlagIcon.gameObject.SetActive(false);
                    BuyArtifactContainer.gameObject.SetActive(false);
                    CharacterContainer.gameObject.SetActive(false);
                    GuardCharacterContainer.gameObject.SetActive(false);

                    TextTitle2.text = string.Empty;
                    for (int i = 0; i < InfoContainerArray.Length; i++)
                    {
                        InfoContainerArray[i].gameObject.SetActive(false);
                    }

                    // RequestType values are string constants, so a type with no case here leaves
                    // everything hidden and only the title filled.
                    switch (_userRequest.RequestType)
                    {
                        case RequestType.EnterAuction:
                            // The auction name and the auction icon both come from TargetValue.
                            TextTitle2.text = TranslationService.GetTranslatedText("UI_EnterAuction_Desc")
                                .Replace("[Name]",
                                    TranslationService.GetTranslatedText(string.Format("Auction_{0}",
                                        _userRequest.TargetValue)));
                            SetAuctionIconContainer(string.Format("icon_auction_{0}", _userRequest.TargetValue));
                            break;
                        case RequestType.TotalArtifact:
                            SetIconContainer("icon_own_artifact");
                            // The target count becomes the " / n" part and the owned count becomes
                            // the red part; for a target of 10 with 4 owned, the row shows "4" in
                            // red and " / 10".
                            SetRequestInfo(RequestType.TotalArtifact, _userRequest.GetTargetValue(0),
                                ArtifactController.GetUserOwnedArtifactCount());
                            break;
                        case RequestType.UpgradeMuseum:
                            // [Name] comes from the first target value and [Amount] from the
                            // second, while the icon below uses TargetValue.
                            TextTitle2.text = TranslationService.GetTranslatedText("UI_UpgradeMuseum_Desc")
                                .Replace("[Name]",
                                    TranslationService.GetTranslatedText(string.Format("UpgradeTitle_{0}",
                                        _userRequest.GetTargetValue(0))))
                                .Replace("[Amount]", _userRequest.GetTargetValue(1).ToString());

                            SetIconContainer(string.Format("icon_upgrade_{0}", _userRequest.TargetValue));
                            break;
                        case RequestType.PlaceArtifact:
                            // Counts the filled target slots to choose between the singular and
                            // plural description.
                            var totalArtifact = 0;
                            for (int i = 0; i < MaxRequestTargetOrReward; i++)
                            {
                                // Creates missing slots on first use under RequestTargetArea;
                                // later entries reuse them, because the list only grows.
                                if (i >= RequestRewardContainerList.Count)
                                {
                                    var requestRewardContainer = Instantiate(
                                        RequestRewardContainerPrefab,
                                        RequestTargetArea).GetComponent<RequestRewardContainer>();
                                    requestRewardContainer.Init(ViewManager.GetIconAtlas(), TranslationService);
                                    RequestRewardContainerList.Add(requestRewardContainer);
                                }

                                var artifactId = (int) _userRequest.GetTargetValue(i);
                                // A target value of zero or below marks an empty slot, which stays
                                // hidden; targets of 12, 0 and 7 show two containers and give a
                                // total of 2.
                                if (artifactId > 0)
                                {
                                    var userArtifact = ArtifactController.GetUserArtifact(artifactId);
                                    RequestRewardContainerList[i]
                                        .SetArtifact(userArtifact, ArtifactController.IsArtifactDisplayed(artifactId),
                                            false, false, false, false);
                                    RequestRewardContainerList[i].gameObject.SetActive(true);
                                    totalArtifact++;
                                }
                                else
                                {
                                    RequestRewardContainerList[i].gameObject.SetActive(false);
                                }
                            }

                            // With exactly one target the name comes from TargetValue, not from
                            // the slot the loop found.
                            if (totalArtifact == 1)
                            {
                                TextTitle2.text = TranslationService.GetTranslatedText("UI_PlaceArtifact_Desc")
                                    .Replace("[Name]",
                                        TranslationService.GetTranslatedText(string.Format("Artifact_{0}",
                                            _userRequest.TargetValue)));
                            }
                            else
                            {
                                // With zero or several targets the plural text is used, and
                                // [Amount] is replaced by the count, so 0 also lands here.
                                TextTitle2.text = TranslationService.GetTranslatedText("UI_PlaceArtifacts_Desc")
                                    .Replace("[Amount]", totalArtifact.ToString());
                            }
                            break;
                        case RequestType.TapVisitor:
                            TapVisitorContainer.gameObject.SetActive(true);
                            // The first target value fills the " / n" text and the second fills
                            // the red value.
                            SetRequestInfo(TapKey, _userRequest.GetTargetValue(0), _userRequest.GetTargetValue(1));
                            break;
                        case RequestType.RetrieveArtifact:
                            // Shows the remaining time as a timer row, truncated to whole seconds.
                            SetRequestInfo(RequestTimeKey, (int) _userRequest.RemainTime);
                            GuardCharacterContainer.gameObject.SetActive(true);
                            GuardCharacterContainer.LoadCharacter(_userRequest.RequestCharacterId);
                            GuardCharacterContainer.PlayAnimation("GuardRunFront", false, true);
                            break;
                        case RequestType.Explore:
                            ExploreContainer.gameObject.SetActive(true);
                            // The location picture is loaded from Resources by path, while the
                            // flag comes from the icon atlas; both names end in TargetValue.
                            ImageExploreIcon.sprite =
                                Resources.Load<Sprite>("Images/ExploreLocation/icon_location_" +
                                                       _userRequest.TargetValue);
                            ImageExploreFlagIcon.gameObject.SetActive(true);
                            ImageExploreFlagIcon.sprite =
                                _iconAtlas.GetSprite("icon_location_flag_" + _userRequest.TargetValue);
                            TextExploreName.text =
                                TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}",
                                    _userRequest.TargetValue));
                            SetRequestInfo(RequestTimeKey, (int) _userRequest.RemainTime);
                            CharacterContainer.gameObject.SetActive(true);
                            CharacterContainer.LoadCharacter(_userRequest.RequestCharacterId);
                            TextBubble.text = TranslationService.GetTranslatedText("UI_Explore_Status");
                            break;
                        case RequestType.BuyArtifact:
                            BuyArtifactContainer.gameObject.SetActive(true);
                            // The artifact id is TargetValue cast to int.
                            IUserArtifact targetArtifact = ArtifactController.GetUserArtifact((int) _userRequest.TargetValue);
                            if (targetArtifact != null)
                            {
                                BuyArtifactCell.SetData(targetArtifact);
                                TextArtifactName.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", targetArtifact.Id));
                            }
                            else
                            {
                                // When the lookup fails, the error is logged and the cell and name
                                // text keep whatever they held before.
                                Debug.LogError(string.Format("User Request TargetId error: {0}",  _userRequest.TargetValue));
                            }
                            SetRequestInfo(RequestTimeKey, (int)_userRequest.RemainTime);
                            CharacterContainer.gameObject.SetActive(true);
                            CharacterContainer.LoadCharacter(_userRequest.RequestCharacterId);
                            TextBubble.text = TranslationService.GetTranslatedText("UI_BuyArtifact_Status");
                            break;
                    }


                }
            }

            UpdateTranslateText();

            //Clear before subscribe event
            ClearDisposables();
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(
                RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));

            // While this animation plays, IsBusy returns true and the button handlers return
            // early.
            UIAnimation.PlayShowAnimation();
        }

        /// <summary>
        /// Fires when the controller reports a changed request and acts only if it is the request
        /// on screen and it can now be completed.
        /// </summary>
        private void OnRequestChanged()
        {
            var request = RequestController.TriggerRequestChanged;
            if (request != null && request.RequestId == _userRequest.RequestId &&
                RequestController.CanCompleteRequest(request))
            {
                // Unsubscribes before hiding so that further triggers during the hide animation
                // cannot start a second navigation.
                ClearDisposables();
                // The result view receives the request taken from the trigger, not the one stored
                // at entry.
                UIAnimation.PlayHideAnimation(() => { ViewManager.GoToRequestResultView(request); });
            }
        }

        /// <summary>
        /// Shows the generic icon, sizes it to the sprite and then moves the pivot to match the
        /// sprite's own pivot.
        /// </summary>
        private void SetIconContainer(string iconName)
        {
            IconContainer.gameObject.SetActive(true);
            ImageIcon.sprite = _iconAtlas.GetSprite(iconName);
            ImageIcon.SetNativeSize();
            //Sprite size bug
            if (ImageIcon.sprite != null)
            {
                var rt = ImageIcon.GetComponent<RectTransform>();
                // After SetNativeSize, sizeDelta holds the sprite size divided by pixelsPerUnit,
                // so multiplying gives pixels again; a 200 by 100 pixel sprite with its pivot at
                // (100, 20) gives a normalized pivot of (0.5, 0.2).
                var size = rt.sizeDelta;
                size =  size * ImageIcon.pixelsPerUnit;
                var p = ImageIcon.sprite.pivot;
                var newPivot = new Vector2( p.x/ size.x, p.y / size.y);
                rt.pivot = newPivot;
            }
        }

        /// <summary>
        /// Same sizing and pivot steps as SetIconContainer, applied to the auction icon.
        /// </summary>
        private void SetAuctionIconContainer(string iconName)
        {
            AuctionContainer.gameObject.SetActive(true);
            ImageAuctionIcon.sprite = _iconAtlas.GetSprite(iconName);
            ImageAuctionIcon.SetNativeSize();
            //Sprite size bug
            if (ImageAuctionIcon.sprite != null)
            {
                var rt = ImageAuctionIcon.GetComponent<RectTransform>();
                var size = rt.sizeDelta;
                size = size * ImageAuctionIcon.pixelsPerUnit;
                var p = ImageAuctionIcon.sprite.pivot;
                var newPivot = new Vector2(p.x / size.x, p.y / size.y);
                rt.pivot = newPivot;
            }
        }
        /// <summary>
        /// Fills every info row whose Name equals type; redValue is used only by the TotalArtifact
        /// and Tap rows and shows as empty text when it is null.
        /// </summary>
        private void SetRequestInfo(string type, long value, long? redValue = null)
        {
            for (int i = 0; i < InfoContainerArray.Length; i++)
            {
                if (InfoContainerArray[i].Name == type)
                {
                    switch (type)
                    {
                        case RequestType.TotalArtifact:
                        case TapKey:
                            InfoContainerArray[i].gameObject.SetActive(true);
                            // The goal is shown after a slash, and the current amount goes in the
                            // separate red text in front of it.
                            InfoContainerArray[i].TextValue.text = string.Format(" / {0}", value);
                            InfoContainerArray[i].TextRedValue.text = redValue.HasValue ? redValue.Value.ToString() : string.Empty;
                            break;
                        case "Artifact":
                        case "Coin":
                        case "Gem":
                            InfoContainerArray[i].gameObject.SetActive(true);
                            InfoContainerArray[i].TextValue.text = value.ShortenNumberText();
                            break;
                        case RequestTimeKey:
                            InfoContainerArray[i].gameObject.SetActive(true);
                            // The value is cast to int before formatting as a timer.
                            InfoContainerArray[i].TextValue.text = ((int) value).TimerText();
                            break;
                        case ExploreArtifactKey:
                            // Counts how many of the request's explore artifacts the user owns; an
                            // id with no artifact is logged and not counted.
                            var artifactIdList = RequestController.GetExploreArtifactIdList(_userRequest.RequestId);
                            var ownedCount = 0;
                            for (int i1 = 0; i1 < artifactIdList.Count; i1++)
                            {
                                IUserArtifact userArtifact = ArtifactController.GetUserArtifact(artifactIdList[i1]);
                                if (userArtifact != null)
                                {
                                    if (userArtifact.IsOwned)
                                    {
                                        ownedCount++;
                                    }
                                }
                                else
                                {
                                    Debug.LogError(string.Format("explore request:{1}, pool artifact is null, id: {0}",
                                        artifactIdList[i1], _userRequest.RequestId));
                                }
                            }
                            // An empty list counts as completed, since 0 equals 0, and shows "0 /
                            // 0".
                            bool isCompleted = ownedCount == artifactIdList.Count;

                            InfoContainerArray[i].gameObject.SetActive(true);
                            // When complete, the count sits in the plain text as "3 / 3";
                            // otherwise the plain text is " / 3" and the count, for example 2,
                            // goes in the red text instead.
                            InfoContainerArray[i].TextValue.text = string.Format("{1} / {0}", artifactIdList.Count, isCompleted ? ownedCount.ToString() : string.Empty);
                            InfoContainerArray[i].TextRedValue.text =  !isCompleted? ownedCount.ToString() : string.Empty;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A rushable request shows the video, gem and close buttons; otherwise only a wide okay
        /// button is shown. With no request, the buttons are left as they are.
        /// </summary>
        private void UpdateButtonPositions()
        {
            if (_userRequest != null)
            {
                if (RequestController.CanRushRequest(_userRequest))
                {
                    BtnRushVideo.gameObject.SetActive(true);
                    BtnClose.gameObject.SetActive(true);
                    BtnRushGem.gameObject.SetActive(true);
                    BtnOkay.gameObject.SetActive(false);
                }
                else
                {
                    BtnOkay.gameObject.SetActive(true);
                    BtnOkay.SetWideLength();
                    BtnClose.gameObject.SetActive(false);
                    BtnRushVideo.gameObject.SetActive(false);
                    BtnRushGem.gameObject.SetActive(false);
                }
            }
        }

        #region Btn event

        /// <summary>
        /// Ignored while a show or hide animation plays, so the player cannot start a rush as the
        /// view enters or leaves.
        /// </summary>
        public void OnVideoRushClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            // Drops the completion subscription so that a change during the popup or the ad cannot
            // move away from this view underneath them.
            ClearDisposables();
            // The popup text keys are built from the request type, and the [NEW_LINE] marker
            // becomes a real line break.
            var title = TranslationService.GetTranslatedText("UI_" + _userRequest.RequestType + "_Rush_Title");
            var desc = TranslationService.GetTranslatedText("UI_" + _userRequest.RequestType + "_Rush_Desc")
                .Replace("[NEW_LINE]", Environment.NewLine);

            ViewManager.ShowConfirmPopup(title, desc, Character.WilfredCharacterId, 
                new List<Popup.CallBackIndex> { Popup.CallBackIndex.No, Popup.CallBackIndex.Yes }, null, "Video", 0, index =>
            {
                // Checks CanRushRequest again at confirm time, since the request may have changed
                // while the popup was open; if it can no longer be rushed, the cancel path runs.
                if(index == Popup.CallBackIndex.Yes && RequestController.CanRushRequest(_userRequest))
                {
                    //Play Ad
                    SoundManager.PauseGame(true, true);
                    AdsService.PlayAd(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey, (bool played) =>
                    {
                        SoundManager.PauseGame(false, false);
                        // An ad that did not play restores the subscription, and the immediate
                        // call catches a completion that happened while unsubscribed.
                        if (!played)
                        {
                            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(
                                RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
                            OnRequestChanged();
                            return;
                        }
                        // After a played ad the request is rushed; when no time remains the result
                        // view opens at once, otherwise only the timer text is updated.
                        RequestController.RushRequest(_userRequest.RequestId);
                        if (_userRequest.RemainTime <= 0)
                        {
                            ViewManager.GoToRequestResultView(_userRequest);
                        }
                        else
                        {
                            TextRemainTime.text = ((int)_userRequest.RemainTime).TimerText();
                        }
                    });
                }
                else
                {
                    //Cancel
                    AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(
                        RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
                    OnRequestChanged();
                }

            }, "StandIdleFront");
        }

        /// <summary>
        /// Same guard and unsubscribe steps as the video rush, with gems as the payment.
        /// </summary>
        public void OnGemRushClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            ClearDisposables();
            // The cost is computed once, from the remaining time at the moment of the click, and
            // the same amount is shown and charged.
            var gemCost = RequestController.GetRushGemCost(_userRequest.RemainTime);
            var title = TranslationService.GetTranslatedText("UI_" + _userRequest.RequestType + "_Rush_Title");
            var desc = TranslationService.GetTranslatedText("UI_" + _userRequest.RequestType + "_RushGem_Desc")
                .Replace("[NEW_LINE]", Environment.NewLine);

            ViewManager.ShowConfirmPopup(title, desc, Character.WilfredCharacterId, new List<Popup.CallBackIndex> { Popup.CallBackIndex.No, Popup.CallBackIndex.Yes },
                null, "Gem", gemCost, index =>
                {
                    if (index == Popup.CallBackIndex.Yes)
                    {
                        //process rush
                        if (UserDataService.CanSpend("Gem", gemCost))
                        {
                            UserDataService.Spend("Gem", gemCost, true);
                            ViewManager.GoToRequestResultView(_userRequest);
                        }
                        else
                        {
                            // When gems are short, the popup shows the missing amount, and closing
                            // it restores the subscription and checks the request.
                            ViewManager.ShowNotEnoughCurrencyPopup("Gem", UserDataService.GetNeededAmount("Gem", gemCost), index2 => {
                                AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(
                                    RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
                                OnRequestChanged();
                            });
                        }
                    }
                    else
                    {
                        //cancel
                        AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe<IRequestController, IUserRequest>(
                            RequestController, () => RequestController.TriggerRequestChanged, OnRequestChanged));
                        OnRequestChanged();
                    }
                }, "StandIdleFront");
        }

        /// <summary>
        /// Declines the request through the controller, then closes the view the same way the close
        /// button does.
        /// </summary>
        public void OnGiveUpClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            RequestController.DeclineRequest(_userRequest.RequestId);
            OnCloseClicked();
        }

        /// <summary>
        /// Unsubscribes and unloads both character containers before the hide animation, then
        /// returns to the game view when the animation ends.
        /// </summary>
        public void OnCloseClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            ClearDisposables();
            CharacterContainer.UnloadCharacter();
            GuardCharacterContainer.UnloadCharacter();
            UIAnimation.PlayHideAnimation(() => { ViewManager.GoToGameView(); });
        }

        /// <summary>
        /// The hardware or system back action closes the view the same way the close button does.
        /// </summary>
        public override void Back()
        {
            base.Back();
            OnCloseClicked();
        }

        /// <summary>
        /// Refreshes the remaining-time text while a request is shown.
        /// </summary>
        public void Update()
        {
            if (_userRequest != null)
            {
                if (Time.time - _lastUpdateTime >= 1.0f)
                {
                    // Adding one second instead of setting the field to Time.time means that after
                    // a long gap, such as the first frame after entry when the field is still far
                    // behind, the text refreshes on each frame until the field catches up, and
                    // after that about once a second.
                    _lastUpdateTime +=  1.0f;//Un sync, cannot hide when time finished
                    TextRemainTime.text = ((int)_userRequest.RemainTime).TimerText();
                }
            }
        }

        /// <summary>
        /// Reports the view as busy while its show or hide animation plays, the same condition the
        /// button handlers check.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
        #endregion

    }
}
