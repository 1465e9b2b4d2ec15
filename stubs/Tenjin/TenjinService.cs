// Stand-in for TenjinService (the Tenjin analytics integration, an ITrackEventService): no server; each
// event is logged with UnityEngine.Debug.Log.
using Melsatra.TrackEventService;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Init's flag only tags log lines as disabled; every call is logged, even before Init runs.
/// </summary>
public class TenjinService : ITrackEventService
{
    private bool enabled;

    public void Init(bool enable)
    {
        this.enabled = enable;
    }

    public void TrackEvent(string eventName)
    {
        this.Log("event " + eventName);
    }

    public void TrackEvent(string eventName, string value)
    {
        this.Log("event " + eventName + " = " + value);
    }

    public void OnPause(bool pause)
    {
        this.Log(pause ? "paused" : "resumed");
    }

    public void OnProcessPurchase(Product product)
    {
        this.Log("purchase " + (product != null ? product.Id + " " + product.metadata.localizedPriceString : "(no product)"));
    }

    private void Log(string text)
    {
        Debug.Log("Tenjin (stand-in" + (this.enabled ? "" : ", disabled") + "): " + text);
    }
}
