// Stand-in for Melsatra.IAPService.IAPType (the maker's framework): the kind of a store product.
namespace Melsatra.IAPService
{
    public enum IAPType
    {
        Consumable,
        NonConsumable
    }
}
