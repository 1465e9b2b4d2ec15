using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    /// <summary>
    /// Offer dialog for a loan request, with accept, decline and close actions.
    /// </summary>
    public class RequestPayLoanView : DefaultView
    {
        public const string RequestIdKey = "RequestId";
        public const string StateKey = "State";

        public TitleContainer TitleContainer;
        public UIButton BtnYes;
        public UIButton BtnDelay;
        public DialogueBubble DialogueBubble;
        public UIAnimationClip UIAnimation;

        private RequestContainer _requestContainer;
        private IRequestController RequestController { get; set; }

        public override void Init()
        {
            RequestController = GameLogicController.Instance.RequestController;
            DialogueBubble.Init(GameLogicController.Instance.CharacterController);
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (param != null)
            {
                if (param.ContainsKey(RequestIdKey))
                {
                    int requestId = (int)param[RequestIdKey];
                    _requestContainer = RequestController.GetRequestContainer(requestId);
                    // GetRequestContainer must return a container for this id, since every
                    // following step uses it.
                    TitleContainer.SetText(TranslationService.GetTranslatedText(string.Format("UI_{0}_Title", _requestContainer.RequestType)));

                    // Main-quest loans show the cost from target slot 0 on a wide button and offer
                    // no delay option.
                    if (_requestContainer.IsMainQuestLine)
                    {
                        BtnYes.SetCost(_requestContainer.GetTargetType(0), _requestContainer.GetTargetValue(0), null);
                        BtnYes.SetWideLength();
                        BtnDelay.gameObject.SetActive(false);
                    }
                    else
                    {
                        BtnYes.SetNormalLength();
                        BtnDelay.gameObject.SetActive(true);
                    }

                    // This only sets the button's look. OnAcceptClicked checks again before
                    // accepting.
                    if (RequestController.CanAcceptRequest(_requestContainer))
                    {
                        BtnYes.SetButtonState(true, UIConfig.UIButtonColor.Blue);
                    }
                    else
                    {
                        BtnYes.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                    }

                    // dialog
                    if (_requestContainer.HasCustomDialogue)
                    {
                        DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}", "Start", _requestContainer.RequestId)), DialogueBubble.BubbleColor.White);
                    }
                    else
                    {
                        DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}_{2}_{3}", _requestContainer.RequestType, "Start", _requestContainer.RequestCharacterType, 1)), DialogueBubble.BubbleColor.White);
                    }
                    DialogueBubble.LoadCharacter(_requestContainer.RequestCharacterId);
                    UpdateTranslateText();
                    // Marked as seen only after the dialog content is set up.
                    RequestController.SetRequestSeen(_requestContainer.RequestId);
                }
            }
            // Plays even without parameters, unlike the result view, which animates only when
            // given an id.
            UIAnimation.PlayShowAnimation(null, null);
        }

        public void OnAcceptClicked()
        {
            // Clicks during an animation are ignored so that navigations cannot overlap.
            if (UIAnimation != null && UIAnimation.IsPlaying)
            {
                return;
            }

            // Rechecked because the request's state may change after the view opened.
            if (RequestController.CanAcceptRequest(_requestContainer))
            {
                RequestController.AcceptRequest(_requestContainer, false);
                // The result view finishes the request on entry, so accepting leads straight to
                // completion.
                ViewManager.GoToRequestPayLoanResultView(_requestContainer.RequestId);
            }
        }

        public void OnDeclineClicked()
        {
            if (UIAnimation != null && UIAnimation.IsPlaying)
            {
                return;
            }

            // Declining records the choice, then leaves through the normal close path.
            RequestController.DeclineRequest(_requestContainer.RequestId);
            OnCloseClicked();
        }

        public void OnCloseClicked()
        {
            if (UIAnimation != null && UIAnimation.IsPlaying)
            {
                return;
            }

            // The character is unloaded before the hide animation starts, whereas the result view
            // unloads it afterwards.
            DialogueBubble.UnloadCharacter();
            UIAnimation.PlayHideAnimation(delegate
            {
                ViewManager.GoToGameView();
            }, true);
        }

        public override void Back()
        {
            base.Back();

            // Goes through OnCloseClicked, so a Back during an animation does not navigate.
            OnCloseClicked();
        }

        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }

    }
}
