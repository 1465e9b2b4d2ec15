/*
 * Shows the outcome of a finished auction and lets the player leave or win back coins spent on
 * fakes. OnEnterView fills a reusable pool of result rows from the reward list, records whether
 * any item is fake and sums their purchase prices, then starts a DOTween sequence that reveals
 * each row as real or fake before enabling the buttons. Recover refunds that sum after an ad or a
 * gem payment, and Done plays a shipment sequence before DirectClose returns to the game view. The
 * reveal and leave sequences share the _seq field, and Init must run before entry so the services
 * and currency subscriptions exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Melsatra;
using Melsatra.AdsService;
using LORVAFEN.Controllers;
using LORVAFEN.Managers;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.Views
{
    public class AuctionResultView : DefaultView
    {
        /// <summary>
        /// Parameter key whose value must be a List&lt;IUserAuctionItem&gt;; any other type is
        /// logged as an error and no rows are filled.
        /// </summary>
        public const string RewardListKey = "RewardList";
        //Prefab
        public AuctionResultElementView AuctionResultElementPrefab;

        //UI
        public HUDElementView CoinContainer;
        public HUDElementView GemContainer;
        public UITextBubble TextBubble;
        public Transform Content;
        public UIButton BtnRecover;
        public UIButton BtnDone;
        public HorizontalLayoutGroup ButtonArea;
        public UIAuctioneer UIAuctioneer;
        public UIAnimationClip UIAnimation;

        //View Variable
        public List<AuctionResultElementView> ElementList;
        /// <summary>
        /// True when any entered item is fake; it decides whether Recover becomes enabled and
        /// whether Done first asks for confirmation.
        /// </summary>
        private bool _hasFake;
        private bool _isRecovered;
        /// <summary>
        /// Shared by the reveal and leave sequences; its IsPlaying check makes recovery and leaving
        /// ignore clicks while either is running.
        /// </summary>
        private Sequence _seq;

        //Variable
        private long _fakeArtifactSpentCoin;

        //Service
        private IUserDataService UserDataService { get; set; }
        private IGemRecoveryService GemRecoveryService { get; set; }

        //Controller
        private ITutorialController TutorialController { get; set; }
        private IMuseumUpgradeController MuseumUpgradeController { get; set; }
        private IArtifactController ArtifactController { get; set; }
        private IAchievementController AchievementController { get; set; }

        private IAdsService _AdsService;
        /// <summary>
        /// Resolved lazily; if resolution fails the field stays null and is retried on the next
        /// access.
        /// </summary>
        private IAdsService AdsService
        {
            get
            {
                if (_AdsService == null)
                {
                    SC.TryResolve<IAdsService>(out _AdsService);
                }
                return _AdsService;
            }
        }

        /// <summary>
        /// Takes services from the GameLogicController singleton; ClearDisposables runs first so
        /// calling Init again replaces the two currency subscriptions instead of stacking them.
        /// </summary>
        public override void Init()
        {
            UserDataService = GameLogicController.Instance.UserDataService;
            GemRecoveryService = GameLogicController.Instance.GemRecoveryService;
            TutorialController = GameLogicController.Instance.TutorialController;
            MuseumUpgradeController = GameLogicController.Instance.MuseumUpgradeController;
            ArtifactController = GameLogicController.Instance.ArtifactController;
            AchievementController = GameLogicController.Instance.AchievementController;

            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserCoin, OnCoinChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<IUserDataService, long>(UserDataService, () => UserDataService.UserGem, OnGemChanged));
        }

        public override void OnEnterView(Dictionary<string, object> param = null)
        {
            base.OnEnterView(param);
            // Per-entry state is reset here, but _hasFake is reset only when a reward list is
            // passed.
            _fakeArtifactSpentCoin = 0;
            _isRecovered = false;

            // Without the key the rows and button states from the previous entry are left as they
            // were; only the HUD, texts and animations refresh below.
            if (param != null && param.ContainsKey(RewardListKey))
            {
                _hasFake = false;
                var items = param[RewardListKey] as List<IUserAuctionItem>;
                if (items != null)
                {
                    if (ElementList == null)
                        ElementList = new List<AuctionResultElementView>();
                    // The index outlives the first loop so the second loop hides the leftover
                    // rows, e.g. 3 items and a pool of 5 fill rows 0-2 and hide rows 3-4.
                    var index = 0;
                    for (; index < items.Count; index++)
                    {
                        if (ElementList.Count < index + 1)
                        {
                            var elementView = Instantiate(AuctionResultElementPrefab, Content).GetComponent<AuctionResultElementView>();
                            elementView.Init(OnInfoClicked);
                            ElementList.Add(elementView);
                        }
                        else
                            ElementList[index].gameObject.SetActive(true);

                        ElementList[index].SetData(items[index]);

                        if (items[index].IsFake)
                        {
                            _hasFake = true;
                            _fakeArtifactSpentCoin += items[index].PurchasePrice;
                        }
                    }
                    for (; index < ElementList.Count; index++)
                        ElementList[index].gameObject.SetActive(false);
                }
                else
                    Debug.LogError("Error: Reward List cant be cast to List<IAuctionItem>");

                TextBubble.gameObject.SetActive(true);
                TextBubble.TextBidAmount.text = string.Empty;

                // Both buttons stay disabled until the reveal sequence's OnComplete enables them.
                BtnRecover.SetButtonState(false, UIConfig.UIButtonColor.Grey);
                BtnDone.SetButtonState(false, UIConfig.UIButtonColor.Grey);
            }
            OnCoinChanged();
            OnGemChanged();
            UpdateTranslateText();
            ViewManager.HideAuctionHUD();

            BtnRecover.CanvasGroup.alpha = 1;
            BtnDone.CanvasGroup.alpha = 1;
            // Only visible rows play their show animation, so hidden pool rows are skipped.
            for (int i = 0; i < ElementList.Count; i++)
            {
                if (ElementList[i].isActiveAndEnabled)
                    ElementList[i].UIAnimation.PlayShowAnimation();
            }
            // The item reveal waits until the view's own show animation has finished.
            UIAnimation.PlayShowAnimation(() =>
            {
                PlayUIAnimation();
            });
        }

        public override void OnLeaveView()
        {
            base.OnLeaveView();

            foreach (var uiAuctionResultElement in ElementList)
            {
                uiAuctionResultElement.StopAnimations();
            }
        }

        #region Update Value
        public void OnCoinChanged()
        {
            CoinContainer.SetNumber(UserDataService.UserCoin);
        }
        public void OnGemChanged()
        {
            GemContainer.SetNumber(UserDataService.UserGem);
        }
        #endregion

        #region Recover
        public void OnRecoveryButtonClicked()
        {
            // Ignored while a reveal or leave sequence is playing.
            if (_seq != null && _seq.IsPlaying())
                return;
            // Gem price depends on how many artifacts the player owns and on the coins lost to
            // fakes.
            var gemCost = GemRecoveryService.GetRecoverCoinGemCost(ArtifactController.GetUserOwnedArtifactCount(), _fakeArtifactSpentCoin);
            var amount = Converters.ShortenNumberText(_fakeArtifactSpentCoin);

            var title = TranslationService.GetTranslatedText("UI_RefundCoin_Title");
            var message = TranslationService.GetTranslatedText("UI_RefundCoin_Desc").Replace("[Amount]", amount);
            List<Popup.CallBackIndex> buttonList = new List<Popup.CallBackIndex>();
            // The video option is offered only when an ad is ready in the default zone; the gem
            // option is always offered.
            if (AdsService.HasAds(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey))
                buttonList.Add(Popup.CallBackIndex.Video);
            buttonList.Add(Popup.CallBackIndex.Yes);
            ViewManager.ShowConfirmPopup(title, message, Character.WilfredCharacterId, buttonList, new List<string> { TranslationService.GetTranslatedText("UI_Free"), null }, "Gem", gemCost
                ,(index) =>
            {
                if (index == Popup.CallBackIndex.Video)
                {
                    // Game and sound are paused for the ad and resumed in its callback; coins come
                    // back only if the ad actually played.
                    SoundManager.PauseGame(true, true);
                    AdsService.PlayAd(GameApplicationDetails.CurrentDetails.DefaultAdZoneKey, (played) =>
                    {
                        SoundManager.PauseGame(false, false);
                        if (played)
                            RecoverCoin();
                    });
                }
                else if (index == Popup.CallBackIndex.Yes)
                {
                    // Gems are spent only when affordable; otherwise the not-enough-currency
                    // popup's callback reopens this same flow.
                    if (UserDataService.CanSpend("Gem", gemCost))
                    {
                        UserDataService.Spend("Gem", gemCost, true);
                        RecoverCoin();
                    }
                    else
                    {
                        ViewManager.ShowNotEnoughCurrencyPopup("Gem", UserDataService.GetNeededAmount("Gem", gemCost), (index2) =>
                        {
                            OnRecoveryButtonClicked();
                        });
                    }
                }
            }, "StandIdleFront");
        }
        #endregion

        #region Done
        public void OnDoneButtonClicked()
        {
            // Confirmation is asked only while fakes exist and their coins have not been
            // recovered; choosing Recover there goes through the normal recovery flow.
            if (_hasFake && !_isRecovered)
            {
                var title = TranslationService.GetTranslatedText("UI_AuctionResultLeave_Title");
                var message = TranslationService.GetTranslatedText("UI_AuctionResultLeave_Dialogue");
                var btn1Content = TranslationService.GetTranslatedText("UI_Button_Recover");
                var btn2Content = TranslationService.GetTranslatedText("UI_Button_Leave");

                ViewManager.ShowConfirmPopupWithTargetCharacterAnimation(title, message, Character.WilfredCharacterId,
                    new List<Popup.CallBackIndex> { Popup.CallBackIndex.Recover, Popup.CallBackIndex.Yes },
                    new List<string> {btn1Content, btn2Content}, null, 0,
                    (index) =>
                    {
                        if (index == Popup.CallBackIndex.Yes)
                        {
                            PlayLeaveAnimation();
                        }
                        else if (index == Popup.CallBackIndex.Recover)
                        {
                            OnRecoveryButtonClicked();
                        }
                    }, "StandIdleFront",
                    new List<Popup.CallBackIndex>() {Popup.CallBackIndex.Yes });
            }
            else
                PlayLeaveAnimation();

            // The sound plays right away on either branch, without waiting for the popup's answer.
            SoundManager.Play("LORVAFEN_SFX_GENERAL_OpenPanel", 0f);
        }
        private void PlayLeaveAnimation()
        {
            if (_seq != null && _seq.IsPlaying())
                return;
            // Only visible real items get shipped; with none the view closes at once without the
            // leave transition.
            var itemsToShow = ElementList.Where(x => x.gameObject.activeInHierarchy && x.UserAuctionItem != null && !x.UserAuctionItem.IsFake).ToList();
            if (itemsToShow.Count == 0)
            {
                OnClose(false);
                return;
            }

            TextBubble.gameObject.SetActive(true);
            TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText("AuctionBeginShipmentMessage");

            foreach (var element in itemsToShow)
                element.StopAnimations();

            // Timeline: buttons fade and drop over 0.33s, then each row starts 0.133s after the
            // previous one, hopping up 20 in 0.1s, dropping 30 in 0.4s while its cost fades, with
            // shipment at +0.4s; with 3 rows the close fires at 0.33 + 3*0.133 + 4 = 4.729s.
            var currentTime = 0f;
            _seq = DOTween.Sequence();
            _seq.Insert(0, BtnRecover.CanvasGroup.DOFade(0, 0.33f));
            _seq.Insert(0, BtnDone.CanvasGroup.DOFade(0, 0.33f));
            _seq.Insert(0, BtnRecover.transform.DOLocalMoveY((BtnRecover.transform.localPosition.y - 30), 0.33f));
            _seq.Insert(0, BtnDone.transform.DOLocalMoveY((BtnRecover.transform.localPosition.y - 30), 0.33f));
            currentTime += 0.33f;
            // Every pooled row is animated, including hidden and fake ones; the callback checks
            // again so only active real rows play the shipment effect and sound.
            foreach (var element in ElementList)
            {
                _seq.Insert(currentTime, element.transform.DOLocalMoveY(element.transform.localPosition.y + 20, 0.1f));
                _seq.Insert(currentTime + 0.1f, element.transform.DOLocalMoveY(element.transform.localPosition.y - 30, .4f));
                _seq.Insert(currentTime + 0.1f, element.CoinCostContainer.DOFade(0, .4f));
                _seq.InsertCallback(currentTime + 0.4f, () =>
                {
                    if (element.gameObject.activeSelf && element.UserAuctionItem != null && !element.UserAuctionItem.IsFake)
                    {
                        element.PlayShipmentAnimation();
                        SoundManager.Play("LORVAFEN_SFX_AUCTION_ArtifactBox", 0f);
                    }
                });
                currentTime += 0.133f;
            }
            currentTime += 4;
            _seq.InsertCallback(currentTime, () => OnClose(true));
            _seq.Play();
        }
        /// <summary>
        /// With doLeaveAnimation the leave-auction transition plays first and DirectClose runs from
        /// its callback; otherwise the view closes immediately.
        /// </summary>
        private void OnClose(bool doLeaveAnimation = true)
        {
            if (doLeaveAnimation)
            {
                ViewManager.ShowLeaveAuctionAnimation(() =>
                {
                    DirectClose();
                }, 1);
            }
            else
            {
                DirectClose();
            }
        }
        private void DirectClose()
        {
            // Subscriptions end here, so Init must run again before the next entry to keep the HUD
            // updating.
            ClearDisposables();
            ViewManager.GoToGameView();
            // Leaving this view for the first time marks the auction tutorial as finished.
            if (!TutorialController.IsTutorialFinished(TutorialFlag.Auction))
            {
                TutorialController.FinishTutorial(TutorialFlag.Auction);
            }
            // Each row's item data is cleared after leaving.
            foreach (var element in ElementList)
            {
                element.SetData(null);
            }
        }
        #endregion

        #region Animation => List Animation
        public void PlayUIAnimation()
        {
            // A running sequence is killed so two reveals never overlap.
            if (_seq != null && _seq.IsPlaying())
            {
                _seq.Kill();
            }
            _seq = DOTween.Sequence();
            // Deferred LINQ query; it is evaluated again by Count() and by the foreach.
            var items = ElementList.Where(x => x.isActiveAndEnabled);
            // With no visible rows the auctioneer sweats and a no-result message shows; the
            // sequence is still played so its completion handler can enable the buttons.
            if (items.Count() == 0)
            {
                UIAuctioneer.PlayAnimation("AuctioneerSweat");
                TextBubble.gameObject.SetActive(true);
                TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText("AuctionResultNoneMessage");
            }
            else
            {
                // Timing: 0.5s, the check message, 1.5s, then per row 0.5s, the reveal and 1s;
                // e.g. 3 rows take 2 + 3*1.5 = 6.5s before the buttons enable.
                _seq.AppendInterval(0.5f);
                _seq.AppendCallback(() =>
                {
                    TextBubble.gameObject.SetActive(true);
                    TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText("AuctionResultCheckMessage");
                });
                _seq.AppendInterval(1.5f);
                foreach (var element in items)
                {
                    if (element.isActiveAndEnabled)
                    {
                        // IsFake is read while the sequence is built and captured for the
                        // callback.
                        var isFake = element.UserAuctionItem.IsFake;
                        _seq.AppendInterval(0.5f);
                        _seq.AppendCallback(() =>
                        {
                            if (isFake)
                            {
                                UIAuctioneer.PlayAnimation("AuctioneerAngry1");
                                element.PlayFakeAnimation();
                                TextBubble.gameObject.SetActive(true);
                                TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText("AuctionResultFakeMessage");
                                element.BtnInfo.gameObject.SetActive(false);
                                SoundManager.Play("LORVAFEN_SFX_AUCTION_ArtifactFake", 0f);
                            }
                            else
                            {
                                UIAuctioneer.PlayAnimation("AuctioneerHappy1");
                                element.PlayRealAnimation();
                                TextBubble.gameObject.SetActive(true);
                                TextBubble.TextBidAmount.text = TranslationService.GetTranslatedText("AuctionResultRealMessage");
                                element.BtnInfo.gameObject.SetActive(false);
                                SoundManager.Play("LORVAFEN_SFX_AUCTION_ArtifactReal", 0f);
                                // Each real reveal pushes the current owned-artifact count to the
                                // artifact-amount achievement.
                                AchievementController.UpdateAchievementAmount(AchievementType.ArtifactAmount, ArtifactController.GetUserOwnedArtifactCount());
                            }
                        });
                        _seq.AppendInterval(1f);
                    }
                }
            }
            _seq.OnComplete(() =>
            {
                // Recover becomes enabled in blue only when a fake exists; otherwise it stays
                // disabled, with green passed as its color.
                BtnRecover.SetButtonState(_hasFake, _hasFake ? UIConfig.UIButtonColor.Blue : UIConfig.UIButtonColor.Green);
                BtnDone.SetButtonState(true, UIConfig.UIButtonColor.Green);
            });
            _seq.Play();
        }
        #endregion

        #region Recover Coin
        /// <summary>
        /// Setting _isRecovered stops Done from prompting, and disabling the button prevents a
        /// second refund in the same entry.
        /// </summary>
        public void RecoverCoin()
        {
            _isRecovered = true;

            BtnRecover.SetButtonState(false, UIConfig.UIButtonColor.Grey);
            
            ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_RefundCoin_Title"), "Coin", _fakeArtifactSpentCoin);
            // The refunded amount is the full coin price of the fakes, the same value shown in the
            // gain popup above.
            UserDataService.GainCurrency(Currency.Coin, _fakeArtifactSpentCoin);
        }
        #endregion

        #region Popup
        //Info
        public void OnInfoClicked(AuctionResultElementView element)
        {
            // Only "Artifact" items open a popup; other item types do nothing.
            switch (element.UserAuctionItem.AuctionItemType)
            {
                case "Artifact":
                    // This view is hidden while the popup is open and shown again by
                    // OnArtifactFakePopupClosed, whatever button closed it.
                    gameObject.SetActive(false);
                    // AuctionItemValue is cast to int before being passed to the popup.
                    ViewManager.ShowArtifactFakePopup((int)element.UserAuctionItem.AuctionItemValue, OnArtifactFakePopupClosed);
                    break;
                default:
                    break;
            }
        }

        public void OnArtifactFakePopupClosed(Popup.CallBackIndex index)
        {
            gameObject.SetActive(true);
        }
        #endregion
    }
}
