/*
 * Lists the map's exhibit slots with their artifacts and highlights the dividers around the
 * current exhibit. Element views and dividers are pooled. Init creates one leading divider, and
 * each new element brings another, so element i owns divider i + 1. Slots show up to and including
 * the first locked one. While the placement tutorial is unfinished, only the first slot shows.
 * Clicking a slot opens the swap popup for that exhibit, and closing the popup returns to this
 * view for the same exhibit.
 */
using System.Collections.Generic;
using LORVAFEN.UI;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class ArtifactView : DefaultView
    {
        public const string ExhibitIdKey = "exhibit_id";

        public ArtifactElementView ArtifactElementPrefab;
        public DividerLine DividerPrefab;
        public Transform Content;
        public NotifyIcon NotifyIcon;
        public TutorialTooltip TutorialTooltipGoToPlaceArtifact;
        public Color DividerDefaultColor;
        public Color DividerHighlightColor;

        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        public List<ArtifactElementView> ArtifactSlotList { get; protected set; }
        IArtifactController ArtifactController { get; set; }
        INotificationController NotificationController { get; set; }
        ITutorialController TutorialController { get; set; }

        int _currentExhibitId;
        List<DividerLine> _dividerList;

        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            NotificationController = GameLogicController.Instance.NotificationController;
            TutorialController = GameLogicController.Instance.TutorialController;

            NotificationController.RegisterNotificationImage("Artifact", NotifyIcon);

            _dividerList = new List<DividerLine>();
            ArtifactSlotList = new List<ArtifactElementView>();

            // This leading divider precedes every element, so the divider list is always one
            // longer than the element list.
            DividerLine divider = Instantiate(DividerPrefab.gameObject, Content).GetComponent<DividerLine>();
            _dividerList.Add(divider);
        }

        bool _isShowAnimation;

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            // Without the key, the exhibit id from the previous entry is kept.
            if (param != null && param.ContainsKey(ExhibitIdKey))
            {
                _currentExhibitId = (int)param[ExhibitIdKey];
            }
            List<IUserMapArtifact> data = ArtifactController.GetUserMapArtifactList();
            for (int elementIndex = 0; elementIndex < data.Count; elementIndex++)
            {
                if (elementIndex >= ArtifactSlotList.Count)
                {
                    var element = Instantiate(ArtifactElementPrefab, Content).GetComponent<ArtifactElementView>();
                    DividerLine divider = Instantiate(DividerPrefab.gameObject, Content).GetComponent<DividerLine>();
                    _dividerList.Add(divider);
                    element.Init(divider.gameObject, this.ViewManager.GetIconAtlas(), TranslationService);
                    ArtifactSlotList.Add(element);
                }

                // An element is marked selected when its exhibit index equals the current exhibit
                // id.
                ArtifactSlotList[elementIndex].SetMapArtifactData(data[elementIndex].UserArtifact, OnElementClicked, data[elementIndex].IsUnlocked, 
                                                                  data[elementIndex].ExhibitIndex, data[elementIndex].ExhibitIndex == _currentExhibitId);
                ArtifactSlotList[elementIndex].SetDividerScaleX(elementIndex % 2 == 0 ? 1 : -1);
            }

            // An id of 0 leaves every divider in the default colour. Any other id highlights two
            // dividers; for id 3, those are dividers 2 and 3.
            for (int dividerIndex = 0; dividerIndex < _dividerList.Count; dividerIndex++)
            {
                if (_currentExhibitId == 0)
                {
                    _dividerList[dividerIndex].ImageLine.color = DividerDefaultColor;
                }
                else
                {
                    _dividerList[dividerIndex].ImageLine.color = (dividerIndex == _currentExhibitId || dividerIndex == _currentExhibitId - 1) ? DividerHighlightColor : DividerDefaultColor;    
                }
            }

            UpdateVisibility();
            UpdateTranslateText();

            // While the tutorial is unfinished, the tooltip points at the first slot's button and
            // every other slot is hidden. This runs after UpdateVisibility so it can override it.
            if (!TutorialController.IsTutorialFinished(TutorialFlag.GoToPlaceArtifact))
            {
                for (int elementIndex = 0; elementIndex < ArtifactSlotList.Count; elementIndex++)
                {
                    if (elementIndex == 0)
                    {
                        TutorialTooltipGoToPlaceArtifact.BtnTarget = ArtifactSlotList[elementIndex].BtnAddSwapDisplay.Button;
                        TutorialTooltipGoToPlaceArtifact.transform.SetParent(ArtifactSlotList[0].BtnAddSwapDisplay.transform);
                        TutorialTooltipGoToPlaceArtifact.transform.localPosition = new Vector3(0, -100, 0);
                    }
                    else
                    {
                        ArtifactSlotList[elementIndex].SetVisible(false);
                    }
                }
            }

            // Animation defaults to on. The stored flag is also passed on when opening the
            // collection view.
            if (param != null && param.ContainsKey(IsPlayShowAnimationKey))
            {
                _isShowAnimation = (bool)param[IsPlayShowAnimationKey];
            }
            else
            {
                _isShowAnimation = true;
            }

            if (_isShowAnimation)
            {
                UIAnimation.PlayShowAnimation();
                ScrollRect.SetScrollToTop(); 
            }
        }

        /// <summary>
        /// Visibility stops after the first locked slot. For the states unlocked, unlocked, locked,
        /// locked, the first three show and the fourth is hidden.
        /// </summary>
        public void UpdateVisibility()
        {
            bool isVisible = true;

            foreach (ArtifactElementView artifactElement in ArtifactSlotList)
            {
                artifactElement.SetVisible(isVisible);
                if (!artifactElement.IsUnlocked)
                {
                    isVisible = false;
                }
            }
        }

        public void OnCollectionButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The false argument and the stored animation flag are passed through unchanged.
            ViewManager.GoToArtifactCollectionView(false, _isShowAnimation);
        }

        void OnElementClicked(ArtifactElementView obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The swap popup targets this element's exhibit. Its callback returns to this view for
            // the same exhibit, passing false.
            ViewManager.ShowArtifactSwapPopup(obj.ExhibitIndex, index =>
            {
                ViewManager.GoToArtifactView(_currentExhibitId, false);
            });
        }

        public override void Back()
        {
            base.Back();
            OnClose();
        }

        public void OnClose()
        {
            // Closing is ignored mid-animation. Otherwise the view hides and then goes to the game
            // view.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            });
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            foreach (ArtifactElementView elementView in ArtifactSlotList)
            {
                elementView.UpdateTranslateText();
            }
        }
    }
}
