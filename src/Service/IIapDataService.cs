/*
 * Store data contract: IAP ids and store lists, store lookups, purchase success reporting, the
 * starter pack, bundle purchase checks, and coin bases chosen by unlock artifact count or by a
 * long income value.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IIapDataService
    {
        List<int> GetAllIapDataId();
        IapStore GetIapStore(int iapStoreId);
        List<int> GetStoreIapList();
        void PurchaseSuccess(int iapStoreId);
        IStarterPack GetStartPack();
        bool IsBundlePurchased(int iapStoreId);
        ShopCoinBase GetShopCoinBase(int unlockArtifactCount);
        IapCoinBase GetIapCoinBase(long playerIncomeVariable);
        UserIapStore GetUserIapStore(int iapStoreId);
    }
}
