/*
 * Manages the in-app purchase store: it recomputes coin amounts for store entries from owned
 * artifact income, runs purchases and their result popups, picks purchase recommendations for a
 * currency shortfall, and tracks one time-limited starter pack. The constructor subscribes to
 * artifact, income and museum upgrade triggers, so coin amounts are recomputed whenever those
 * fire, and it also computes them once up front. CheckLoadStarterPack chooses the current starter
 * pack. ProgressTime counts that pack down each frame, and ProcessOfflineTime counts down every
 * shown pack for time spent away. Clearing the current pack raises a CurrentStarterPack property
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melsatra.Data;
using LORVAFEN.Models;
using LORVAFEN.Service;
using static LORVAFEN.Views.Popup;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class IapController : Disposable, IIapController, INotifyPropertyChanged
    {
        /// <summary>
        /// Position of the next bundle item to show in the chain of purchase success popups; it is
        /// reset to 0 on each successful purchase.
        /// </summary>
        int _popupBundleIndex;
        /// <summary>
        /// Store entry of the latest successful purchase, read by OnPurchaseSuccessPopupClosed as
        /// it walks through the bundle contents.
        /// </summary>
        IapStore _lastPurchaseIapStore;
        IIapManager IapManager { get; set; }
        IIapDataService IapDataService { get; set; }
        IViewManager ViewManager { get; set; }
        ITranslationService TranslationService { get; set; }
        IArtifactController ArtifactController { get; set; }
        IIncomeController IncomeController { get; set; }
        IMuseumUpgradeController MuseumUpgradeController { get; set; }
        ICaretakerController CaretakerController { get; set; }
        /// <summary>
        /// Starter pack currently offered, or null when none is running; it is cleared when its
        /// time runs out, when it is bought, or when recovery finds it purchased.
        /// </summary>
        UserIapStore _currentStarterPack;
        public IStarterPack CurrentStarterPack
        {
            get
            {
                return _currentStarterPack;
            }
        }
        /// <summary>
        /// Time.time reference that ProgressTime uses to limit how often the starter pack is saved.
        /// </summary>
        float _lastSaveTime; 

        public event PropertyChangedEventHandler PropertyChanged;

        public IapController(IIapManager iapManager, IIapDataService iapDataService, IViewManager viewManager, ITranslationService translationService, IArtifactController artifactController,
                             IIncomeController incomeController, IMuseumUpgradeController museumUpgradeController, ICaretakerController caretakerController)
        {
            IapManager = iapManager;
            IapDataService = iapDataService;
            ViewManager = viewManager;
            TranslationService = translationService;
            ArtifactController = artifactController;
            IncomeController = incomeController;
            MuseumUpgradeController = museumUpgradeController;
            CaretakerController = caretakerController;
            // The weak subscriptions are registered as disposables, so they are released together
            // with this controller.
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(ArtifactController, () => ArtifactController.TriggerGainArtifact, UpdateStoreCoinAmounts));
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(this.IncomeController, () => IncomeController.TriggerIncomeUpdated, UpdateStoreCoinAmounts));
            AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(MuseumUpgradeController, () => MuseumUpgradeController.TriggerMuseumUpgraded, OnMuseumUpgraded));
            // Computes amounts once so they are valid before any trigger fires.
            UpdateStoreCoinAmounts();
            _lastSaveTime = Time.time;
        }

        #region IIapController
        /// <summary>
        /// Subtracts the offline duration from each starter pack that has been shown, still has
        /// time left and is not purchased, clamping at zero. Only a pack that runs out is saved
        /// here; packs with time left change only in memory. For example, 300 remaining and 500
        /// offline gives -200, which is stored as 0.
        /// </summary>
        public void ProcessOfflineTime(float timeDiffInSec)
        {
            // Starter packs are non-consumable bundles with a positive StarterPackOrder, sorted
            // with the lowest order first.
            var listStarterPack = GetIapStoreList()
                                          .Where(x => x.IsNonConsumable && x.IsBundle() && x.StarterPackOrder > 0)
                                          .OrderBy(x => x.StarterPackOrder)
                                          .ToList();
            foreach (var starterPack in listStarterPack)
            {
                var userStarterPack = IapDataService.GetUserIapStore(starterPack.IapStoreId);
                if (userStarterPack != null && userStarterPack.IsShownToUser && userStarterPack.RemainTime > 0 && !userStarterPack.Purchased)
                {
                    userStarterPack.RemainTime -= timeDiffInSec;
                    if (userStarterPack.RemainTime < 0)
                    {
                        userStarterPack.RemainTime = 0;
                        userStarterPack.Save();
                    }
                }
            }
            // Restarts the save reference so ProgressTime does not save right away.
            _lastSaveTime = Time.time;
        }
        /// <summary>
        /// Counts the current starter pack down by the frame delta. At zero it is saved, cleared
        /// and a change is raised. Otherwise it is saved only when at least one second of Time.time
        /// has passed since _lastSaveTime.
        /// </summary>
        public void ProgressTime(float deltaTime)
        {
            if (_currentStarterPack != null)
            {
                bool bShouldSave = Time.time - _lastSaveTime >= 1.0f;
                if (bShouldSave)
                    _lastSaveTime++;
                _currentStarterPack.RemainTime -= deltaTime;
                if (_currentStarterPack.RemainTime <= 0)
                {
                    _currentStarterPack.RemainTime = 0;
                    _currentStarterPack.Save();
                    _currentStarterPack = null;
                    this.RaisePropertyChanged("CurrentStarterPack", PropertyChanged);
                }
                else if (bShouldSave)
                {
                    _currentStarterPack.Save();
                }
            }
        }
        /// <summary>
        /// Recomputes coin amounts only when the trigger reports the museum-level upgrade type;
        /// other upgrade types are ignored.
        /// </summary>
        public void OnMuseumUpgraded()
        {
            if (MuseumUpgradeController.TriggerMuseumUpgraded == MuseumUpgradeType.MuseumUpgradeId)
            {
                UpdateStoreCoinAmounts();
            }
        }
        /// <summary>
        /// Default click: shows the result popup and passes no callback.
        /// </summary>
        public void OnStoreItemClick(int id)
        {
            OnStoreItemClick(id, true, null);
        }
        /// <summary>
        /// Starts the purchase through IapManager. The completion callback runs in this order: the
        /// caller's callback, then the result popup, then clearing the starter pack if it was the
        /// one bought.
        /// </summary>
        public void OnStoreItemClick(int id, bool showPurchasePopup, Action<bool> cb)
        {
            IapManager.Purchase(id, (iapStoreId, success) =>
            {
                if (cb != null)
                {
                    cb(success);
                }
                if (showPurchasePopup)
                {
                    // When the manager reports 0 as the store id, the clicked id is used for the
                    // popup instead.
                    int showPopupId = iapStoreId == 0 ? id : iapStoreId;
                    ShowPurchasePopup(showPopupId, success);
                }
                // Compares against the clicked id, not the reported one.
                if (success && CurrentStarterPack != null && CurrentStarterPack.IapStoreId == id)
                {
                    _currentStarterPack = null;
                    this.RaisePropertyChanged("CurrentStarterPack", PropertyChanged);
                }
            });
        }

        /// <summary>
        /// On success, a bundle shows its contents one popup per item through
        /// OnPurchaseSuccessPopupClosed, while a single item shows one gain popup with the icon
        /// name "icon_shop_{id}", for example icon_shop_12. On failure, an alert uses the same
        /// translated text as both title and message, and closing it does nothing.
        /// </summary>
        void ShowPurchasePopup(int iapStoreId, bool success)
        {
            if (success)
            {
                _popupBundleIndex = 0;
                _lastPurchaseIapStore = IapDataService.GetIapStore(iapStoreId);

                if (_lastPurchaseIapStore != null)
                {
                    if (_lastPurchaseIapStore.IsBundle())
                    {
                        // Calling the close handler directly starts the chain at index 0 before
                        // any popup has been shown.
                        OnPurchaseSuccessPopupClosed(CallBackIndex.None);
                    }
                    else
                    {
                        ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_PurchaseSuccessful"), _lastPurchaseIapStore.ProductType
                            , _lastPurchaseIapStore.ActualAmount, string.Format("icon_shop_{0}", iapStoreId), false, OnPurchaseSuccessPopupClosed);
                    }
                }
            }
            else
            {
                ViewManager.ShowAlertPopup(TranslationService.GetTranslatedText("UI_PurchaseFail"), TranslationService.GetTranslatedText("UI_PurchaseFail"), AlertPopup.AlertType.AlertFail, (cbIndex) =>
                {
                });
            }
        }

        /// <summary>
        /// Shows the popup for bundle item _popupBundleIndex and passes itself as the close
        /// callback, so each closed popup opens the next item until the index reaches the bundle
        /// item count. For a single-item purchase the IsBundle check fails, so closing its popup
        /// ends the chain here.
        /// </summary>
        void OnPurchaseSuccessPopupClosed(CallBackIndex obj)
        {
            if (_lastPurchaseIapStore != null && _lastPurchaseIapStore.IsBundle() && _popupBundleIndex < _lastPurchaseIapStore.BundleDetail.StoreProductBundleCount)
            {
                var storeProductBundle = _lastPurchaseIapStore.BundleDetail.GetStoreProductBundle(_popupBundleIndex);
                // For caretaker items, ActualAmount is used as the caretaker id to look up the
                // user's caretaker for the gacha result popup.
                if (storeProductBundle.ProductType == "Caretaker")
                {
                    var caretaker = CaretakerController.GetUserCaretaker((int)storeProductBundle.ActualAmount);
                    ViewManager.GoToGachaResultPopup(new GachaItem() { CaretakerId = caretaker.CaretakerId, Rarity = caretaker.Rarity }, OnPurchaseSuccessPopupClosed);    
                }
                else
                {
                    ViewManager.ShowGainItemPopup(TranslationService.GetTranslatedText("UI_PurchaseSuccessful"), storeProductBundle.ProductType
                        , storeProductBundle.ActualAmount, storeProductBundle.Icon, (_popupBundleIndex < _lastPurchaseIapStore.BundleDetail.StoreProductBundleCount - 1), OnPurchaseSuccessPopupClosed);
                }
                // The index is advanced after the popup is opened, so the close callback that
                // fires later reads the next index.
                _popupBundleIndex++;
            }
        }

        /// <summary>
        /// Resolves each id in the data service's store list to its store entry.
        /// </summary>
        public List<IIapStore> GetIapStoreList()
        {
            return IapDataService.GetStoreIapList().Select(x => (IIapStore)IapDataService.GetIapStore(x)).ToList();
        }
        /// <summary>
        /// Returns up to two non-bundle items of the given currency near the needed amount, with
        /// one displayed bundle entry appended as the last element.
        /// </summary>
        public List<IIapStore> GetIapRecommendationList(string currency, long neededAmount)
        {
            var listIapStoreData = IapDataService.GetStoreIapList();
            var list = listIapStoreData.Select(x => IapDataService.GetIapStore(x)).Where(x => !x.IsBundle() && x.ProductType == currency).OrderBy(x => x.ActualAmount).ToList();
            // Trims the ascending list down to two entries: the cheapest is dropped while it is
            // below neededAmount, otherwise the largest is dropped. With amounts 100, 500, 1000,
            // 5000 and a need of 600, it drops 100 and then 500, leaving 1000 and 5000. With a
            // need of 50, it drops 5000 and then 1000.
            while (list.Count > 2)
            {
                if (list[0].ActualAmount < neededAmount)
                {
                    list.RemoveAt(0);
                }
                else
                {
                    list.RemoveAt(list.Count - 1);
                }
            }
            IapStore additionalRecommendationBundle = null;
            long currencyNeeded = 0;
            List<IapStore> iapStoreBundleList = listIapStoreData.Select(x => IapDataService.GetIapStore(x)).Where(x=>x.IsBundle() && x.IsStoreDisplay).ToList();
            // currencyNeeded stays 0 through this loop. So with a positive neededAmount, any
            // displayed bundle holding a positive amount of the currency qualifies, and the last
            // such bundle in store order is kept.
            foreach (var iapStore in iapStoreBundleList)
            {
                var length = iapStore.BundleDetail.StoreProductBundleCount;
                for (int i = 0; i < length; i++)
                {
                    var storeProductBundle = iapStore.BundleDetail.GetStoreProductBundle(i);
                    if (storeProductBundle.ProductType == currency)
                    {
                        if (currencyNeeded >= neededAmount)
                        {
                            if (storeProductBundle.ActualAmount < currencyNeeded)
                            {
                                additionalRecommendationBundle = iapStore;
                            }
                        }
                        else
                        {
                            if (storeProductBundle.ActualAmount > currencyNeeded)
                            {
                                additionalRecommendationBundle = iapStore;
                            }
                        }
                    }
                }
            }
            // Appended even when no bundle matched, so the last element can be null.
            list.Add(additionalRecommendationBundle);

            return list.Select(x=>(IIapStore)x).ToList();
        }
        /// <summary>
        /// Sums the income per second of the highest-earning owned artifacts, taking as many
        /// artifacts as there are unlocked map artifacts. For example, 3 unlocked and owned incomes
        /// of 50, 40, 10 and 5 give 100. The data service turns that sum into a base coin value;
        /// each coin entry and coin bundle item then gets base × ScaleFactor, and every other
        /// product gets its configured Amount.
        /// </summary>
        public void UpdateStoreCoinAmounts()
        {
            long totalValuableIncome = 0;
            var countUnlockUserMapArtifact = ArtifactController.GetUserMapArtifactList().Count(x => x.IsUnlocked);
            var listOfValuableUserArtifact = ArtifactController.GetUserArtifactList().Where(x => x.IsOwned).OrderByDescending(x => x.IncomePerSecond).ToList();
            for (int i = 0; i < countUnlockUserMapArtifact && i < listOfValuableUserArtifact.Count; ++i)
            {
                totalValuableIncome += listOfValuableUserArtifact[i].IncomePerSecond;
            }
            var baseIapCoin = IapDataService.GetIapCoinBase(totalValuableIncome);
            var iapStoreList = IapDataService.GetStoreIapList();
            foreach (var item in iapStoreList)
            {
                var iapStore = IapDataService.GetIapStore(item);
                if (iapStore.ProductType == "Coin")
                {
                    iapStore.ActualAmount = CalculateIapCoinAmount(baseIapCoin.BaseIapCoin, iapStore.ScaleFactor);
                }
                else
                {
                    iapStore.ActualAmount = iapStore.Amount;
                }
                if (iapStore.IsBundle())
                {
                    for (int i = 0; i < iapStore.BundleDetail.StoreProductBundleCount; ++i)
                    {
                        var iapStoreBundle = iapStore.BundleDetail.GetStoreProductBundle(i);
                        if (iapStoreBundle.ProductType == "Coin")
                        {
                            iapStoreBundle.ActualAmount = CalculateIapCoinAmount(baseIapCoin.BaseIapCoin, iapStoreBundle.ScaleFactor);
                        }
                        else
                        {
                            iapStoreBundle.ActualAmount = iapStoreBundle.Amount;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For example, a base of 200 and a scale of 5 gives 1000.
        /// </summary>
        public long CalculateIapCoinAmount(long baseIapCoin, int scaleFactor)
        {
            return baseIapCoin * scaleFactor;
        }
        /// <summary>
        /// Clears the current pack, then picks the first starter pack in order that qualifies. A
        /// pack that was never shown and not purchased gets its timer set to BundleDuration, is
        /// marked shown and is saved. A pack that was shown, has time left and is not purchased is
        /// picked as it is. A change is raised only when a pack is picked; if none qualifies, the
        /// pack stays null without a notification.
        /// </summary>
        public void CheckLoadStarterPack()
        {
            _currentStarterPack = null;
            var listStarterPack = GetIapStoreList()
                                   .Where(x => x.IsNonConsumable && x.IsBundle() && x.StarterPackOrder > 0)
                                   .OrderBy(x => x.StarterPackOrder)
                                   .ToList();
            foreach (var starterPack in listStarterPack)
            {
                var userStarterPack = IapDataService.GetUserIapStore(starterPack.IapStoreId);
                if (userStarterPack != null)
                {
                    if (!userStarterPack.IsShownToUser && !userStarterPack.Purchased)
                    {
                        userStarterPack.RemainTime = starterPack.BundleDuration;
                        userStarterPack.IsShownToUser = true;
                        userStarterPack.Save();
                        _currentStarterPack = userStarterPack;
                        this.RaisePropertyChanged("CurrentStarterPack", PropertyChanged);
                        break;
                    }
                    else if (userStarterPack.RemainTime > 0 && !userStarterPack.Purchased)
                    {
                        _currentStarterPack = userStarterPack;
                        this.RaisePropertyChanged("CurrentStarterPack", PropertyChanged);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// After purchase recovery, drops the current pack if it is now marked purchased.
        /// </summary>
        public void OnRecoverFinished()
        {
            if (CurrentStarterPack != null && CurrentStarterPack.Purchased)
            {
                _currentStarterPack = null;
                this.RaisePropertyChanged("CurrentStarterPack", PropertyChanged);
            }
        }
        #endregion IIapController
    }
}
