/*
 * Shows the invitation letter for a challenge: the title, greeting, message, signature title and
 * signature come from translation keys built from the challenge id. A challenge id of 0 in the
 * parameters means the active challenge. The view counts as busy while its animation plays.
 * Closing waits for the hide animation, then returns to the game view and marks the challenge
 * invite tutorial finished.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Service;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORVAFEN.Views
{    
    public class ChallengeInviteView : DefaultView
    {
        public const string ChallengeIdKey = "challenge_id";

        public Text TextTitle;
        public Text TextDearPlayer;
        public Text TextMessage;
        public Text TextSignTitle;
        public Text TextSign;

        public UIAnimationClip UIAnimation;

        private IChallengeController ChallengeController { get; set; }

        private ITutorialController TutorialController { get; set; }

        private IUserDataService UserDataService { get; set; }

        public IUserChallenge UserChallenge { get; protected set; }

        public override void Init()
        {            
            TutorialController = GameLogicController.Instance.TutorialController;
            ChallengeController = GameLogicController.Instance.ChallengeController;
            UserDataService = GameLogicController.Instance.UserDataService;
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            if (param != null && param.ContainsKey(ChallengeIdKey))
            {
                // The parameter must be a boxed int. Without the key, none of the texts or
                // UserChallenge are set on this entry.
                int challengeId = (int)param[ChallengeIdKey];
                if (challengeId == 0)
                {
                    challengeId = ChallengeController.ActiveChallengeId;
                }
                
                UserChallenge = ChallengeController.GetUserChallenge(challengeId);
                TextTitle.text = TranslationService.GetTranslatedText($"ChallengeInvite_Title_{challengeId}");
                // "[Name]" in the greeting is replaced with the user's name, and "[NEW_LINE]" in
                // the message with the platform newline.
                TextDearPlayer.text = TranslationService.GetTranslatedText($"ChallengeInvite_DearPlayer_{challengeId}").Replace("[Name]", UserDataService.UserName);
                TextMessage.text = TranslationService.GetTranslatedText($"ChallengeInvite_Message_{challengeId}").Replace("[NEW_LINE]", Environment.NewLine);                
                TextSignTitle.text = TranslationService.GetTranslatedText($"ChallengeInvite_SignTitle_{challengeId}");
                TextSign.text = TranslationService.GetTranslatedText($"ChallengeInvite_Sign_{challengeId}");
            }

            UpdateTranslateText();
            
            UIAnimation.PlayShowAnimation();
        }

        public override bool IsBusy()
        {
            // The view reports busy for as long as its show or hide animation runs.
            return UIAnimation.IsPlaying;
        }

        public void OnClose()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            // The tutorial flag is set only after the hide animation ends, following the switch to
            // the game view; closing while an animation plays does neither.
            UIAnimation.PlayHideAnimation(() => 
            {
                ViewManager.GoToGameView();
                TutorialController.FinishTutorial(TutorialFlag.ChallengeInvite);
            });
        }
    }
}
