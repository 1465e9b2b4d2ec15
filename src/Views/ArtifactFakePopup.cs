/*
 * Shows the fake version of one artifact together with a character tip. ShowPopup relies on the
 * controllers Init caches from the GameLogicController singleton: it looks up the artifact from
 * the id in param, fills the name, trends, dialogue and hint, renders the model with its Fake
 * part, and plays the show animation. The cross button and Back share one close path that plays
 * the hide animation, clears the render, then closes.
 */
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LORVAFEN.Views
{
    public class ArtifactFakePopup : Popup
    {
        public const string ArtifactIdKey = "artifact_id";
        public Text TextName;
        public TrendIcon Trend1;
        public TrendIcon Trend2;
        public DialogueBubble DialogueBubble;
        public Text TextHint;
        public UIAnimationClip UIAnimation;
        
        private int _artifactId;
        private IUserArtifact _userArtifact;
        
        private IArtifactController ArtifactController { get; set; }
        private IMapObjectRenderController MapObjectRenderController { get; set; }
        
        public override void Init()
        {
            ArtifactController = GameLogicController.Instance.ArtifactController;
            MapObjectRenderController = GameLogicController.Instance.MapObjectRenderController;
            DialogueBubble.Init(GameLogicController.Instance.CharacterController);
        }
        
        public override void ShowPopup(Dictionary<string, object> param)
        {
            // param must hold a boxed int under artifact_id, or this throws; the artifact found
            // must be non-null since its members are read next.
            _artifactId = (int) param[ArtifactIdKey];
            _userArtifact = ArtifactController.GetUserArtifact(_artifactId);
            
            TextName.text = TranslationService.GetTranslatedText(string.Format("Artifact_{0}", _userArtifact.Id));
            Trend1.SetTrend(_userArtifact.Trend1);
            Trend2.SetTrend(_userArtifact.Trend2);
            MapObjectRenderController.SetArtifact(_userArtifact, true, true, true);
            MapObjectRenderController.LoadPart("Fake");
            
            DialogueBubble.LoadCharacter(Character.WilfredCharacterId);
            DialogueBubble.SetDialogue(TranslationService.GetTranslatedText(string.Format("ArtifactFakeTipDialogue_{0}", _userArtifact.Id)), DialogueBubble.BubbleColor.White);
            TextHint.text = TranslationService.GetTranslatedText(string.Format("ArtifactFakeTip_{0}", _userArtifact.Id));
            
            UpdateTranslateText();
            
            UIAnimation.PlayShowAnimation();
        }

        public void OnCrossButtonClicked()
        {
            // Clicks during any animation are ignored, so repeated taps cannot start a second
            // hide.
            if (UIAnimation.IsPlaying)
                return;
            
            UIAnimation.PlayHideAnimation(() => 
                {
                    // The render is cleared only once the hide animation ends, so the model stays
                    // visible while the popup animates out.
                    MapObjectRenderController.SetArtifact(null, false, false, false);
                    ClosePopup();
                }
            );
        }

        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }
    }
}
