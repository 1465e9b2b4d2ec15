/*
 * Lists the artifacts that can be placed into one exhibit block and assigns the chosen one to that
 * block. The candidates are artifacts that are owned, have a ParentArtifactId of 0 and are not
 * stolen. Artifacts held by a thief that has no defending guard are left out as well. Element
 * views are pooled: they are created when the list grows, reused on later showings, and the extras
 * are hidden. A click calls ArtifactController.SetArtifact with the stored block, records a view
 * notification and closes through the same path as the cross button.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class ArtifactSwapView : Popup
    {
        public const string BlockParamKey = "block";

        public ArtifactElementView ArtifactElementPrefab;
        public GameObject DividerPrefab;
        public TitleContainer TitleContainer;
        public Transform Content;
        public TutorialTooltip TutorialTooltipGoToPlaceArtifact;

        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        public List<ArtifactElementView> ArtifactSlotList { get; protected set; }
        
        IArtifactController ArtifactController { get; set; }
        IMapController MapController { get; set; }
        INotificationController NotificationController { get; set; }
        IThiefController ThiefController { get; set; }
        
        List<IUserArtifact> _data;
        int _block;

        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            MapController = GameLogicController.Instance.MapController;
            NotificationController = GameLogicController.Instance.NotificationController;
            ThiefController = GameLogicController.Instance.ThiefController;
        }

        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_ArtifactSwap_Title"));
            // Without the key, _block keeps its value from the previous showing.
            if (param != null && param.ContainsKey(BlockParamKey))
            {
                _block = (int)param[BlockParamKey];
            }
            if (ArtifactSlotList == null)
            {
                ArtifactSlotList = new List<ArtifactElementView>();
            }

            _data = ArtifactController.GetUserArtifactList().Where(x => x.IsOwned && x.ParentArtifactId == 0 && !ThiefController.IsArtifactStolen(x.Id)).ToList();
            var userThiefList = ThiefController.GetUserThiefList();
            foreach (var userThief in userThiefList)
            {
                // A thief holding this artifact with a DefendGuardId of 0 removes it from the
                // choices. Artifacts that no longer appear in the list are skipped.
                if (userThief.ArtifactId > 0 && userThief.DefendGuardId == 0)
                {
                    var artifact = _data.FirstOrDefault(x => x.Id == userThief.ArtifactId);
                    if (artifact != null)
                    {
                        _data.Remove(artifact);
                    }
                }
            }

            int i;
            for (i = 0; i < _data.Count; i++)
            {
                // The pool grows only as needed. Each new element gets its own divider and is
                // initialised only once.
                if (i >= ArtifactSlotList.Count)
                {
                    var element = Instantiate(ArtifactElementPrefab, Content).GetComponent<ArtifactElementView>();
                    ArtifactSlotList.Add(element);

                    GameObject divider = Instantiate(DividerPrefab, Content);
                    element.Init(divider, GameLogicController.Instance.ViewManager.GetIconAtlas(), TranslationService);
                }

                // The displayed flag lets the element show whether the artifact is already on
                // display.
                ArtifactSlotList[i].SetSwapData(_data[i], OnElementClicked, ArtifactController.IsArtifactDisplayed(_data[i].Id));

                ArtifactSlotList[i].SetVisible(true);
                // Dividers alternate their mirroring. Elements 0 and 2 get 1, and elements 1 and 3
                // get -1.
                ArtifactSlotList[i].SetDividerScaleX(i % 2 == 0 ? 1 : -1);
            }

            // The loop picks up where the data loop ended. With 5 pooled slots and 3 artifacts,
            // slots 3 and 4 are hidden.
            for (; i < ArtifactSlotList.Count; i++)
            {
                ArtifactSlotList[i].SetVisible(false);
            }

            UpdateTranslateText();
            if (ArtifactSlotList.Count > 0)
            {
                // The placement tooltip is moved under the first slot's add button, 100 units
                // below it.
                TutorialTooltipGoToPlaceArtifact.BtnTarget = ArtifactSlotList[0].BtnAddSwapDisplay.Button;
                TutorialTooltipGoToPlaceArtifact.transform.SetParent(TutorialTooltipGoToPlaceArtifact.BtnTarget.transform);
                TutorialTooltipGoToPlaceArtifact.transform.localPosition = new Vector3(0, -100, 0);
            }

            UIAnimation.PlayShowAnimation();
            // Only active elements animate, so hidden pool entries stay hidden.
            for (int elementIndex = 0; elementIndex < ArtifactSlotList.Count; elementIndex++)
            {
                if (ArtifactSlotList[elementIndex].isActiveAndEnabled)
                {
                    ArtifactSlotList[elementIndex].UIAnimation.PlayShowAnimation();
                }
            }
            ScrollRect.SetScrollToTop();
        }

        private void OnElementClicked(ArtifactElementView obj)
        {
            // Clicks during the popup's show or hide animation are ignored, which keeps the
            // assignment from running mid-transition.
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            ArtifactController.SetArtifact(_block, obj.UserArtifact.Id);
            NotificationController.OnView("Artifact", obj.UserArtifact.Id);
            OnCrossButtonClicked();
        }

        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The visible elements start their hide animations alongside the popup's own. The
            // popup closes when its own hide finishes.
            for (int elementIndex = 0; elementIndex < ArtifactSlotList.Count; elementIndex++)
            {
                if (ArtifactSlotList[elementIndex].isActiveAndEnabled)
                {
                    ArtifactSlotList[elementIndex].UIAnimation.PlayHideAnimation(null, false);
                }
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup();
            });
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            foreach (ArtifactElementView elementView in ArtifactSlotList)
            {
                elementView.UpdateTranslateText();
            }
        }

        public void OnScrollValueChanged()
        {
        }

        /// <summary>
        /// The popup reports itself busy for as long as its show or hide animation plays.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
