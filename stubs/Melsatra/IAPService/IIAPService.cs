// Stand-in for Melsatra.IAPService.IIAPService (the maker's framework): billing as the game sees it.
// The success callback gets (productId, transactionId, receipt), the failure callback (productId, reason).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Melsatra.IAPService
{
    public interface IIAPService
    {
        void Init(List<IIAPItem> items, string androidKey, bool isDebug);

        void SetSuccessCB(Action<string, string, string> cb);

        void SetFailCB(Action<string, string> cb);

        Product GetProductByProductId(string productId);

        void Purchase(string productId);

        void RestorePurchases(Action<bool> cb);
    }
}
