// Stand-in for Melsatra.IAPService.IIAPItem and IAPItem (the maker's framework): a store product the game
// registers with the billing service.
namespace Melsatra.IAPService
{
    public interface IIAPItem
    {
        string ProductId { get; }
    }

    public class IAPItem : IIAPItem
    {
        public string ProductId { get; set; }

        public string GoogleSku { get; set; }

        public IAPType Type { get; set; }
    }
}
