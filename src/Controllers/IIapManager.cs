/// <summary>
/// Declares purchase and restore calls with int-and-bool callbacks, and product text lookup.
/// </summary>
public interface IIapManager {
	void Purchase(int iapStoreId, System.Action<int, bool> cb);
	void Restore(System.Action<int, bool> cb);
	string GetProductLocalizedString(string productId);
}
