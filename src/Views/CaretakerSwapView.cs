/*
 * Lists the caretakers that can be assigned to one exhibit: owned caretakers that are idle, plus
 * the one currently assigned there. The assigned caretaker comes first, then the rest by ability
 * total and then rarity. Element views are pooled in CaretakerElementList: created on first need,
 * reused on later showings, and hidden when surplus. Clicking an element toggles assignment,
 * unsetting the slot for the equipped caretaker and setting it for any other, then closes the
 * popup. The info button opens the caretaker info popup. While the AppointCaretaker tutorial is
 * unfinished, a tooltip is moved onto the appoint button of the tutorial's caretaker.
 */
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Views
{
    public class CaretakerSwapView : Popup
    {
        public const string CharacterSlotIdKey = "character_slot_id";
        /// <summary>
        /// Parameter key for the exhibit id as a boxed int. If the key is absent, _exhibitId keeps
        /// the value from the previous showing.
        /// </summary>
        public const string ExhibitIdKey = "exhibit_id";

        public CaretakerElementView CaretakerElementViewPrefab;
        public LORVAFEN.UI.TitleContainer TitleContainer;
        public Transform Content;
        /// <summary>
        /// Tooltip that gets reparented onto the appoint button of the tutorial caretaker's
        /// element.
        /// </summary>
        public LORVAFEN.UI.TutorialTooltip TutorialTooltipAppointCaretaker;

        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;
        
        
        //controller and helper list
        private ICaretakerController CaretakerController { get; set; }
        private INotificationController NotificationController { get; set; }
        private ITutorialController TutorialController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        
        /// <summary>
        /// Element pool created in the first ShowPopup and kept across showings. Entries beyond the
        /// current list keep their older data while hidden.
        /// </summary>
        public List<CaretakerElementView> CaretakerElementList { get; protected set; }

        private int _exhibitId;
        private List<IUserCaretaker> _data;
        /// <summary>
        /// Map artifact for the exhibit. Its CaretakerId marks the current assignment and its Type
        /// is passed to every element.
        /// </summary>
        private IUserMapArtifact _userMapArtifact { get; set; }

        /// <summary>
        /// Caches the controllers used by the list and its click handlers.
        /// </summary>
        public override void Init()
        {
            CaretakerController = GameLogicController.Instance.CaretakerController;
            NotificationController = GameLogicController.Instance.NotificationController;
            TutorialController = GameLogicController.Instance.TutorialController;
            ArtifactController = GameLogicController.Instance.ArtifactController;
        }

        /// <summary>
        /// Reads the exhibit id, rebuilds the filtered and sorted caretaker list, and fills the
        /// pool. It then places or hides the tutorial tooltip and plays the show animations.
        /// </summary>
        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            if (param != null)
            {
                if (param.ContainsKey(ExhibitIdKey))
                {
                    _exhibitId = (int)param[ExhibitIdKey];
                }
            }

            if (CaretakerElementList == null)
            {
                CaretakerElementList = new List<CaretakerElementView>();
            }
	        
            TitleContainer.SetText(TranslationService.GetTranslatedText($"UI_SwapCaretaker_Title"));
            
            // initialize the elements
            // equiped caretakers are always displayed first
            _userMapArtifact = ArtifactController.GetUserMapArtifact(_exhibitId);
            // Descending order on a bool puts true first, so the currently assigned caretaker
            // leads. Ties are broken by higher ability total, then higher rarity.
            _data = CaretakerController.GetUserCaretakerList()
                .Where(x => x.IsOwned && (x.State == "Idle" || x.CaretakerId == _userMapArtifact.CaretakerId))
                .OrderByDescending(x => x.CaretakerId == _userMapArtifact.CaretakerId)
                .ThenByDescending(x => x.AbilityStatTotal)
                .ThenByDescending(x => x.Rarity)
                .ToList();

            int index = 0;
            // The index continues into the next loop, which hides surplus pool entries.
            for (; index < _data.Count; index++)
            {
                if (index >= CaretakerElementList.Count)
                {
                    CaretakerElementView caretakerElement = Instantiate(this.CaretakerElementViewPrefab, Content).GetComponent<CaretakerElementView>();
                    CaretakerElementList.Add(caretakerElement);
                    caretakerElement.Init(GameLogicController.Instance.CaretakerSkillController);
                    caretakerElement.OnClickCB = OnElementClicked;
                    caretakerElement.OnInfoClickCB = OnElementInfoClicked;
                }

                // The third argument is true for an equipped caretaker; the last argument is the
                // element's position in the list.
                CaretakerElementList[index].SetData(_data[index], _userMapArtifact.Type, _data[index].State == "Equipped", index);
                CaretakerElementList[index].SetVisibility(true);
            }
		    
            for (; index < CaretakerElementList.Count; index++)
            {
                CaretakerElementList[index].SetVisibility(false);
            }

            // Set tutorial highlight on target
            if (!TutorialController.IsTutorialFinished(TutorialFlag.AppointCaretaker))
            {
                // Searches every pooled element for the caretaker the tutorial granted. If none
                // matches, an error is logged instead.
                CaretakerElementView target = CaretakerElementList.Where(x => x.UserCaretaker.CaretakerId ==
                    TutorialController.TutorialGainCaretakerId).FirstOrDefault();
                if (target != null)
                {
                    TutorialTooltipAppointCaretaker.BtnTarget = target.BtnAppoint;
                    TutorialTooltipAppointCaretaker.transform.SetParent(target.BtnAppoint.transform);
                    RectTransform rect = target.BtnAppoint.GetComponent<RectTransform>();
                    // Places the tooltip under the button at the horizontal center of the button's
                    // rect, 100 units below its pivot.
                    TutorialTooltipAppointCaretaker.transform.localPosition = new Vector3(rect.rect.center.x, -100, 0);
                }
                else
                {
                    Debug.LogError($"Tutorial caretaker not found: {TutorialController.TutorialGainCaretakerId}");
                }
            }
            else
            {
                // Once the tutorial is finished, the tooltip is hidden.
                TutorialTooltipAppointCaretaker.gameObject.SetActive(false);
            }

            UpdateTranslateText();
            
            // play animation
            for (int i = 0; i < CaretakerElementList.Count; i++)
            {
                // Only elements left visible by the loops above get a show animation.
                if (CaretakerElementList[i].isActiveAndEnabled)
                {
                    CaretakerElementList[i].UIAnimation.PlayShowAnimation();
                }
            }
            UIAnimation.PlayShowAnimation();
            
            // Resets the scroll view to the top on every showing.
            ScrollRect.SetScrollToTop();
        }
        
        /// <summary>
        /// Unsets the exhibit's caretaker slot if the clicked caretaker is equipped. Otherwise it
        /// assigns that caretaker and reports it viewed. It then closes through the same path as
        /// the cross button.
        /// </summary>
        private void OnElementClicked(CaretakerElementView obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            if (obj.UserCaretaker.State == "Equipped")
            {
                ArtifactController.UnsetCaretakerSlot(_exhibitId, true);
            }
            else
            {
                ArtifactController.SetCaretakerSlot(_exhibitId, obj.UserCaretaker.CaretakerId);
                NotificationController.OnView("Caretaker", obj.UserCaretaker.CaretakerId);
            }

            OnCrossButtonClicked();
        }

        /// <summary>
        /// Opens the caretaker info popup for the clicked element's caretaker while this list stays
        /// open.
        /// </summary>
        private void OnElementInfoClicked(CaretakerElementView obj)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            ViewManager.ShowCaretakerInfoPopup(obj.UserCaretaker.CaretakerId);
        }

        /// <summary>
        /// Starts hide animations on the visible elements without waiting for them. The popup
        /// closes from the completion callback of its own hide animation.
        /// </summary>
        public void OnCrossButtonClicked()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }
            
            for (int i = 0; i < CaretakerElementList.Count; i++)
            {
                if (CaretakerElementList[i].isActiveAndEnabled)
                {
                    CaretakerElementList[i].UIAnimation.PlayHideAnimation(null, false);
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

        /// <summary>
        /// After the base texts, also refreshes each pooled element, including hidden ones.
        /// </summary>
        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            
            foreach (CaretakerElementView element in CaretakerElementList)
            {
                element.UpdateTranslateText();
            }
        }

        /// <summary>
        /// Sets each pooled element active exactly when its caretaker is owned, regardless of what
        /// ShowPopup chose.
        /// </summary>
        public void UpdateVisibility()
        {
            foreach (CaretakerElementView element in CaretakerElementList)
            {
                element.gameObject.SetActive(element.UserCaretaker.IsOwned);
            }
        }
        
        public void OnScrollValueChanged()
        {
            
        }

        /// <summary>
        /// Reports the popup busy while its own show or hide animation is playing.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
