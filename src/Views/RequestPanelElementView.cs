/*
 * Renders one row of the active-request list and keeps its countdown and finish state current. The
 * owning panel calls Init once per pooled row to hand over its divider, character controller and
 * click callback. It then calls SetData each time the row is reused, and SetData shows the row and
 * runs UpdateElement, which rebuilds every widget from the request. UpdateTimer is then called
 * about once a second and refreshes only the countdown, re-checking completion once the time
 * reaches zero. Both buttons report the row through the same callback, so the receiver chooses the
 * next screen.
 */
using System;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class RequestPanelElementView : DefaultElementView
    {
        /// <summary>
        /// Number of target slots checked for PlaceArtifact requests; ImageTickFrameArray and
        /// ImageTickArray are indexed up to this count, so each needs at least this many entries.
        /// </summary>
        private const int MaxRequestTargetOrReward = 3;
        public Image ImageFrameBg;
        public Image ImageFrameGoldBg;
        public Image ImageIcon;
        public Text TextTitle;
        public Text TextDescription;
        public Image ImageTitleBg;
        public Button BtnInfo;
        public Button BtnFinish;
        public GameObject RemainTimeContainer;
        public Text TextRemainTime;
        public CharacterContainer CharacterContainer;
        public GameObject TickContainer;
        public Image[] ImageTickFrameArray;
        public Image[] ImageTickArray;
        public Image ImageTruckIcon;

        /// <summary>
        /// Separator object created alongside this row; SetVisibility shows and hides it together
        /// with the row.
        /// </summary>
        private GameObject _divider;
        private Action<RequestPanelElementView> _onClickCB;
        private string _currentUIState;

        private IArtifactController ArtifactController { get; set; }
        private IRequestController RequestController { get; set; }
        public IUserRequest UserRequest { get; protected set; }
        /// <summary>
        /// Cached result of the controller's completion check, read by the click receiver to choose
        /// between a result screen and a progress screen.
        /// </summary>
        public bool CanCompleteRequest { get; protected set; }
        /// <summary>
        /// True while the request had time left at the last full update; UpdateTimer does nothing
        /// once it is false.
        /// </summary>
        public bool IsTimerRunning { get; protected set; }

        /// <summary>
        /// Must run before SetData or SetVisibility, since those read the controllers, character
        /// container and divider set here.
        /// </summary>
        public void Init(GameObject divider, ICharacterController characterController, Action<RequestPanelElementView> onClickCB)
        {
            _divider = divider;
            _onClickCB = onClickCB;

            CharacterContainer.Init(characterController);

            ArtifactController = GameLogicController.Instance.ArtifactController;
            RequestController = GameLogicController.Instance.RequestController;
        }

        /// <summary>
        /// A null request leaves the row and its divider with whatever visibility they already had;
        /// only a non-null request shows and fills the row.
        /// </summary>
        public void SetData(IUserRequest userRequest)
        {
            UserRequest = userRequest;
            if (UserRequest != null)
            {
                SetVisibility(true);
                UpdateElement();
            }
        }

        public void SetVisibility(bool isVisible)
        {
            gameObject.SetActive(isVisible);
            _divider.gameObject.SetActive(isVisible);
        }

        public void OnInfoClicked()
        {
            if (_onClickCB != null)
            {
                _onClickCB(this);
            }
        }

        /// <summary>
        /// Uses the same callback as the info button; the receiver reads CanCompleteRequest to tell
        /// the two cases apart.
        /// </summary>
        public void OnFinishClicked()
        {
            if (_onClickCB != null)
            {
                _onClickCB(this);
            }
        }

        public void UpdateElement()
        {
            if (UserRequest != null)
            {
                TextTitle.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_Title", UserRequest.RequestType));
                CanCompleteRequest = RequestController.CanCompleteRequest(UserRequest);
                // Exactly one of the finish and info buttons is visible at a time.
                BtnFinish.gameObject.SetActive(CanCompleteRequest);
                BtnInfo.gameObject.SetActive(!CanCompleteRequest);
                // Whole seconds are formatted while time remains; zero or less shows a dashed
                // placeholder.
                TextRemainTime.text = (UserRequest.RemainTime > 0) ? Converters.TimerText((int)UserRequest.RemainTime)
                                                                   : "--:--:--";
                // Delivery rows show a truck icon instead of loading a request character.
                ImageTruckIcon.gameObject.SetActive(UserRequest.RequestType == "DeliverArtifact");
                if(UserRequest.RequestType != "DeliverArtifact"){
                    CharacterContainer.LoadCharacter(UserRequest.RequestCharacterId);
                }

                // Both optional containers are hidden first because rows are reused across request
                // types; each case below turns back on only the container it needs.
                TickContainer.gameObject.SetActive(false);
                RemainTimeContainer.gameObject.SetActive(false);
                IsTimerRunning = UserRequest.RemainTime > 0;

                switch (UserRequest.RequestType)
                {
                    case "BuyArtifact":
                    case "SellArtifact":
                        RemainTimeContainer.gameObject.SetActive(true);
                        TextDescription.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", (int)UserRequest.TargetValue));
                        break;
                    case "PlaceArtifact":
                        TickContainer.gameObject.SetActive(true);
                        TextDescription.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_ShortDesc", UserRequest.RequestType));

                        // Each slot with a positive artifact ID shows its frame, plus a tick if
                        // that artifact is displayed; for example, targets 12, 0, 0 show one frame
                        // and hide the other two slots entirely.
                        for (int idx = 0; idx < MaxRequestTargetOrReward; idx++)
                        {
                            int artifactID = (int)UserRequest.GetTargetValue(idx);
                            if (artifactID > 0)
                            {
                                bool displayed = ArtifactController.IsArtifactDisplayed(artifactID);

                                ImageTickFrameArray[idx].gameObject.SetActive(true);
                                ImageTickArray[idx].gameObject.SetActive(displayed);
                            }
                            else
                            {
                                ImageTickFrameArray[idx].gameObject.SetActive(false);
                                ImageTickArray[idx].gameObject.SetActive(false);
                            }
                        }
                        break;

                    case "DeliverArtifact":
                        RemainTimeContainer.gameObject.SetActive(true);
                        TextDescription.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_ShortDesc", UserRequest.RequestType));
                        break;

                    default:
                        TextDescription.text = TranslationService.GetTranslatedText(string.Format("UI_{0}_ShortDesc", UserRequest.RequestType));
                        break;
                }
            }
        }

        /// <summary>
        /// Per-second refresh that touches only the countdown text and, at most once, the buttons.
        /// </summary>
        public void UpdateTimer()
        {
            if (UserRequest != null)
            {
                if (IsTimerRunning)
                {
                    TextRemainTime.text = (UserRequest.RemainTime > 0) ? Converters.TimerText((int)UserRequest.RemainTime)
                                                                       : "--:--:--";
                    // When the time reaches exactly zero, the completion check runs again so the
                    // finish button can appear, and the timer stops so this block runs only once.
                    if (UserRequest.RemainTime == 0)
                    {
                        CanCompleteRequest = RequestController.CanCompleteRequest(UserRequest);
                        BtnFinish.gameObject.SetActive(CanCompleteRequest);
                        BtnInfo.gameObject.SetActive(!CanCompleteRequest);
                        IsTimerRunning = false;
                    }
                }
            }
        }
    }
}
