/*
 * Shows the closing dialogue of a finished loan-payment request and completes that request on the
 * controller. OnEnterView expects the request ID under RequestIdKey and finishes the request as
 * soon as it is found. It then fills the title and dialogue bubble, plays a sound and starts the
 * show animation. Back waits for any running animation, then plays the hide animation and, once it
 * ends, unloads the character and returns to the game view.
 */
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class RequestPayLoanResultView : DefaultView
    {
        /// <summary>
        /// The value stored under this key is unboxed with an int cast, so callers must store a
        /// boxed int.
        /// </summary>
        public const string RequestIdKey = "RequestId";

        private const int MaxRequestTargetOrReward = 3;
        public TitleContainer TitleContainer;
        public DialogueBubble DialogueBubble;
        public UIAnimationClip UIAnimation;

        private IUserRequest _userRequest;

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
                    _userRequest = RequestController.GetUserRequest(requestId);
                    if (_userRequest != null)
                    {
                        // The controller finishes the request before anything is shown, so
                        // entering this view completes the request.
                        RequestController.FinishRequest(_userRequest.RequestType, requestId);
                        TitleContainer.SetText(TranslationService.GetTranslatedText(string.Format("UI_{0}_Title", _userRequest.RequestType)));

                        // dialog
                        if (_userRequest.HasCustomDialogue)
                        {
                            // Requests with their own dialogue use a key built from the request
                            // ID; the others use a generic key from type, character type and a
                            // fixed variant of 1.
                            DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}", "End", _userRequest.RequestId)), DialogueBubble.BubbleColor.White);
                        }
                        else
                        {
                            DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("RequestDialogue_{0}_{1}_{2}_{3}", _userRequest.RequestType, "End", _userRequest.RequestCharacterType, 1)), DialogueBubble.BubbleColor.White);
                        }
                        DialogueBubble.LoadCharacter(_userRequest.RequestCharacterId);
                    }
                    // If no request matches the ID, the title and dialogue keep their previous
                    // content, but the sound and show animation still play.
                    UpdateTranslateText();

                    // SoundManager
                    SoundManager.Play("LORVAFEN_SFX_GENERAL_RequestPopup", 0f);

                    UIAnimation.PlayShowAnimation(null, null);
                }
            }

        }

        public void OnCloseClicked()
        {
            Back();
        }

        public override void Back()
        {
            // Back presses during the show or hide animation are ignored, and IsBusy reports the
            // same state.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            base.Back();

            UIAnimation.PlayHideAnimation(delegate
            {
                DialogueBubble.UnloadCharacter();
                ViewManager.GoToGameView();
            }, true);
        }

        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
