/*
 * Renders one artifact entry, either an exhibit slot on the map or an item in a swap list.
 * SetMapArtifactData or SetSwapData stores the artifact, slot index, unlock flag and click
 * callback, then picks one of three display modes: locked, empty or artifact. Each mode sets the
 * name and collection texts, trend icons, action button, collection cell and income bar.
 * OnButtonClick hands the view itself to the stored callback, which can read the state back from
 * the public properties. Init stores the optional divider that SetVisible and SetDividerScaleX act
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;

namespace LORVAFEN.Views
{
    public class ArtifactElementView : DefaultElementView
    {
        public Text TextName;
        public Text TextCollection;
        public Text TextExhibitIndex;
        public Text TextHighlightExhibitIndex;
        public Transform ExhibitContainer;
        public Transform HighlightExhibitContainer;
        public UIButton BtnAddSwapDisplay;
        public TrendIcon TrendIcon1;
        public TrendIcon TrendIcon2;
        public CollectionCell CollectionCell;
        public Sprite SpriteDisplayedBg;
        public Sprite SpriteAvailableBg;
        public Sprite SpriteLockedBg;
        
        public Transform ArtifactIncomeBar;
        public Text TextIncome;
        public Text TextTapCooldownTime;

        public UIAnimationClip UIAnimation;

        public IUserArtifact UserArtifact { get; protected set; }
        public int ExhibitIndex { get; protected set; }
        public Boolean IsUnlocked { get; protected set; }
        /// <summary>
        /// Replaced on every Set call; when null, OnButtonClick does nothing.
        /// </summary>
        private Action<ArtifactElementView> _onClickCB;

        /// <summary>
        /// May stay null; every use checks for that first.
        /// </summary>
        private GameObject _divider;

        public void Init(GameObject divider, SpriteAtlas iconAtlas, ITranslationService translationService)
        {
            _divider = divider;
            CollectionCell.Init(IconAtlas, translationService, false);
        }

        /// <summary>
        /// Locked wins over data: isUnlocked false shows the locked state even when data is
        /// non-null, and only an unlocked slot with null data shows the empty Add state. Both index
        /// texts are written whichever container is shown.
        /// </summary>
        public void SetMapArtifactData(IUserArtifact data, Action<ArtifactElementView> onClickCB, bool isUnlocked, int exhibitIndex, bool isHighlightExhibit = false)
        {
            _onClickCB = onClickCB;
            UserArtifact = data;
            ExhibitIndex = exhibitIndex;
            IsUnlocked = isUnlocked;
            ExhibitContainer.gameObject.SetActive(!isHighlightExhibit);
            HighlightExhibitContainer.gameObject.SetActive(isHighlightExhibit);
            TextExhibitIndex.text = exhibitIndex.ToString();
            TextHighlightExhibitIndex.text = exhibitIndex.ToString();
            
            if (!isUnlocked)
            {
                SetLocked();
            }
            else if (UserArtifact != null)
            {
                SetArtifact(UserArtifact);
            }
            else
            {
                SetEmpty();
            }
        }

        /// <summary>
        /// Used for entries that are not slots, so ExhibitIndex is 0 and IsUnlocked is true. data
        /// must be non-null because SetArtifact reads its members.
        /// </summary>
        public void SetSwapData(IUserArtifact data, Action<ArtifactElementView> onClickCB, bool isDisplayed)
        {
            _onClickCB = onClickCB;
            UserArtifact = data;
            ExhibitIndex = 0;
            IsUnlocked = true;
            ExhibitContainer.gameObject.SetActive(false);
            HighlightExhibitContainer.gameObject.SetActive(false);
            
            SetArtifact(UserArtifact);

            // This block must follow SetArtifact, because it overrides the Swap label and orange
            // state SetArtifact just gave the button: an already displayed artifact gets false
            // with grey, any other gets true with green.
            if (isDisplayed)
            {
                BtnAddSwapDisplay.gameObject.SetActive(true);
                BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Displayed"));
                BtnAddSwapDisplay.SetButtonState(false, UIConfig.UIButtonColor.Grey);
            }
            else
            {
                BtnAddSwapDisplay.gameObject.SetActive(true);
                BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Display"));
                BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Green);
            }
        }

        /// <summary>
        /// Writes scaleX into the divider's local X scale, so 1 keeps it as is and -1 mirrors it
        /// horizontally; does nothing without a divider.
        /// </summary>
        public void SetDividerScaleX(int scaleX)
        {
            if (_divider != null)
            {
                _divider.transform.localScale = new Vector3(scaleX, 1f, 1f);
            }
        }

        /// <summary>
        /// Hides the button, the income bar and the cell's hidden background, and clears the cell
        /// and both trend icons.
        /// </summary>
        protected void SetLocked()
        {
            TextName.text = TranslationService.GetTranslatedText("UI_Artifact_SpotLocked");
            TextCollection.text = TranslationService.GetTranslatedText("UI_Artifact_SpotLocked_Desc");
            TrendIcon1.SetTrend(null);
            TrendIcon2.SetTrend(null);
            BtnAddSwapDisplay.gameObject.SetActive(false);
            CollectionCell.SetData(null);
            CollectionCell.ImageHiddenBg.gameObject.SetActive(false);
            CollectionCell.ImageBg.sprite = SpriteLockedBg;
            // Resizes the image to the sprite just assigned, since the locked, available and
            // displayed backgrounds are swapped on the same image.
            CollectionCell.ImageBg.SetNativeSize();
            ArtifactIncomeBar.gameObject.SetActive(false);
        }

        protected void SetEmpty()
        {
            TextName.text = TranslationService.GetTranslatedText("UI_Artifact_SpotAvailable");
            TextCollection.text = "------";
            TrendIcon1.SetTrend(null);
            TrendIcon2.SetTrend(null);
            BtnAddSwapDisplay.gameObject.SetActive(true);
            BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Add"));
            BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Green);
            CollectionCell.SetData(null);
            CollectionCell.ImageBg.sprite = SpriteAvailableBg;
            CollectionCell.ImageBg.SetNativeSize();
            ArtifactIncomeBar.gameObject.SetActive(false);
        }

        protected void SetArtifact(IUserArtifact userArtifact)
        {
            // Text keys are built from ids, so an artifact with Id 12 in collection 3 reads
            // Artifact_12 and ArtifactCollection_3.
            TextName.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", userArtifact.Id));
            TextCollection.text = TranslationService.GetTranslatedText(string.Format("ArtifactCollection_{0}", userArtifact.CollectionId));
            TrendIcon1.SetTrend(userArtifact.Trend1);
            TrendIcon2.SetTrend(userArtifact.Trend2);
            BtnAddSwapDisplay.gameObject.SetActive(true);
            BtnAddSwapDisplay.SetText(TranslationService.GetTranslatedText("UI_Button_Swap"));
            BtnAddSwapDisplay.SetButtonState(true, UIConfig.UIButtonColor.Orange);
            CollectionCell.SetData(userArtifact);
            CollectionCell.ImageBg.sprite = SpriteDisplayedBg;
            CollectionCell.ImageBg.SetNativeSize();
            // Runs after SetData so hiding the cell's own trend display comes last; the trends
            // show through TrendIcon1 and TrendIcon2 instead.
            CollectionCell.HideTrend();
            ArtifactIncomeBar.gameObject.SetActive(true);
            TextIncome.text = Converters.ShortenNumberText(userArtifact.ArtifactTapValue);
            // The cast drops any fraction, so a cooldown of 90.7 is formatted as 90.
            TextTapCooldownTime.text = Converters.ShortTimeText((int) userArtifact.TapCooldownTime, 1);
        }
        
        public void SetVisible(Boolean isVisible)
        {
            // The divider is toggled with the element so a hidden entry leaves no stray divider.
            gameObject.SetActive(isVisible);
            if (_divider != null)
            {
                _divider.gameObject.SetActive(isVisible);
            }
        }

        public void OnButtonClick()
        {
            if (this._onClickCB != null)
            {
                // Passing this lets one callback serve many views and tell them apart.
                this._onClickCB(this);
            }
        }

        public void Refresh()
        {
        }
    }
}
