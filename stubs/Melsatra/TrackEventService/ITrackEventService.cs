// Stand-in for Melsatra.TrackEventService.ITrackEventService (the maker's framework): analytics events.
using UnityEngine.Purchasing;

namespace Melsatra.TrackEventService
{
    public interface ITrackEventService
    {
        void TrackEvent(string eventName);

        void TrackEvent(string eventName, string value);

        void OnPause(bool pause);

        void OnProcessPurchase(Product product);
    }
}
