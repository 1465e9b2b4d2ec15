/*
 * Drives the settings screen, turning taps on its setting rows into audio, account, link and
 * restore actions, and keeping each row's label in step with that state. Init pulls shared
 * services from the game logic singleton and the service locator and registers OnBtnClickCB on
 * each row, so it must run before any row is tapped or relabelled. OnEnterView and the Facebook
 * callbacks call UpdateTranslateText, which re-derives every label from current state. A purchase
 * restore feeds store ids into a queue that a coroutine drains, showing one gain popup per bundle
 * and waiting for each to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LORVAFEN.Models;
using Melsatra;
using Melsatra.AdsService;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class SettingView : DefaultView
    {
        /// <summary>
        /// Row views bound at Init; each one's Index picks the branch taken in both OnBtnClickCB
        /// and UpdateTranslateText.
        /// </summary>
        public LORVAFEN.UI.TitleContainer TitleContainer;
        public SettingElementView[] SettingElementViews;
        /// <summary>
        /// Shown or hidden together at Init from the cheat flag in the application details.
        /// </summary>
        public Button[] CheatButton;
        public UIAnimationClip UIAnimation;
        public LORVAFENScrollRect ScrollRect;

        /// <summary>
        /// The four volume steps. A volume tap moves the level up one step, and a tap at the top
        /// step wraps it round to silence.
        /// </summary>
        private const float HighVolume = 1.0f;
        private const float MiddleVolume = 0.7f;
        private const float LowVolume = 0.3f;
        private const float NoVolume = 0f;

        /// <summary>
        /// Stays null until the FacebookManager property first resolves it.
        /// </summary>
        IFacebookManager _facebookManager;
        
        /// <summary>
        /// Store ids of restored purchases still waiting for their reward popups; ShowResult
        /// dequeues them in arrival order.
        /// </summary>
        Queue<int> _iapStoreIdQueue;

        /// <summary>
        /// Handle of the ShowResult coroutine; RestoreIap starts a new one only while this is null.
        /// </summary>
        Coroutine _showResult;

        private IIapManager IapManager
        {
            get;
            set;
        }
        
        private LORVAFEN.Service.IIapDataService IapDataService
        {
            get;
            set;
        }

        private ISocialManager SocialManager
        {
            get;
            set;
        }

        private LORVAFEN.Controllers.ICheatController CheatController
        {
            get;
            set;
        }
        
        private LORVAFEN.Controllers.ICloudController CloudController
        {
            get;
            set;
        }
        
        private LORVAFEN.Controllers.IIapController IapController
        {
            get;
            set;
        }
        
        private LORVAFEN.Controllers.IAchievementController AchievementController
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves dependencies, wires the click callback and sets which rows and cheat buttons
        /// are visible. The restore and cloud rows are hidden whatever their Index order, and the
        /// Google Play row is forced active.
        /// </summary>
        public override void Init()
        {
            base.Init();

            IapManager = LORVAFEN.Controllers.GameLogicController.Instance.IapManager;
            IapDataService = LORVAFEN.Controllers.GameLogicController.Instance.IapDataService;
            CheatController = LORVAFEN.Controllers.GameLogicController.Instance.CheatController;
            AchievementController = LORVAFEN.Controllers.GameLogicController.Instance.AchievementController;
            IapController = LORVAFEN.Controllers.GameLogicController.Instance.IapController;
            CloudController = LORVAFEN.Controllers.GameLogicController.Instance.CloudController;
            SocialManager = SC.Resolve<ISocialManager>();

            foreach (var sEV in SettingElementViews)
            {
                // Every row reports taps back through OnBtnClickCB, passing itself so the switch
                // can read its Index.
                sEV.Init(OnBtnClickCB);

                if (sEV.Index == SettingElementView.SettingIndex.RestoreIap
                    || sEV.Index == SettingElementView.SettingIndex.CloudSave)
                {
                    sEV.gameObject.SetActive(false);
                }
                else if (sEV.Index == SettingElementView.SettingIndex.GooglePlay)
                {
                    sEV.gameObject.SetActive(true);
                }
            }

            var cheat = ApplicationDetails.CurrentDetails.EnableCheat;
            foreach (var cB in CheatButton)
            {
                cB.gameObject.SetActive(cheat);
            }
        }

        /// <summary>
        /// Refreshes labels before the show animation so the view never appears with stale text,
        /// then resets the scroll to the top.
        /// </summary>
        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);

            UpdateTranslateText();
            UIAnimation.PlayShowAnimation();
            ScrollRect.SetScrollToTop();
        }

        /// <summary>
        /// Routes a row tap by the row's Index. A null view is ignored, and indexes with an empty
        /// case do nothing.
        /// </summary>
        private void OnBtnClickCB(SettingElementView view)
        {
            if (view != null)
            {
                switch (view.Index)
                {
                    case SettingElementView.SettingIndex.Music: //Audio

                        // The thresholds sit just below each step value so a stored step still
                        // matches its own level. For example, 0.7 passes the 0.69 test and becomes
                        // 1.0; 1.0 becomes 0; 0 falls through to 0.3.
                        if (SoundManager.MusicVolume >= 0.99f)
                        {
                            SoundManager.MusicVolume = NoVolume;
                        }
                        else if (SoundManager.MusicVolume >= 0.69f)
                        {
                            SoundManager.MusicVolume = HighVolume;
                        }
                        else if (SoundManager.MusicVolume >= 0.29000002f)
                        {
                            SoundManager.MusicVolume = MiddleVolume;
                        }
                        else
                        {
                            SoundManager.MusicVolume = LowVolume;
                        }
                        // The cast assumes the Music row is a SettingOnOffElementView; true
                        // animates the switch because the user changed it.
                        UpdateMusicButton((SettingOnOffElementView)view, true);
                        break;


                    case SettingElementView.SettingIndex.Sound: //Audio

                        // Same four-step cycle as Music, applied to the sound-effect volume.
                        if (SoundManager.SoundVolume >= 0.99f)
                        {
                            SoundManager.SoundVolume = NoVolume;
                        }
                        else if (SoundManager.SoundVolume >= 0.69f)
                        {
                            SoundManager.SoundVolume = HighVolume;
                        }
                        else if (SoundManager.SoundVolume >= 0.29000002f)
                        {
                            SoundManager.SoundVolume = MiddleVolume;
                        }
                        else
                        {
                            SoundManager.SoundVolume = LowVolume;
                        }
                        UpdateSoundButton((SettingOnOffElementView)view, true);
                        break;


                    case SettingElementView.SettingIndex.Notification:
                        UpdateNotificationButton((SettingOnOffElementView)view, true);
                        break;
                    case SettingElementView.SettingIndex.Language:
                        ViewManager.ShowLanguagePopup();
                        break;
                    case SettingElementView.SettingIndex.Achievement:
                        AchievementController.ShowAchievements();
                        break;
                    case SettingElementView.SettingIndex.RestoreIap:
                        // The restore outcome arrives through RestoreIap, possibly once per
                        // restored store id.
                        IapManager.Restore(RestoreIap);
                        break;
                    case SettingElementView.SettingIndex.MoreGames:
                        ViewManager.ShowMoreGamesPopup();
                        break;
                    case SettingElementView.SettingIndex.RateUs:
                        break;
                    case SettingElementView.SettingIndex.EmailUs:
                        string melsatraEmailAddress   = "support@studio.example";
                        string emailSubject        = "Support%20For%20Art%20Inc.";
                        string text                = "--------DO NOT DELETE!--------";
                        // Builds a header from the UTC time, skin name, app version, device
                        // identifier, device model and OS, with {6} as the line break. The model
                        // ({4}) follows the reference id line without a label.
                        text += string.Format("{6} UTC Time:{0}{6} Game:{1}{6} Version:{2}{6} Reference ID:{3}{6}{4} OS:{5}{6}", DateTime.UtcNow.ToUniversalTime(), ApplicationDetails.CurrentDetails.SkinName, ApplicationDetails.CurrentDetails.ApplicationVersion, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceModel, SystemInfo.operatingSystem, Environment.NewLine);
                        text += "--------DO NOT DELETE!--------";
                        text += Environment.NewLine;
                        // Only the body is escaped here; the subject above is already
                        // percent-encoded.
                        string emailBody = EscapeURL(text + "Dear Melsatra, " + Environment.NewLine);
                        
                        Debug.Log("mailto:" + melsatraEmailAddress + "?subject=" + emailSubject + "&body=" + emailBody);
                        Application.OpenURL("mailto:" + melsatraEmailAddress + "?subject=" + emailSubject + "&body=" + emailBody);
                        break;
                    case SettingElementView.SettingIndex.MelsatraWebsite:
                        Application.OpenURL("http://www.studio.example");
                        break;
                    case SettingElementView.SettingIndex.FAQ:
                        break;
                    case SettingElementView.SettingIndex.CloudSave:
                        break;
                    case SettingElementView.SettingIndex.Help:
                        break;
                    case SettingElementView.SettingIndex.FollowUs:
                        break;
                    case SettingElementView.SettingIndex.GooglePlay:
                        ConnectOrDisconnectGooglePlay(view);
                        break;
                    case SettingElementView.SettingIndex.Facebook:
                        // Logs out when signed in and refreshes labels only if the logout
                        // succeeded; otherwise it runs the login flow with its one-time reward.
                        if (FacebookManager.IsLoggedIn)
                        {
                            FacebookManager.Logout(success =>
                            {
                                if (success)
                                {
                                    UpdateTranslateText();
                                }
                            });
                        }
                        else
                        {
                            LoginToFacebook();
                        }
                        break;
                    case SettingElementView.SettingIndex.MailBox:
                        ViewManager.ShowMailBoxPopup();
                        break;
                    case SettingElementView.SettingIndex.FacebookLink:
                        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
                        break;
                    case SettingElementView.SettingIndex.InstagramLink:
                        Application.OpenURL("https://www.instagram.com/example.game.page/");
                        break;
                    case SettingElementView.SettingIndex.TwitterLink:
                        Application.OpenURL("https://twitter.com/examplegamepage");
                        break;
                }
            }
        }

        private IFacebookManager FacebookManager
        {
            // Resolves the manager from the service locator on first use and caches it in
            // _facebookManager.
            get { return _facebookManager ?? (_facebookManager = SC.Resolve<IFacebookManager>()); }
        }

        /// <summary>
        /// Runs the cloud save only when the popup reports Yes; any other answer does nothing.
        /// </summary>
        private void OniCloudPopupCB(Popup.CallBackIndex cbIndex)
        {
            if (cbIndex == Popup.CallBackIndex.Yes)
                CloudController.CloudSaveProcess();
        }

        private string EscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        /// <summary>
        /// Re-derives every row label from current state and translations. It also runs after
        /// Facebook login and logout, which is how the Facebook row flips between Logout and
        /// Connect.
        /// </summary>
        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_Settings_Title"));
            foreach (var sEV in SettingElementViews)
            {
                switch (sEV.Index)
                {
                    case SettingElementView.SettingIndex.Music: //Audio
                        UpdateMusicButton((SettingOnOffElementView) sEV);
                        break;
                    
                    case SettingElementView.SettingIndex.Sound: //Audio
                        UpdateSoundButton((SettingOnOffElementView) sEV);
                        break;
                    
                    case SettingElementView.SettingIndex.Notification:
                        UpdateNotificationButton((SettingOnOffElementView) sEV);
                        break;
                    case SettingElementView.SettingIndex.Language:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_Language"));
                        break;
                    case SettingElementView.SettingIndex.Achievement:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_Achievement"));
                        break;
                    case SettingElementView.SettingIndex.RestoreIap:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_RestoreIap"));
                        break;
                    case SettingElementView.SettingIndex.MoreGames:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_OtherGames"));
                        break;
                    case SettingElementView.SettingIndex.RateUs:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_RateUs"));
                        break;
                    case SettingElementView.SettingIndex.EmailUs:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_EmailUs"));
                        break;
                    case SettingElementView.SettingIndex.MelsatraWebsite:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_MelsatraWebsite"));
                        break;
                    case SettingElementView.SettingIndex.FAQ:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_FAQ"));
                        break;
                    case SettingElementView.SettingIndex.CloudSave:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_CloudSave"));
                        break;
                    case SettingElementView.SettingIndex.Help:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_Help"));
                        break;
                    case SettingElementView.SettingIndex.FollowUs:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_FollowUs"));
                        break;
                    case SettingElementView.SettingIndex.GooglePlay:
                        UpdateGooglePlayBtn(sEV);
                        break;
                    case SettingElementView.SettingIndex.Facebook:
                        // Label shows the action a tap would take: Logout when signed in, Connect
                        // otherwise.
                        if (FacebookManager.IsLoggedIn)
                        {
                            sEV.SetTitle(TranslationService.GetTranslatedText("UI_Logout"));
                        }
                        else
                        {
                            sEV.SetTitle(TranslationService.GetTranslatedText("UI_Connect"));
                        }
                        break;
                    case SettingElementView.SettingIndex.MailBox:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_MailBox"));
                        break;
                    case SettingElementView.SettingIndex.FacebookLink:
                    // The three social link rows share the same "follow us" label.
                    case SettingElementView.SettingIndex.InstagramLink:
                    case SettingElementView.SettingIndex.TwitterLink:
                        sEV.SetTitle(TranslationService.GetTranslatedText("UI_Settings_FollowUs"));
                        break;
                }
            }
        }

        /// <summary>
        /// Labels the row with the action a tap would perform, read from the social manager's
        /// sign-in state at call time.
        /// </summary>
        void UpdateGooglePlayBtn(SettingElementView sev)
        {
            if (SocialManager.IsSignedIn)
            {
                sev.SetTitle(TranslationService.GetTranslatedText("UI_Settings_Disconnect"));
            }
            else
            {
                sev.SetTitle(TranslationService.GetTranslatedText("UI_Settings_Connect"));
            }
        }

        /// <summary>
        /// Toggles sign-in state and relabels the row in the callback whatever the success flag,
        /// since the label is read again from IsSignedIn.
        /// </summary>
        void ConnectOrDisconnectGooglePlay(SettingElementView sev)
        {
            if (SocialManager.IsSignedIn)
            {
                SocialManager.SignOut((success) => { UpdateGooglePlayBtn(sev); });
            }
            else
            {
                SocialManager.SignIn((success) => { UpdateGooglePlayBtn(sev); });
            }
        }

        /// <summary>
        /// Title reads like "Music : High" using the same thresholds as the click cycle. The switch
        /// counts as on for any volume above 0, so the Low step (0.3) still shows On.
        /// </summary>
        private void UpdateMusicButton(SettingOnOffElementView sooev, bool isAnimate = false)
        {
            var title = string.Format("{0} : {1}",
                TranslationService.GetTranslatedText("UI_Settings_Music"),
                GetVolumeLevelStr(SoundManager.MusicVolume));
            sooev.SetTitle(title);
            var isOn = SoundManager.MusicVolume > 0;
            string statusStr = TranslationService.GetTranslatedText(isOn
                ? "UI_Settings_On"
                : "UI_Settings_Off");
            sooev.SetOffOn(isOn, statusStr, isAnimate);
        }

        private void UpdateSoundButton(SettingOnOffElementView sooev, bool isAnimate = false)
        {
            var title = string.Format("{0} : {1}",
                TranslationService.GetTranslatedText("UI_Settings_Sound"),
                GetVolumeLevelStr(SoundManager.SoundVolume));
            sooev.SetTitle(title);
            var isOn = SoundManager.SoundVolume > 0;
            string statusStr =  TranslationService.GetTranslatedText(isOn
                ? "UI_Settings_On"
                : "UI_Settings_Off");
            sooev.SetOffOn(isOn, statusStr, isAnimate);
        }

        /// <summary>
        /// The switch is always shown as off; nothing in this method reads a stored notification
        /// state.
        /// </summary>
        private void UpdateNotificationButton(SettingOnOffElementView sooev, bool isAnimate = false)
        {
            string title = TranslationService.GetTranslatedText("UI_Settings_Notification");
            sooev.SetTitle(title);
            var isOn = false;
            string statusStr =  TranslationService.GetTranslatedText(isOn
                ? "UI_Settings_On"
                : "UI_Settings_Off");
            sooev.SetOffOn(isOn, statusStr, isAnimate);
        }

        /// <summary>
        /// Maps a volume to its step label using the same thresholds as OnBtnClickCB. For example,
        /// 0.7 gives Middle and 0.3 gives Low.
        /// </summary>
        private string GetVolumeLevelStr(float volume)
        {
            if (volume >= 0.99f)
            {
                return TranslationService.GetTranslatedText("UI_Settings_High");
            }
            else if (volume >= 0.69f)
            {
                return TranslationService.GetTranslatedText("UI_Settings_Middle");
            }
            else if (volume >= 0.29000002f)
            {
                return TranslationService.GetTranslatedText("UI_Settings_Low");
            }
            else
            {
                return TranslationService.GetTranslatedText("UI_Settings_No");
            }
        }

        /// <summary>
        /// Ignores the click while any show or hide animation runs, so a double tap cannot start a
        /// second hide. It moves to the game view only once the hide animation finishes.
        /// </summary>
        public void OnBtnCloseClick()
        {
            if (UIAnimation != null && UIAnimation.IsPlaying)
            {
                return;
            }

            UIAnimation.PlayHideAnimation(() =>
            {
                ViewManager.GoToGameView();
            },true);
        }

        /// <summary>
        /// Created lazily so RestoreIap can enqueue before anything else touches the queue.
        /// </summary>
        private Queue<int> IapStoreIdQueue
        {
            get { return _iapStoreIdQueue ?? (_iapStoreIdQueue = new Queue<int>()); }
        }

        /// <summary>
        /// Callback from IapManager.Restore. Each success queues its store id for ShowResult. A
        /// failure with a positive id still shows the recover-success popup, while an id of 0 or
        /// below shows the recover-fail popup.
        /// </summary>
        private void RestoreIap(int iapStoreId, bool success)
        {
            if (success)
            {
                // success restore
                IapStoreIdQueue.Enqueue(iapStoreId);
                // New ids queued while the coroutine is running are picked up by its loop, which
                // checks Count again on each pass.
                if (_showResult == null)
                    _showResult = StartCoroutine(ShowResult());
            }
            else
            {
                if (iapStoreId > 0)
                {
                    ViewManager.ShowConfirmPopup(TranslationService.GetTranslatedText("UI_RecoverSuccess_Title"),
                        TranslationService.GetTranslatedText("UI_RecoverSuccess_Desc"), Character.WilfredCharacterId,
                        new List<Popup.CallBackIndex> {Popup.CallBackIndex.OK});
                }
                else
                { 
                    ViewManager.ShowConfirmPopup(TranslationService.GetTranslatedText("UI_RecoverFail_Title"),
                        TranslationService.GetTranslatedText("UI_RecoverFail_Desc"), Character.WilfredCharacterId,
                        new List<Popup.CallBackIndex> {Popup.CallBackIndex.OK});
                }
            }
        }

        /// <summary>
        /// Shows one gain popup per bundle of each restored store entry, waiting for each popup to
        /// close before showing the next, then tells the IAP controller recovery has finished. For
        /// an entry with 3 bundles the "more follows" flag passed is true, true, false.
        /// </summary>
        private IEnumerator ShowResult()
        {
            while (IapStoreIdQueue.Count > 0)
            {
                var iapStoreId = IapStoreIdQueue.Dequeue();
                var iap = IapDataService.GetIapStore(iapStoreId);
                var maxBundle = iap.BundleDetail.StoreProductBundleCount;
                var finishPopup = false;
                for (var i = 0; i < maxBundle; i++)
                {
                    finishPopup = false;
                    var spb = iap.BundleDetail.GetStoreProductBundle(i);
                    ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_RecoverSuccess_Title"), spb.ProductType, spb.ActualAmount,
                        spb.Icon, i + 1 < maxBundle, index =>
                        {
                            finishPopup = true;
                        });
                    
                    // Polls once per frame until the popup callback sets finishPopup; the flag is
                    // reset before each popup so a callback from an earlier popup cannot skip the
                    // wait.
                    while (!finishPopup)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            IapController.OnRecoverFinished();
        }

        /// <summary>
        /// The back action goes through the same guarded close as the close button.
        /// </summary>
        public override void Back()
        {
            base.Back();
            OnBtnCloseClick();
        }

        /// <summary>
        /// Wipes app data and quits, unless an animation is playing.
        /// </summary>
        public void OnBtnCheatResetGameClick()
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            CheatController.ResetAppData();
                
            Application.Quit();
        }

        /// <summary>
        /// Debug actions picked by the button's index argument, ignored while an animation plays.
        /// Indexes with no branch do nothing.
        /// </summary>
        public void OnBtnCheat(int index)
        {
            if (UIAnimation.IsPlaying)
            {
                return;
            }

            if (index == 1)
            { 
                if(CheatController != null)
                    ViewManager.ShowInputPopup(CheatController.CheatCoin);
            }
            else if (index == 2)
            {
                if(CheatController != null)
                    ViewManager.ShowInputPopup(CheatController.CheatGem);
            }
            else if (index == 4)
            {
                if(CheatController != null)
                    CheatController.ResetAppData();
            }
            else if (index == 3)
            {
                if(CheatController!= null)
                    ViewManager.ShowInputPopup(CheatController.CheatStartRequest);
            }
            else if (index == 5)
            {
                if(CheatController!= null)
                    ViewManager.ShowInputPopup(CheatController.CheatGetPresent);
            }
            else if (index == 6)
            {
                CheatController.CheatTriggerRealThief();
            }
            else if (index == 7)
            {
                
                // Pauses the game's audio while the ad plays and resumes it in the callback
                // whether or not the ad played.
                SoundManager.PauseGame(true, true);
                SC.Resolve<IAdsService>().PlayAd(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey, (played)=>
                {                    
                    SoundManager.PauseGame(false, false);
                }); 
            }
            else if (index == 8)
            {
                LoginToFacebook();
            }
            else if (index == 9)
            {
                SC.Resolve<IFacebookManager>().Logout((success)=>
                {
                    
                });
            }
            else if (index == 10)
            {
                CheatController.CheatResetFBReward();
            }
            else if (index == 11)
            {
                CheatController.UnlockAllCaretakers();
            }
            else if (index == 12)
            {
                CheatController.UnlockAllArtifacts();
            }
            else if (index == 13)
            {
                ViewManager.ShowTestThiefInputPopup();
            }
            else if (index == 14)
            {
                FacebookManager.CheatAddInviteExtraCount();
            }
            else if (index == 15)
            {
                FacebookManager.ResetInvite();
            }
            else if (index == 16)
            {
                CheatController.CheatResetFreeGacha();
            }
            else if (index == 17)
            {
                if(CheatController!= null)
                    ViewManager.ShowInputPopup(CheatController.CheatCash);
            }
            else if (index == 18)
            {
                if(CheatController!= null)
                    ViewManager.ShowInputPopup(CheatController.CheatCaretaker);
            }
            else if (index == 19)
            {
                if(CheatController!= null)
                    Common.RateDone();
            }
            else if (index == 20)
            {
                if(CheatController != null)
                    ViewManager.ShowInputPopup(CheatController.CheatArtifact);
            }
            
        }

        /// <summary>
        /// Opens the login view and refreshes labels whatever the result. The gem reward is granted
        /// only on a successful login and only once, because the stat flag is set before the
        /// currency is added and is checked first on every later login.
        /// </summary>
        void LoginToFacebook()
        {
            ViewManager.GoToFacebookLoginView(success =>
            {
                UpdateTranslateText();
                
                if (success && !LORVAFEN.Controllers.GameLogicController.Instance.StatService.HasGainFBLoginGem())
                {
                    LORVAFEN.Controllers.GameLogicController.Instance.StatService.SetFBLoginGem();
                    LORVAFEN.Controllers.GameLogicController.Instance.UserDataService.GainCurrency(Currency.Gem, LORVAFEN.Controllers.GameLogicController.Instance.GeneralConfigService.FacebookLoginReward);
                    ViewManager.GoToFacebookRewardView();
                }
            });
        }

        /// <summary>
        /// Reports busy for as long as the show or hide animation runs, which matches the guard
        /// used by the button handlers.
        /// </summary>
        public override bool IsBusy()
        {
            return UIAnimation.IsPlaying;
        }
    }
}
