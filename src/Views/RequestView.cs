/*
 * Shows one request, chosen by id. OnEnterView gets the request container from the request
 * controller and hides every optional panel. It then fills the title, icons, artifact cells and
 * info rows according to RequestType. A second pass sends each target and reward slot to
 * SetRequestInfo, which finds info containers by Name and formats their values. The accept and
 * decline buttons follow the request's cost and main-quest flag, the character's dialogue is
 * loaded, and the request is marked seen. Closing plays the hide animation, then unloads the
 * character and returns to the game view. Clicks are ignored while an animation plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using LORVAFEN.UI;
using LORVAFEN.Models;
using LORVAFEN.Controllers;

namespace LORVAFEN.Views {
  public class RequestView : DefaultView {
    /// <summary>
    /// Info-row names that are not target or reward types. SetRequestInfo compares them with each
    /// RequestInfoContainer's Name, so they must match the names set on those containers.
    /// </summary>
    private const string ExploreArtifactKey = "ExploreArtifact";
    private const string RequestTimeKey     = "RequestTime";
    private const string RequestTimeWideKey = "RequestTimeWide";
    /// <summary>
    /// Number of target and reward slots read from a request, indexes 0 to 2. PlaceArtifact also
    /// uses it to index CollectionCellArray, so that array needs at least this many cells.
    /// </summary>
    private const int MaxRequestTargetOrReward = 3;
    
    /// <summary>
    /// Param key under which OnEnterView expects the int id of the request to show. Without it,
    /// only the show animation runs.
    /// </summary>
    public const string RequestIdKey = "RequestId";
    
    public TitleContainer TitleContainer;
    public UIButton BtnYes;
    public UIButton BtnNo;
    public DialogueBubble DialogueBubble;
    public RectTransform TextTitle2Container;
    public Text TextTitle2;
    public RequestRewardContainer[] CollectionCellArray;
    public Transform IconContainer;
    public Image ImageIcon;
    
    public Transform AuctionContainer;
    public Image ImageAuctionIcon;
    
    public Transform TapVisitorContainer;
    public Image ImageTapVisitorFingerIcon;
    
    public Transform ExploreContainer;
    public Image ImageExploreIcon;
    public Image ImageExploreFlagIcon;

    public RequestBuyArtifactContainer BuyArtifactContainer;
    
    /// <summary>
    /// Rows for targets, rewards, time and explore progress. Each one is shown only when
    /// SetRequestInfo is given a type equal to its Name.
    /// </summary>
    public RequestInfoContainer[] InfoContainerArray;
    public ArtifactInfoContainer ArtifactInfoContainer;
    public Button BtnArtifactInfo;
    
    public UIAnimationClip UIAnimation;
    
    private IRequestController RequestController { get; set; }
    private IArtifactController ArtifactController { get; set; }

    private RequestContainer _requestContainer;
    private Dictionary<int, RequestInfoContainer> _requestInfoDict;
    private SpriteAtlas _iconAtlas;

    /// <summary>
    /// Created on first access, so callers never get null.
    /// </summary>
    public Dictionary<int, RequestInfoContainer> RequestInfoDict {
      get {
        if(_requestInfoDict == null) {
          _requestInfoDict = new Dictionary<int, RequestInfoContainer>();
        }
        return _requestInfoDict;
      }
    }
    
    /// <summary>
    /// Caches the controllers and the icon atlas and prepares the artifact cells. OnEnterView
    /// depends on all of these, so this has to run first.
    /// </summary>
    public override void Init() {
      RequestController = GameLogicController.Instance.RequestController;
      ArtifactController = GameLogicController.Instance.ArtifactController;
      _iconAtlas = ViewManager.GetIconAtlas();

      for(int i = 0; i < CollectionCellArray.Length; i += 1) {
        CollectionCellArray[i].Init(_iconAtlas, TranslationService);
      }
      
      DialogueBubble.Init(GameLogicController.Instance.CharacterController);
      BuyArtifactContainer.CollectionCell.Init(_iconAtlas, TranslationService, false);
    }
    
    public override void OnEnterView(Dictionary<string, object> param = null) {
      base.OnEnterView(param);
      
      if(param != null && param.ContainsKey(RequestIdKey)) {
        // The value must be a boxed int; any other type makes this cast throw.
        int requestId = (int)param[RequestIdKey];
        
        _requestContainer = RequestController.GetRequestContainer(requestId);

        //Title
        TitleContainer.SetText(TranslationService.GetTranslatedText(string.Format("UI_{0}_Title",  _requestContainer.RequestType)));
        
        // The view is reused between requests, so every optional panel is hidden before filling.
        // Otherwise a previous request's cells, icons and info rows would stay visible.
        for(int i = 0; i < CollectionCellArray.Length; i += 1) {
          CollectionCellArray[i].gameObject.SetActive(false);
        }
        IconContainer.gameObject.SetActive(false);
        AuctionContainer.gameObject.SetActive(false);
        TapVisitorContainer.gameObject.SetActive(false);
        ExploreContainer.gameObject.SetActive(false);
        ImageExploreFlagIcon.gameObject.SetActive(false);
        BuyArtifactContainer.gameObject.SetActive(false);
        
        ArtifactInfoContainer.gameObject.SetActive(false);
        BtnArtifactInfo.gameObject.SetActive(false);
        
        // Default title position. Request types that show an icon or panel move it to 122, while
        // PlaceArtifact and RetrieveArtifact keep 128.
        TextTitle2Container.anchoredPosition = new Vector2(0, 128f);
        
        
        for(int i = 0; i < InfoContainerArray.Length; i += 1) {
          InfoContainerArray[i].gameObject.SetActive(false);
        }

        // Fills the parts that depend on the request type. Unknown types get only the title plus
        // the slot-driven info rows below.
        switch(_requestContainer.RequestType) {
          case "EnterAuction": {
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);
            TextTitle2.text = TranslationService.GetTranslatedText("UI_EnterAuction_Desc")
              .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Auction_{0}", _requestContainer.TargetValue)));

            // The auction name and icon are both keyed by TargetValue. For example, target 3 gives
            // Auction_3 and icon_auction_3.
            SetAuctionIconContainer(string.Format("icon_auction_{0}", _requestContainer.TargetValue));
          } break;
          
          case "TotalArtifact": {
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);
            TextTitle2.text = TranslationService.GetTranslatedText("UI_TotalArtifact_Desc")
              .Replace("[Amount]", _requestContainer.TargetValue.ToString());
            
            SetIconContainer("icon_own_artifact");
            // Shows the owned-versus-needed row. It is red while the player owns fewer artifacts
            // than TargetValue.
            SetRequestInfo("TotalArtifact", _requestContainer.TargetValue);
          } break;
          
          case "UpgradeMuseum": {
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);
            // Target slot 0 holds the upgrade id used for the name, and slot 1 holds the amount.
            TextTitle2.text = TranslationService.GetTranslatedText("UI_UpgradeMuseum_Desc")
              .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("UpgradeTitle_{0}", _requestContainer.GetTargetValue(0))))
              .Replace("[Amount]", _requestContainer.GetTargetValue(1).ToString());
            
            SetIconContainer(string.Format("icon_upgrade_{0}", _requestContainer.TargetValue));
          } break;
          
          case "PlaceArtifact": {
            // Each of the three target slots holds an artifact id. A positive id shows its cell
            // and any other value hides it. For example, ids 12, 0, 7 show cells 0 and 2 and give
            // a count of 2.
            int artifactCount = 0;
            for(int i = 0; i < MaxRequestTargetOrReward; i += 1) {
              int artifactId = (int)_requestContainer.GetTargetValue(i);
              
              if(artifactId > 0) {
                IUserArtifact artifact = ArtifactController.GetUserArtifact(artifactId);
                CollectionCellArray[i].SetArtifact(artifact);
                CollectionCellArray[i].gameObject.SetActive(true);
                
                artifactCount += 1;
              } else {
                CollectionCellArray[i].gameObject.SetActive(false);
              }
            }
            
            // A single artifact is named in the text, keyed by TargetValue. Any other count, zero
            // included, uses the plural text with the count filled in.
            if(artifactCount == 1) {
              TextTitle2.text = TranslationService.GetTranslatedText("UI_PlaceArtifact_Desc")
                .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Artifact_{0}", _requestContainer.TargetValue)));
            } else {
              TextTitle2.text = TranslationService.GetTranslatedText("UI_PlaceArtifacts_Desc")
                .Replace("[Amount]", artifactCount.ToString());
            }
          } break;
          
          case "TapVisitor": {
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);
            TextTitle2.text = TranslationService.GetTranslatedText("UI_TapVisitor_Target")
              .Replace("[Amount]", _requestContainer.TargetValue.ToString());
            
            TapVisitorContainer.gameObject.SetActive(true);
          } break;
          
          case "RetrieveArtifact": {
            // For this type the artifact id comes from RewardValue, not from the target. The
            // artifact is shown in cell 0 with its stolen marker.
            IUserArtifact artifact = ArtifactController.GetUserArtifact((int)_requestContainer.RewardValue);
            TextTitle2.text = TranslationService.GetTranslatedText("UI_RetrieveArtifact_Desc")
              .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Artifact_{0}", artifact.Id)));
            
            CollectionCellArray[0].gameObject.SetActive(true);
            CollectionCellArray[0].SetArtifact(artifact, showStolen: true);
            
            // The remaining time goes in the wide time row.
            SetRequestInfo(RequestTimeWideKey, (long)_requestContainer.TimeValue);
          } break;

          case "Explore": {
            ExploreContainer.gameObject.SetActive(true);
            
            TextTitle2.text = TranslationService.GetTranslatedText("UI_Explore_Desc")
              .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("ExploreLocation_{0}", _requestContainer.TargetValue)));
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);

            // The icon and flag are set only when the controller finds the location.
            ExploreLocation exploreLocation = RequestController.GetExploreLocation((int)_requestContainer.TargetValue);
            if(exploreLocation != null) {
              ImageExploreIcon.gameObject.SetActive(true);
              // The location picture is loaded from Resources under Images/ExploreLocation, while
              // the flag comes from the icon atlas.
              ImageExploreIcon.sprite = Resources.Load<Sprite>(string.Format("Images/ExploreLocation/{0}", exploreLocation.Icon));

              ImageExploreFlagIcon.gameObject.SetActive(true);
              ImageExploreFlagIcon.sprite = _iconAtlas.GetSprite(exploreLocation.FlagIcon);
            }
            
            // The value 0 is not used for this row. SetRequestInfo counts owned artifacts from the
            // request's explore list instead.
            SetRequestInfo(ExploreArtifactKey, 0);
            SetRequestInfo(RequestTimeKey, (long)_requestContainer.TimeValue);
          } break;
          
          case "BuyArtifact": {
            BuyArtifactContainer.gameObject.SetActive(true);
            
            TextTitle2.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", (int)_requestContainer.TargetValue));
            TextTitle2Container.anchoredPosition = new Vector2(0, 122f);

            IUserArtifact artifact = ArtifactController.GetUserArtifact((int)_requestContainer.TargetValue);
            // Price, success chance, timer and the info panel are filled only when the artifact
            // exists. Otherwise the bad id is logged.
            if(artifact != null) {
              BuyArtifactContainer.CollectionCell.SetData(artifact);
              BuyArtifactContainer.TextOfferAmount.text = Converters.ShortenNumberText(_requestContainer.CostValue);
              // SuccessChance is a fraction shown with at most two decimals: 0.355 becomes 35.5%
              // and 0.5 becomes 50%.
              BuyArtifactContainer.TextSuccessChance.text = string.Format("{0:0.##}%", _requestContainer.SuccessChance * 100.0f);
              BuyArtifactContainer.TextRemainTime.text = Converters.TimerText((int)_requestContainer.TimeValue);
              
              ArtifactInfoContainer.TextCollection.text = TranslationService.GetTranslatedText(string.Format("ArtifactCollection_{0}", artifact.CollectionId));
              ArtifactInfoContainer.TrendIcon1.SetTrend(artifact.Trend1);
              ArtifactInfoContainer.TrendIcon2.SetTrend(artifact.Trend2);
              // [NEW_LINE] markers in the translated description become real line breaks.
              ArtifactInfoContainer.TextDescription.text = TranslationService.GetTranslatedText(string.Format("ArtifactDesc_{0}", artifact.Id))
                .Replace("[NEW_LINE]", System.Environment.NewLine);

              BuyArtifactContainer.GlowEffect.PlayAnimation();
            } else {
              Debug.LogError(string.Format("User Request TargetId error: {0}", _requestContainer.TargetValue));
            }

            // The info toggle button is shown for BuyArtifact even when the artifact lookup
            // failed.
            BtnArtifactInfo.gameObject.SetActive(true);
          } break;

          default: {
            //nothing
          } break;
        }

        // Second pass over the three slots. Each non-null target or reward type is passed to
        // SetRequestInfo with its value, so rows like Coin or Gem appear whenever some slot names
        // them. Explore skips this pass because its rows were set above.
        switch(_requestContainer.RequestType) {
          case "Explore": break;       //Explore has special handling
          default: {
            for(int idx = 0; idx < MaxRequestTargetOrReward; idx += 1) {
              string targetType = _requestContainer.GetTargetType(idx);
              long targetValue = _requestContainer.GetTargetValue(idx);

              if(targetType != null) {
                SetRequestInfo(targetType, targetValue);
              }
            
              string rewardType = _requestContainer.GetRewardType(idx);
              long rewardValue = _requestContainer.GetRewardValue(idx);

              if(rewardType != null) {
                SetRequestInfo(rewardType, rewardValue);
              }
            }
          } break;
        }

        // Main-quest and RetrieveArtifact requests cannot be declined. The decline button is
        // hidden and the accept button widened under that same condition.
        if(_requestContainer.IsMainQuestLine || _requestContainer.RequestType == "RetrieveArtifact") {
          BtnYes.SetWideLength();
        } else {
          BtnYes.SetNormalLength();
        }

        BtnNo.gameObject.SetActive(!_requestContainer.IsMainQuestLine && _requestContainer.RequestType != "RetrieveArtifact");
        
        BtnNo.SetButtonState(true, UIConfig.UIButtonColor.Red);
        BtnNo.Text.text = TranslationService.GetTranslatedText("UI_Request_Decline");

        // A request with a cost shows the cost on the accept button, coloured blue when it can be
        // accepted. A request without a cost shows the accept text in green. Either one is set to
        // state false in grey when CanAcceptRequest fails.
        if(!string.IsNullOrEmpty(_requestContainer.CostType)) {
          BtnYes.SetCost(_requestContainer.CostType, _requestContainer.CostValue);
        
          if(RequestController.CanAcceptRequest(_requestContainer)) {
            BtnYes.SetButtonState(true, UIConfig.UIButtonColor.Blue);
          } else {
            BtnYes.SetButtonState(false, UIConfig.UIButtonColor.Grey);
          }
        } else {
          BtnYes.SetText(TranslationService.GetTranslatedText("UI_Request_Accept"));

          if(RequestController.CanAcceptRequest(_requestContainer)) {
            BtnYes.SetButtonState(true, UIConfig.UIButtonColor.Green);
          } else {
            BtnYes.SetButtonState(false, UIConfig.UIButtonColor.Grey);
          }
        }
        
        // Caretaker requests get a blue bubble; every other character gets an orange one.
        DialogueBubble.BubbleColor bubbleColor = (_requestContainer.RequestCharacterType == "Caretaker") ? DialogueBubble.BubbleColor.Blue : DialogueBubble.BubbleColor.Orange;
        // Custom dialogue is keyed by request id, for example RequestDialogue_Start_42. Otherwise
        // one shared line per type and character is used, for example
        // RequestDialogue_TapVisitor_Start_Caretaker_1.
        if(_requestContainer.HasCustomDialogue) {
          DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}", "Start", _requestContainer.RequestId)), bubbleColor);
        } else {
          DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}_{2}_{3}", 
                                                                                       _requestContainer.RequestType, 
                                                                                       "Start", 
                                                                                       _requestContainer.RequestCharacterType, 
                                                                                       1)), 
                                     bubbleColor);
        }
        DialogueBubble.LoadCharacter(_requestContainer.RequestCharacterId);

        // The request is marked seen only after the view is filled, and only when a request id was
        // passed.
        RequestController.SetRequestSeen(_requestContainer.RequestId);
        
        UpdateTranslateText();
      }
      // Runs whether or not a request was loaded.
      UIAnimation.PlayShowAnimation();
    }

    /// <summary>
    /// Shows the generic icon at the sprite's native size and moves the RectTransform pivot to the
    /// sprite's own pivot. SetNativeSize leaves sizeDelta at the sprite size divided by
    /// pixelsPerUnit, so multiplying back gives pixels. For example, a 200x100 sprite pivoted at
    /// (100, 20) gets pivot (0.5, 0.2).
    /// </summary>
    private void SetIconContainer(string iconName) {
      IconContainer.gameObject.SetActive(true);
      ImageIcon.sprite = _iconAtlas.GetSprite(iconName);
            ImageIcon.SetNativeSize();
      // SetNativeSize runs before this check; the pivot is changed only when the atlas returned a
      // sprite.
      if(ImageIcon.sprite != null) {
        RectTransform trans = ImageIcon.GetComponent<RectTransform>();
        Vector2 size  = trans.sizeDelta;
        size          *= ImageIcon.pixelsPerUnit;
        Vector2 pivot = ImageIcon.sprite.pivot;
        trans.pivot = new Vector2(pivot.x / size.x, pivot.y / size.y);
      }
    }
    
    /// <summary>
    /// Same sizing and pivot steps as SetIconContainer, applied to the auction icon.
    /// </summary>
    private void SetAuctionIconContainer(string iconName) {
      AuctionContainer.gameObject.SetActive(true);
      ImageAuctionIcon.sprite = _iconAtlas.GetSprite(iconName);
            ImageAuctionIcon.SetNativeSize();
      if(ImageAuctionIcon.sprite != null) {
        RectTransform trans = ImageAuctionIcon.GetComponent<RectTransform>();
        Vector2 size  = trans.sizeDelta;
        size          *= ImageAuctionIcon.pixelsPerUnit;
        Vector2 pivot = ImageAuctionIcon.sprite.pivot;
        trans.pivot = new Vector2(pivot.x / size.x, pivot.y / size.y);
      }
    }

    /// <summary>
    /// Updates every info container whose Name equals type. A name matched here but not handled by
    /// the switch stays hidden, and a type with no matching container changes nothing.
    /// </summary>
    private void SetRequestInfo(string type, long value) {
      for(int i = 0; i < InfoContainerArray.Length; i += 1) {
        if(InfoContainerArray[i].Name == type) {
          switch(type) {
            case "TotalArtifact": {
              InfoContainerArray[i].gameObject.SetActive(true);
              
              // The value goes in the normal text when the player already owns enough artifacts
              // and in the red text otherwise, so exactly one of the two is filled.
              bool isComplete = ArtifactController.GetUserOwnedArtifactCount() >= value;
              InfoContainerArray[i].TextValue.text    = isComplete ? Converters.ShortenNumberText(value) : string.Empty;
              InfoContainerArray[i].TextRedValue.text = !isComplete ? Converters.ShortenNumberText(value) : string.Empty;
            } break;

            case "Tap":
            case "Artifact":
            case "Coin":
            case "Gem": {
              InfoContainerArray[i].gameObject.SetActive(true);
              InfoContainerArray[i].TextValue.text = Converters.ShortenNumberText(value);
            } break;
            
            case RequestTimeWideKey:
            case RequestTimeKey: {
              InfoContainerArray[i].gameObject.SetActive(true);
              // Both time rows are formatted the same way; they differ only in which container
              // shows them.
              InfoContainerArray[i].TextValue.text = Converters.TimerText((int)value);
            } break;
            
            case ExploreArtifactKey: {
              // The value argument is not used here. Progress is the number of artifacts in the
              // request's explore list that the player owns. Ids with no artifact are logged and
              // not counted.
              List<int> exploreArtifactIdList = RequestController.GetExploreArtifactIdList(_requestContainer.RequestId);
              
              int artifactCount = 0;
              for(int j = 0; j < exploreArtifactIdList.Count; j += 1) {
                IUserArtifact artifact = ArtifactController.GetUserArtifact(exploreArtifactIdList[j]);
                if(artifact != null) {
                  if(artifact.IsOwned) {
                    artifactCount += 1;
                  }
                } else {
                  Debug.LogError(string.Format("explore request:{1}, pool artifact is null, id: {0}", exploreArtifactIdList[j], _requestContainer.RequestId));
                }
              }
              
              // With 2 of 5 owned, TextValue reads " / 5" and TextRedValue reads "2". With all 5
              // owned, TextValue reads "5 / 5" and the red text is empty. An empty list counts as
              // complete and shows "0 / 0".
              bool isComplete = artifactCount == exploreArtifactIdList.Count;
              InfoContainerArray[i].gameObject.SetActive(true);
              InfoContainerArray[i].TextValue.text = string.Format("{1} / {0}", exploreArtifactIdList.Count, isComplete ? artifactCount.ToString() : string.Empty);
              InfoContainerArray[i].TextRedValue.text = !isComplete ? artifactCount.ToString() : string.Empty;
            } break;
          }
        }
      }
    }
    
    /// <summary>
    /// CanAcceptRequest is checked again at click time, and only an accepted request closes the
    /// view.
    /// </summary>
    public void OnAcceptClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }

      if(RequestController.CanAcceptRequest(_requestContainer)) {
        RequestController.AcceptRequest(_requestContainer);
        
        this.OnCloseClicked();
      }
    }

    /// <summary>
    /// Declines by id and closes. The decline button is hidden for requests that cannot be
    /// declined.
    /// </summary>
    public void OnDeclineClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }

      RequestController.DeclineRequest(_requestContainer.RequestId);
      
      OnCloseClicked();
    }

    /// <summary>
    /// The character is unloaded and the game view opened only after the hide animation finishes.
    /// Calls made during any animation are dropped.
    /// </summary>
    public void OnCloseClicked() {
      if(UIAnimation.IsPlaying) {
        return;
      }
      
      UIAnimation.PlayHideAnimation(() => {
        DialogueBubble.UnloadCharacter();

        ViewManager.GoToGameView();
      });
    }
    
    /// <summary>
    /// Toggles the artifact info panel based on its active state. Clicks are ignored while either
    /// the view or the panel is animating.
    /// </summary>
    public void OnArtifactInfoClicked() {
      if(UIAnimation.IsPlaying || ArtifactInfoContainer.IsPlaying) {
        return;
      }
      
      if(ArtifactInfoContainer.gameObject.activeSelf) {
        ArtifactInfoContainer.PlayCloseAnimation();
      } else {
        ArtifactInfoContainer.PlayOpenAnimation();
      }
    }
    
    public override void Back() {
      base.Back();
      
      OnCloseClicked();
    }

    /// <summary>
    /// Reports busy while the show or hide animation runs, the same guard the click handlers use.
    /// </summary>
    public override bool IsBusy() {
      return UIAnimation.IsPlaying;
    }
  }
}
