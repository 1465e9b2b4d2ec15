// Stand-in for UnityEngine.Purchasing.Product and ProductMetadata (Unity IAP): a store product as the
// billing stand-in (Melsatra.IAPService.IAPService) hands it out, with an empty price (no store).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(string id, ProductMetadata metadata)
        {
            this.Id = id;
            this.metadata = metadata;
        }

        public ProductMetadata metadata { get; private set; }

        // The stand-in's own, for its log lines.
        internal string Id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }
}
