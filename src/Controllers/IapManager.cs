/*
 * Connects the game's store data to an in-app purchase service. Init registers every store entry
 * that is a real purchase as a product and keeps a SKU-to-store-id map, so the service's
 * product-id callbacks can be turned back into store ids. Purchase and Restore keep one caller
 * callback, which IapSuccess and IapFail call with the store id and whether the purchase was
 * granted. Init must run first, because it sets up the service's success and failure callbacks.
 */
using System.Collections.Generic;

public class IapManager : IIapManager {
	private Melsatra.IAPService.IIAPService _iapService;
	private LORVAFEN.Service.IIapDataService _dataService;
	private Melsatra.TrackEventService.ITrackEventService _trackEventService;
	private AppsFlyerService _appsFlyerService;

	/// <summary>
	/// Filled only in Init. Keys are SKUs, which also serve as product ids, and values are store
	/// ids. If a SKU repeats, the last store id wins.
	/// </summary>
	private Dictionary<string, int> _skuToStoreIdDictionary;
	private Dictionary<string, int> SkuToStoreIdDictionary{ get { if (_skuToStoreIdDictionary == null) { _skuToStoreIdDictionary = new Dictionary<string, int>(); } return _skuToStoreIdDictionary;}}

	/// <summary>
	/// The manager holds one callback. Each Purchase or Restore call replaces the one before it, so
	/// only the latest caller hears results.
	/// </summary>
	private System.Action<int, bool> _cb;

	public void Init(Melsatra.IAPService.IIAPService iapService, LORVAFEN.Service.IIapDataService iapDataService, Melsatra.TrackEventService.ITrackEventService tes, AppsFlyerService appsFlyerService) {
		_iapService = iapService;
		_dataService = iapDataService;
		_trackEventService = tes;
		_appsFlyerService = appsFlyerService;

		var iapStoreIds = _dataService.GetAllIapDataId();
		var iapItems = new List<Melsatra.IAPService.IIAPItem>();
		for (var i = 0; i < iapStoreIds.Count; i++) {
			var iapStore = _dataService.GetIapStore(iapStoreIds[i]);
			if (iapStore != null && iapStore.IsIapPurchase()) {
				var iapItem = new Melsatra.IAPService.IAPItem();
				iapItem.ProductId = iapStore.Sku;
				iapItem.GoogleSku = iapStore.Sku;
				iapItem.Type = iapStore.IsNonConsumable ? Melsatra.IAPService.IAPType.NonConsumable : Melsatra.IAPService.IAPType.Consumable;
				iapItems.Add(iapItem);
				SkuToStoreIdDictionary[iapStore.Sku] = iapStore.IapStoreId;
			}
		}
		_iapService.Init(iapItems, GameApplicationDetails.CurrentDetails.AndroidIapKey, GameApplicationDetails.CurrentDetails.EnableCheat);
		_iapService.SetSuccessCB(IapSuccess);
		_iapService.SetFailCB(IapFail);
	}

	public void IapSuccess(string productId, string transactionId, string receipt) {
		// productId must be a SKU registered in Init, or the dictionary indexer throws
		// KeyNotFoundException.
		var iapStoreId = SkuToStoreIdDictionary[productId];
		var iapStore = _dataService.GetIapStore(iapStoreId);
		// A bundle that is already owned is reported as not granted and PurchaseSuccess is
		// skipped, so its contents are not given twice. Event tracking below still runs for it.
		if (iapStore.IsBundle() && _dataService.IsBundlePurchased(iapStoreId)) {
			if (_cb != null) {
				_cb.Invoke(iapStoreId, false);
			}
		} else {
			_dataService.PurchaseSuccess(iapStoreId);
			if (_cb != null) {
				_cb.Invoke(iapStoreId, true);
			}
		}
		
		var product = _iapService.GetProductByProductId(productId);
		if (_trackEventService != null) {
			_trackEventService.OnProcessPurchase(product);
		}

		if (_appsFlyerService != null && iapStore != null) {
			_appsFlyerService.ValidateIap(new AppsFlyerService.TrackIapEventParams() {
				Product = product,
				Currency = "USD",
				Quantity = "1",
				Revenue = iapStore.PurchaseCost.ToString(),
				Sku = iapStore.Sku
			});
		}
	}

	public void IapFail(string productId, string reason) {
		if (_cb != null) {
			if (string.IsNullOrEmpty(productId) || !SkuToStoreIdDictionary.ContainsKey(productId)) {
				// A failure with an empty or unregistered product id reports store id 0.
				_cb.Invoke(0, false);
			} else {
				_cb.Invoke(SkuToStoreIdDictionary[productId], false);
			}
		}
	}

	public void Purchase(int iapStoreId, System.Action<int, bool> cb) {
		_cb = cb;
		_iapService.Purchase(_dataService.GetIapStore(iapStoreId).Sku);
	}

	public void Restore(System.Action<int, bool> cb) {
		_cb = cb;
		// Only a false result is reported here, as (0, false). A true result calls nothing from
		// this lambda.
		_iapService.RestorePurchases((result) => {
			if (!result && _cb != null) {
				_cb.Invoke(0, false);
			}
		});
	}

	public string GetProductLocalizedString(string productId) {
		var product = _iapService.GetProductByProductId(productId);
		if (product != null && product.metadata != null) {
			return product.metadata.localizedPriceString;
		}
		return string.Empty;
	}
}
