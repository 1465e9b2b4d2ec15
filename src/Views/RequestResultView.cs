/*
 * Shows the outcome of a finished user request as a popup: what was gained or lost, a character's
 * line, and the choices that follow. Init builds a fixed pool of reward containers once.
 * OnEnterView then closes the request through the request controller, fills the containers and
 * texts, and plays the show animations. The handlers for Continue, Yes and No are gated by two
 * things: the view's animation state and a flag set when the reward reveal finishes. Yes can play
 * an ad to retry a failed artifact purchase or track the accepted reward. No refunds the cost a
 * single time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using Melsatra.AdsService;
using LORVAFEN.UI;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.Service;

namespace LORVAFEN.Views
{
    public class RequestResultView : DefaultView
    {
        /// <summary>
        /// Key into the OnEnterView parameter dictionary; the value stored under it is cast to
        /// IUserRequest.
        /// </summary>
        public const string UserRequestKey = "RequestId";

        /// <summary>
        /// Size of the container pool built in Init, so target or reward indices 0 to 2 are the
        /// only ones shown.
        /// </summary>
        private const int MaxRequestTargetOrReward = 3;

        /// <summary>
        /// Cloned MaxRequestTargetOrReward times under Content in Init and reused on every entry.
        /// </summary>
        public RequestRewardContainer RequestRewardContainerPrefab;

        public Text TextTitle;
        public Text TextDescription;
        public DialogueBubble DialogueBubble;
        public Transform Content;

        public UIButton BtnNo;
        public UIButton BtnYes;

        /// <summary>
        /// Its IsPlaying state blocks Continue, Yes and No and is what IsBusy reports.
        /// </summary>
        public UIAnimationClip UIAnimation;
        public UIAnimationClip RewadBoxContainerAnimation;
        /// <summary>
        /// The closed box stays visible until Continue opens it, and then FinalRewardContainer
        /// replaces it.
        /// </summary>
        public CanvasGroup RewardBoxContainer;
        public CanvasGroup FinalRewardContainer;

        private IRequestController RequestController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private INotificationController NotificationController { get; set; }
        private IUserDataService UserDataService { get; set; }
        private IPresentService PresentService { get; set; }
        private IAchievementController AchievementController { get; set; }
        private IAdsService _AdsService;
        private IAdsService AdsService
        {
            get
            {
                // Resolved on first access and cached; while the field is still null, each access
                // tries again.
                if (_AdsService == null)
                {
                    SC.TryResolve(out _AdsService);
                }

                return _AdsService;
            }
        }
        private IStatService StatService { get; set; }
        private IUserRequest _userRequest;
        /// <summary>
        /// Reset on every entry so that No can credit the refund only once per shown result.
        /// </summary>
        private bool _isRefunded;
        private List<RequestRewardContainer> ElementList { get; set; }
        /// <summary>
        /// Stays false until the reveal in OnContinueClicked completes; Yes and No do nothing
        /// before then.
        /// </summary>
        private bool _isRewardAnimationFinished;

        /// <summary>
        /// Must run before OnEnterView, because OnEnterView indexes ElementList without creating
        /// any containers.
        /// </summary>
        public override void Init()
        {
            RequestController = GameLogicController.Instance.RequestController;
            ArtifactController = GameLogicController.Instance.ArtifactController;
            NotificationController = GameLogicController.Instance.NotificationController;
            UserDataService = GameLogicController.Instance.UserDataService;
            PresentService = GameLogicController.Instance.PresentService;
            StatService = GameLogicController.Instance.StatService;
            AchievementController = GameLogicController.Instance.AchievementController;
            ElementList = new List<RequestRewardContainer>();
            for (int i = 0; i < MaxRequestTargetOrReward; i++)
            {
                var container = Instantiate(RequestRewardContainerPrefab, Content);

                container.Init(ViewManager.GetIconAtlas(), TranslationService);
                
                ElementList.Add(container);
            }

            DialogueBubble.Init(GameLogicController.Instance.CharacterController);
        }

        /// <summary>
        /// Nothing is shown when param lacks UserRequestKey.
        /// </summary>
        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            _isRefunded = false;
            TextDescription.text = string.Empty;

            var hasArtifactData = false;

            if (param != null && param.ContainsKey(UserRequestKey))
            {
                _userRequest = (IUserRequest)param[UserRequestKey];

                if (_userRequest != null)
                {
                    // The request is finished before any of its values are read for display, so
                    // opening this view is what closes the request.
                    RequestController.FinishRequest(_userRequest.RequestType, _userRequest.RequestId);

                    #region UI Handling
                    TextTitle.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_Title", _userRequest.RequestType));

                    for (int i = 0; i < ElementList.Count; i++)
                    {
                        string type = null;
                        long value = 0;
                        // A BuyArtifact request shows the artifact it targeted, whether it
                        // succeeded or not. Every other request type shows its rewards.
                        switch (_userRequest.RequestType)
                        {
                            case "BuyArtifact":
                                type = _userRequest.GetTargetType(i);
                                value = _userRequest.GetTargetValue(i);
                                break;
                            default:
                                type = _userRequest.GetRewardType(i);
                                value = _userRequest.GetRewardValue(i);
                                break;
                        }

                        var container = ElementList[i];
                        // The description is overwritten per element, so when several elements
                        // match, the last one in index order sets the text.
                        switch (type)
                        {
                            case "Artifact":
                                {
                                    // On success the artifact is named as gained. On failure the
                                    // request type's fail text also names the cost amount.
                                    if (_userRequest.IsSuccess)
                                    {
                                        TextDescription.text = TranslationService.GetTranslatedText("UI_RequestResult_GainArtifact")
                                            .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Artifact_{0}", value)));
                                        hasArtifactData = true;
                                    }
                                    else
                                    {
                                        TextDescription.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_Fail", _userRequest.RequestType))
                                            .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Artifact_{0}", value)))
                                            .Replace("[Amount]", Converters.ShortenNumberText(_userRequest.CostValue));
                                    }
                                }
                                var artifact = ArtifactController.GetUserArtifact((int)value);
                                // IsSuccess and its negation are passed as separate flags, so
                                // exactly one of the success-style or failure-style states is
                                // requested.
                                container.SetArtifact(artifact, false, _userRequest.IsSuccess, !_userRequest.IsSuccess, _userRequest.IsSuccess, false);
                                break;
                            case "Coin":
                            case "Gem":
                                {
                                    // The text is built from the request's own RewardType and
                                    // RewardValue. The plural form is used when the value is 0 or
                                    // greater than 1: a value of 1 gives the singular, 0 or 5 give
                                    // the plural.
                                    TextDescription.text = TranslationService.GetTranslatedText("UI_RequestResult_GainCurrency")
                                        .Replace("[Amount]", Converters.ShortenNumberText(_userRequest.RewardValue))
                                        .Replace("[Name]", TranslationService.GetTranslatedText(_userRequest.RewardType, _userRequest.RewardValue == 0 || _userRequest.RewardValue > 1, false))
                                        .Replace("[Color]", ColorUtility.ToHtmlStringRGB(ViewManager.UIConfig.GetCurrencyColor(_userRequest.RewardType)));
                                }
                                container.SetCurrency(type, value);
                                break;
                            case "Present":
                                {
                                    TextDescription.text = TranslationService.GetTranslatedText("UI_RequestResult_GainPresent")
                                        .Replace("[Name]", TranslationService.GetTranslatedText(string.Format("Present_{0}", value)));
                                }
                                var present = PresentService.GetUserPresent((int)value);
                                container.SetPresent(present, true);
                                break;
                        }

                        // A slot appears only when its type is non-empty and not TapProgress. So a
                        // type that no case handled still shows the container as it was last set
                        // up.
                        if (!string.IsNullOrEmpty(type) && type != "TapProgress")
                        {
                            container.gameObject.SetActive(true);
                        }
                        else
                        {
                            container.gameObject.SetActive(false);
                        }
                    }
                    #endregion

                    #region Notification Handling
                    // Marks the RequestProgress notification for this request as viewed.
                    NotificationController.OnView("RequestProgress", _userRequest.RequestId);
                    #endregion

                    #region Character Handling
                    if (_userRequest.HasCustomDialogue)
                    {
                        // The format puts the outcome first. A request with id 12 that failed
                        // gives the key RequestDialogue_Fail_12.
                        DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{1}_{0}",
                                                                                                      _userRequest.RequestId,
                                                                                                      _userRequest.IsSuccess ? "End" : "Fail"))
                                                   , DialogueBubble.BubbleColor.White);
                    }
                    else
                    {
                        // The placeholders are ordered 0,3,1,2. A successful BuyArtifact with
                        // character type X gives RequestDialogue_BuyArtifact_End_X_1.
                        DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{3}_{1}_{2}",
                                                                                                      _userRequest.RequestType,
                                                                                                      _userRequest.RequestCharacterType,
                                                                                                      1,
                                                                                                      _userRequest.IsSuccess ? "End" : "Fail"))
                                                   , DialogueBubble.BubbleColor.White);
                    }

                    DialogueBubble.LoadCharacter(_userRequest.RequestCharacterId);
                    #endregion
                }

                // The No button is used only for a failed BuyArtifact, where it becomes Refund. In
                // that case Yes becomes a video-cost Try Again.
                var shouldShowRefund = (_userRequest.RequestType == "BuyArtifact")
                                        && !_userRequest.IsSuccess;

                BtnNo.gameObject.SetActive(shouldShowRefund);
                if (shouldShowRefund)
                {
                    BtnNo.SetText(TranslationService.GetTranslatedText("UI_Button_Refund"), false, null);
                    BtnNo.SetNormalLength();

                    BtnYes.SetCost("Video", 0, TranslationService.GetTranslatedText("UI_Button_TryAgain"));
                    BtnYes.SetNormalLength();
                }
                else
                {
                    BtnYes.SetText(TranslationService.GetTranslatedText("UI_Button_Okay"), false, null);
                    // With No hidden, Yes is widened to fill the row alone.
                    BtnYes.SetWideLength();
                }
                UpdateTranslateText();

                FinalRewardContainer.gameObject.SetActive(false);
                RewardBoxContainer.gameObject.SetActive(true);
                // The box stays transparent until the view's show animation and then the box's own
                // show animation have both completed, in that order.
                RewardBoxContainer.alpha = 0;
                UIAnimation.PlayShowAnimation(null, index =>
                {
                    RewadBoxContainerAnimation.PlayShowAnimation(null, index2 =>
                    {
                        RewardBoxContainer.alpha = 1;
                    });
                });
                SoundManager.Play("LORVAFEN_SFX_GENERAL_RequestPopup", 0f);

                // Refreshes the owned-artifact achievement only when a successful artifact gain
                // was displayed.
                if (hasArtifactData)
                    AchievementController.UpdateAchievementAmount(AchievementType.OwnArtifactId, ArtifactController.GetUserOwnedArtifactCount());
            }
        }

        /// <summary>
        /// Unloads the character and returns to the game view only after the hide animation
        /// finishes.
        /// </summary>
        public void OnClose()
        {
            UIAnimation.PlayHideAnimation(() =>
            {
                DialogueBubble.UnloadCharacter();
                ViewManager.GoToGameView();
            }, true);
        }

        /// <summary>
        /// Ignored while the view animation plays. It clears the reveal flag before opening the
        /// box, so Yes and No stay blocked until the reveal ends.
        /// </summary>
        public void OnContinueClicked()
        {
            if (UIAnimation.IsPlaying)
                return;

            _isRewardAnimationFinished = false;
            RewadBoxContainerAnimation.PlayAnimation(2, "openRewardBox", () =>
            {
                FinalRewardContainer.gameObject.SetActive(true);
                RewardBoxContainer.gameObject.SetActive(false);
                // Tracks whether any container was shown, so that a result with no visible slots
                // still unblocks the buttons.
                var start = false;
                foreach (var container in ElementList)
                {
                    if (container.gameObject.activeSelf)
                    {
                        start = true;
                        // Every visible container sets the same flag, so whichever show animation
                        // completes first unblocks Yes and No.
                        container.UIAnimation.PlayShowAnimation(() =>
                        {
                            _isRewardAnimationFinished = true;
                        }, null);
                        container.PlayGlowStarAnimation();
                    }
                }

                if (!start)
                {
                    _isRewardAnimationFinished = true;
                }
            }, index =>
            {
                // Hides the box as soon as this callback fires during the opening animation.
                RewardBoxContainer.alpha = 0;
            });
        }

        public void OnYesClicked()
        {
            if (UIAnimation != null && UIAnimation.IsPlaying)
                return;
            if (!_isRewardAnimationFinished)
                return;

            // This is the same condition that showed the Try Again button in OnEnterView.
            if (_userRequest.RequestType == "BuyArtifact" && !_userRequest.IsSuccess)
            {
                // The game is paused for the ad and resumed inside its callback before anything
                // else runs.
                SoundManager.PauseGame(true, true);
                AdsService.PlayAd(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey, played =>
                {
                    SoundManager.PauseGame(false, false);
                    // The request restarts only when the ad actually played. The view closes
                    // either way.
                    if (played)
                        RequestController.RestartRequest(_userRequest.RequestId);
                    OnClose();
                });
            }
            else
            {
                if (_userRequest.QuestLineId == Request.MainQuestLineId)
                {
                    // The format {0:000} pads the id to three digits: id 7 gives
                    // funnel_b_mainrequest_007_acceptreward, and id 1234 stays 1234.
                    string statKey = string.Format("funnel_b_mainrequest_{0:000}_acceptreward", _userRequest.RequestId);

                    StatService.TrackEventWithSession(statKey);
                }
                else
                {
                    string statKey = string.Format("funnel_b_dynamicrequest_{0:000}_acceptreward", _userRequest.RequestId);

                    StatService.TrackEventWithSession(statKey);
                }

                ViewManager.GoToGameView();
                OnClose();
            }
        }

        /// <summary>
        /// Reachable only with the Refund button, which OnEnterView activates just for a failed
        /// BuyArtifact.
        /// </summary>
        public void OnNoClicked()
        {
            if (UIAnimation != null && UIAnimation.IsPlaying)
                return;
            if (!_isRewardAnimationFinished)
                return;

            if (!_isRefunded)
            {
                _isRefunded = true;
                // Coins are credited with the request's CostValue. The popup displays CostType
                // with the same value, and the view closes when the popup reports back.
                UserDataService.GainCurrency(Currency.Coin, _userRequest.CostValue);
                ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_RefundCoin_Title"), _userRequest.CostType, _userRequest.CostValue, null, false, index =>
                {
                    OnClose();
                });
                // Refunds are tracked only for requests outside the main quest line. The key is
                // padded the same way as in OnYesClicked.
                if (_userRequest.QuestLineId != Request.MainQuestLineId)
                {
                    string statKey = string.Format("funnel_b_dynamicrequest_{0:000}_refund", _userRequest.RequestId);

                    StatService.TrackEventWithSession(statKey);
                }
            }
        }

        /// <summary>
        /// Busy exactly while the view's own show or hide animation is playing.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
