// Stand-in for Melsatra.IAPService.IAPService (the maker's framework) over Unity IAP: there is no store,
// so nothing is paid. A purchase fails (the failure callback runs at once) unless a test's own call to
// the stand-in-only SucceedNextPurchase(productId) has allowed it; restore finds nothing. Products have
// the ids the game asks for and an empty price, so the views show the game data's price.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Melsatra.IAPService
{
    public class IAPService : IIAPService
    {
        // Stand-in only: how many purchases of each product a test has allowed to succeed.
        private static readonly Dictionary<string, int> AllowedPurchases = new Dictionary<string, int>();

        private static int transactionCount;

        private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        private Action<string, string, string> successCB;
        private Action<string, string> failCB;

        /// <summary>Stand-in only (tests): lets the next purchase of productId succeed.</summary>
        public static void SucceedNextPurchase(string productId)
        {
            int count;
            AllowedPurchases.TryGetValue(productId, out count);
            AllowedPurchases[productId] = count + 1;
        }

        /// <summary>Stand-in only (tests): forgets the purchases allowed to succeed.</summary>
        public static void Clear()
        {
            AllowedPurchases.Clear();
        }

        public void Init(List<IIAPItem> items, string androidKey, bool isDebug)
        {
            if (items == null)
            {
                return;
            }

            foreach (IIAPItem item in items)
            {
                this.GetProductByProductId(item.ProductId);
            }
        }

        public void SetSuccessCB(Action<string, string, string> cb)
        {
            this.successCB = cb;
        }

        public void SetFailCB(Action<string, string> cb)
        {
            this.failCB = cb;
        }

        public Product GetProductByProductId(string productId)
        {
            if (productId == null)
            {
                return null;
            }

            Product product;
            if (!this.products.TryGetValue(productId, out product))
            {
                product = new Product(productId, new ProductMetadata(string.Empty));
                this.products[productId] = product;
            }

            return product;
        }

        public void Purchase(string productId)
        {
            int allowed;
            if (productId != null && AllowedPurchases.TryGetValue(productId, out allowed) && allowed > 0)
            {
                if (allowed == 1)
                {
                    AllowedPurchases.Remove(productId);
                }
                else
                {
                    AllowedPurchases[productId] = allowed - 1;
                }

                transactionCount++;
                string transactionId = "local-transaction-" + transactionCount;
                Debug.Log("IAPService (stand-in): purchase of " + productId + " succeeds (" + transactionId + ")");
                if (this.successCB != null)
                {
                    this.successCB(productId, transactionId, "{}");
                }

                return;
            }

            Debug.Log("IAPService (stand-in): purchase of " + productId + " fails: no store in this build");
            if (this.failCB != null)
            {
                this.failCB(productId, "PurchasingUnavailable");
            }
        }

        /// <summary>Nothing was bought, so nothing is restored: the callback gets false.</summary>
        public void RestorePurchases(Action<bool> cb)
        {
            Debug.Log("IAPService (stand-in): restore finds nothing");
            if (cb != null)
            {
                cb(false);
            }
        }
    }
}
