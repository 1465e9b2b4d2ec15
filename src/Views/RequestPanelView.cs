/*
 * Lists the player's active requests as a scrollable column of reusable row views and routes taps
 * on them to the matching follow-up screen. Each time the view is entered, it collects accepted
 * delivery requests followed by ordinary requests that are accepted, succeeded or failed. It fills
 * the existing rows in that order, creates rows with dividers only when the pool is short, and
 * hides the surplus. Update ticks every row's timer roughly once a second, and closing always
 * returns to the game view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class RequestPanelView : DefaultView
    {
        public RequestPanelElementView ActiveRequestElementViewPrefab;
        public GameObject DividerPrefab;
        public Transform Content;
        public ScrollRect ScrollRect;
        public Text TextActiveRequests;

        /// <summary>
        /// Snapshot of the requests shown, rebuilt on each entry; index i matches ElementList[i].
        /// </summary>
        private List<IUserRequest> _data;
        /// <summary>
        /// Time.time of the last timer tick; it advances in fixed one-second steps.
        /// </summary>
        private float _lastUpdateTime = 0.0f;

        private IRequestController RequestController { get; set; }
        private ICharacterController CharacterController { get; set; }
        private ITutorialController TutorialController { get; set; }
        /// <summary>
        /// Pool of row views, kept across entries and only ever grown.
        /// </summary>
        public List<RequestPanelElementView> ElementList { get; protected set; }

        public override void Init()
        {
            RequestController = GameLogicController.Instance.RequestController;
            CharacterController = GameLogicController.Instance.CharacterController;
            TutorialController = GameLogicController.Instance.TutorialController;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (ElementList == null)
            {
                ElementList = new List<RequestPanelElementView>();
            }

            _data = new List<IUserRequest>();
            _data.AddRange(RequestController.GetUserDeliveryRequestList().Where(x => x.State == "Accepted"));
            _data.AddRange(RequestController.GetUserRequestList()
                                            .Where(x => x.State == "Accepted" ||
                                                   x.State == "Success" ||
                                                   x.State == "Fail"));

            int idx = 0;
            for (; idx < _data.Count; idx++)
            {
                // New rows are created only when the pool is too small; for example, with five
                // pooled rows and three requests, no rows are created and the second loop hides
                // the last two.
                if (idx >= ElementList.Count)
                {
                    RequestPanelElementView elementView = Instantiate(ActiveRequestElementViewPrefab, Content)
                                                          .GetComponent<RequestPanelElementView>();
                    ElementList.Add(elementView);

                    GameObject divider = Instantiate(DividerPrefab, Content);
                    // Each new row gets its own divider and reports taps back to OnElementClicked.
                    elementView.Init(divider,
                                     CharacterController,
                                     OnElementClicked);
                }

                ElementList[idx].SetData(_data[idx]);
            }
            for (; idx < ElementList.Count; idx++)
            {
                ElementList[idx].SetVisibility(false);
            }

            // The empty-state text is shown only when there are no requests.
            TextActiveRequests.gameObject.SetActive(_data.Count == 0);

            UpdateTranslateText();
        }

        public void OnCrossButtonClicked()
        {
            OnClose();
        }

        public override void Back()
        {
            base.Back();

            OnClose();
        }

        public void OnClose()
        {
            ViewManager.GoToGameView();
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();

            foreach (RequestPanelElementView element in ElementList)
            {
                element.UpdateTranslateText();
            }
        }

        public void OnScrollValueChanged()
        {

        }

        public void OnElementClicked(RequestPanelElementView element)
        {
            // Completable requests go to a result screen and the others to a progress screen;
            // PayLoan and TapVisitor screens are opened by request ID, while all other types pass
            // the request object.
            if (element.CanCompleteRequest)
            {
                switch(element.UserRequest.RequestType)
                {
                    case "PayLoan":
                        ViewManager.GoToRequestPayLoanResultView(element.UserRequest.RequestId);
                        break;
                        
                    default:
                        ViewManager.GoToRequestResultView(element.UserRequest);
                        break;
                }
            }
            else
            {
                switch(element.UserRequest.RequestType)
                {
                    case "TapVisitor":
                        ViewManager.GoToRequestTapVisitorProgressView(element.UserRequest.RequestId);
                        break;

                    default:
                        ViewManager.GoToRequestProgressView(element.UserRequest);
                        break;
                }
            }
        }

        public void Update()
        {
            // Because the mark advances by exactly one second, a frame that arrives after a long
            // gap ticks once, and the following frames keep ticking until the mark catches up with
            // Time.time.
            if (Time.time - _lastUpdateTime >= 1.0f)
            {
                _lastUpdateTime += 1.0f;
                foreach (RequestPanelElementView element in ElementList)
                {
                    element.UpdateTimer();
                }
            }
        }
    }
}
