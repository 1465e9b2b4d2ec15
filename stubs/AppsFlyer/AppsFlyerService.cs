// Stand-in for AppsFlyerService (the AppsFlyer attribution integration): no server; each event and
// purchase validation is logged with UnityEngine.Debug.Log.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class AppsFlyerService
{
    public class TrackIapEventParams
    {
        public Product Product;

        public string Currency;

        public string Quantity;

        public string Revenue;

        public string Sku;
    }

    public void Init()
    {
        Debug.Log("AppsFlyer (stand-in): init");
    }

    public void TrackEvent(string eventName, Dictionary<string, string> values)
    {
        string text = eventName;
        if (values != null)
        {
            foreach (KeyValuePair<string, string> pair in values)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }
        }

        Debug.Log("AppsFlyer (stand-in): event " + text);
    }

    public void ValidateIap(TrackIapEventParams p)
    {
        Debug.Log("AppsFlyer (stand-in): purchase " + p.Sku + " " + p.Revenue + " " + p.Currency + " x" + p.Quantity);
    }
}
