/*
 * Mailbox popup. On show it clears old rows, starts the animated loading label and asks the mail
 * service for the mail list, then builds one pooled row per mail when the reply arrives. Clicking
 * a row asks the service to remove that mail. On reply, the first reward, if there is one, is
 * granted through the matching controller or as currency and shown in a gain-item popup, and the
 * row is returned to the pool either way. Rows come from and go back to CacheManager under one key
 * and are reset before caching.
 */
using System.Collections;
using System.Collections.Generic;
using LORVAFEN.Controllers;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class MailBoxPopup : Popup
    {
        public const string BlockParamKey = "block";
        private const int MaxDot = 3;
        /// <summary>
        /// Used only as the denominator of the count label; the list itself is not capped here.
        /// </summary>
        private const int MaxMailCount = 30;
        private const string MailBoxElementViewCacheKey = "MailBoxElementView";

        public MailBoxElementView MailBoxElementViewPrefab;
        public TitleContainer TitleContainer;
        public Transform Content;
        public LORVAFENScrollRect ScrollRect;
        public UIAnimationClip UIAnimation;
        public Text TextMailCount;
        public Text TextLoading;
        public GameObject LoadingImageContainer;

        private List<MailBoxElementView> ElementList { get; set; }
        private Melsatra.MailService.IMailService MailService { get; set; }
        private Service.IUserDataService UserDataService { get; set; }
        private ICaretakerController CaretakerController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IDecorationController DecorationController { get; set; }
        
        private Coroutine _loadingCoroutine = null;

        public override void Init()
        {
            MailService = Controllers.GameLogicController.Instance.MailService;
            UserDataService = Controllers.GameLogicController.Instance.UserDataService;
            CaretakerController = Controllers.GameLogicController.Instance.CaretakerController;
            ArtifactController = Controllers.GameLogicController.Instance.ArtifactController;
            DecorationController = Controllers.GameLogicController.Instance.DecorationController;
            ElementList = new List<MailBoxElementView>();
        }

        /// <summary>
        /// Old rows are cleared before the request, which is why the reply appends with clearList
        /// false.
        /// </summary>
        public override void ShowPopup(Dictionary<string, object> param = null)
        {
            StartLoading();

            ClearElementList();

            UpdateTranslateText();
            ScrollRect.SetScrollToTop();
            this.UIAnimation.PlayShowAnimation();
            GameLogicController.Instance.MailService.GetMailList(mailInfoList =>
            {
                StopLoading();

                UpdateMailList(mailInfoList, false);
                UpdateTranslateText();
            });
        }

        private void UpdateMailCount()
        {
            // For 12 rows the label reads "12 / 30".
            TextMailCount.text = string.Format("{0} / {1}", ElementList.Count, MaxMailCount);
        }

        private void UpdateMailList(List<Melsatra.MailService.MailInfo> mailInfoList, bool clearList = true)
        {
            if (clearList)
                ClearElementList();

            for (int i = 0; i < mailInfoList.Count; ++i)
            {
                MailBoxElementView element = GetMailBoxElementView();
                // Passing false keeps the row's local layout values when it moves under Content.
                element.transform.SetParent(Content.transform, false);
                element.Init(mailInfoList[i], OnElementClickedCB);

                ElementList.Add(element);
            }
            UpdateMailCount();
        }

        private IEnumerator Loading()
        {
            int index = 0;
            TextLoading.text = TranslationService.GetTranslatedText("UI_MailBox_Loading");
            // The dots cycle every half second: none at first, then one, two, three, and back to
            // none once index passes MaxDot.
            while (true)
            {
                yield return new WaitForSeconds(.5f);
                index++;
                if (index > MaxDot)
                {
                    index = 0;
                }
                TextLoading.text = TranslationService.GetTranslatedText("UI_MailBox_Loading");
                for (int i = 0; i < index; i++)
                {
                    TextLoading.text += ".";
                }
            }
        }

        private void StartLoading()
        {
            LoadingImageContainer.gameObject.SetActive(true);
            _loadingCoroutine = StartCoroutine(Loading());
        }

        private void StopLoading()
        {
            LoadingImageContainer.gameObject.SetActive(false);
            // StopCoroutine is skipped when no loading coroutine was started.
            if (_loadingCoroutine != null)
            {
                StopCoroutine(_loadingCoroutine);
            }
            _loadingCoroutine = null;
        }

        private void ClearElementList()
        {
            for (int i = 0; i < ElementList.Count; ++i)
            {
                // Each row is reset before pooling, so a reused row carries no old mail and its
                // MailId reads 0.
                ElementList[i].ResetElement();
                CacheMailBoxElementView(ElementList[i]);
            }
            ElementList.Clear();
        }

        private MailBoxElementView GetMailBoxElementView()
        {
            GameObject gameObject = this.CacheManager.GetGameObject(MailBoxElementViewCacheKey);
            if (gameObject == null)
            {
                // New rows are created under Content; UpdateMailList sets the parent again for
                // pooled rows.
                gameObject = Instantiate(MailBoxElementViewPrefab.gameObject, Content);
            }
            return gameObject.GetComponent<MailBoxElementView>();
        }

        private void CacheMailBoxElementView(MailBoxElementView element)
        {
            this.CacheManager.CacheGameObject(MailBoxElementViewCacheKey, element.gameObject);
        }

        private void OnElementClickedCB(MailBoxElementView element)
        {
            // Clicks are ignored while the show or hide animation runs.
            if (this.UIAnimation.IsPlaying)
                return;
            
            StartLoading();
            
            MailService.RemoveMail(element.MailId, (resultInfo) => {
                if (resultInfo != null)
                {
                    Melsatra.MailService.MailRewardInfo rewardInfo = null;
                    // Only the first entry in RewardList is granted and shown; when the list is
                    // empty, nothing is granted.
                    if (resultInfo.RewardList.Count > 0)
                    {
                        rewardInfo = resultInfo.RewardList[0];
                        // "Caretaker", "Decoration" and "Artifact" unlock or grant by id, so
                        // RewardValue is cast to int; any other type string is converted to a
                        // currency and added as an amount.
                        switch (rewardInfo.RewardType)
                        {
                            case "Caretaker":
                                CaretakerController.UnlockCaretaker((int)rewardInfo.RewardValue);
                                break;
                            case "Decoration":
                                DecorationController.UnlockDecoration((int)rewardInfo.RewardValue);
                                break;
                            case "Artifact":
                                ArtifactController.GainArtifact((int)rewardInfo.RewardValue);
                                break;
                            default:
                                UserDataService.GainCurrency(Common.GetCurrencyByString(rewardInfo.RewardType), rewardInfo.RewardValue);
                                break;
                        }
                        // A null or empty icon is passed as string.Empty; the index callback does
                        // nothing.
                        this.ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_MailBox_ReceivedMail"), rewardInfo.RewardType,
                                                           rewardInfo.RewardValue, string.IsNullOrEmpty(rewardInfo.RewardIcon) ? string.Empty : rewardInfo.RewardIcon, false, (index) => {});
                    }
                }

                // This also runs when resultInfo is null, so in both cases the row leaves the list
                // and the count.
                ElementList.Remove(element);
                element.ResetElement();
                CacheMailBoxElementView(element);
                UpdateMailCount();
                StopLoading();
            });
        }

        #region Button Click Callback

        public void OnCrossButtonClicked()
        {
            if (this.UIAnimation.IsPlaying)
                return;
            this.UIAnimation.PlayHideAnimation(() =>
            {
                ClosePopup(Popup.CallBackIndex.None);
            });
        }

        /// <summary>
        /// Back closes the popup like the cross button, after the base handling.
        /// </summary>
        public override void Back()
        {
            base.Back();
            OnCrossButtonClicked();
        }

        #endregion

        public override void UpdateTranslateText()
        {
            base.UpdateTranslateText();
            TitleContainer.SetText(TranslationService.GetTranslatedText("UI_MailBox_Title"));
        }

        public void OnScrollValueChanged()
        {
        }
    }
}
