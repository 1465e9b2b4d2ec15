// Stand-in for Melsatra.AdsService.IAdsService (the maker's framework): rewarded video ads by zone.
// PlayAd's callback gets whether the video was watched to the end.
using System;

namespace Melsatra.AdsService
{
    public interface IAdsService
    {
        void Init(ClientIronSourceConfig config);

        bool HasAds(string zoneKey);

        void PlayAd(string zoneKey, Action<bool> callback);
    }
}
