/*
 * Declares in-app store handling: the store list, recommendations for a currency and needed
 * amount, item clicks with an optional popup and callback, a recovery hook, and the current
 * starter pack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IIapController : INotifyPropertyChanged
    {
        IStarterPack CurrentStarterPack { get; }

        List<IIapStore> GetIapStoreList();
        List<IIapStore> GetIapRecommendationList(string currency, long neededAmount);
        void OnStoreItemClick(int id);
        void OnStoreItemClick(int id, bool showPurchasePopup, Action<bool> cb);
        void OnRecoverFinished();
    }
}
