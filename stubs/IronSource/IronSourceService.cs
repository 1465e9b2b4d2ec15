// Stand-in for IronSourceService (the IronSource ads integration, a scene component implementing
// Melsatra.AdsService.IAdsService): no ad server. Once Init has run a rewarded video is available in every
// zone, and PlayAd "watches" it at once: it logs and calls the game's callback with true, so the game's
// reward code runs. There are no interstitials or banners.
using System;
using Melsatra.AdsService;
using UnityEngine;

public class IronSourceService : MonoBehaviour, IAdsService
{
    private ClientIronSourceConfig config;

    public void Init(ClientIronSourceConfig config)
    {
        this.config = config;
    }

    public bool HasAds(string zoneKey)
    {
        return this.config != null;
    }

    public void PlayAd(string zoneKey, Action<bool> callback)
    {
        bool watched = this.config != null;
        Debug.Log("IronSource (stand-in): rewarded video in zone " + zoneKey + (watched ? " watched" : " not available"));
        if (callback != null)
        {
            callback(watched);
        }
    }
}
