// Stand-in for ClientIronSourceConfig (the IronSource ads integration): what GameManager gives the ads
// service at Init: user, app version, app key, debug switch and the ad zone ids by name.
using System.Collections.Generic;

public class ClientIronSourceConfig
{
    public string UserId;

    public string AppVersion;

    public string IronSourceAppKey;

    public bool IsDebug;

    public Dictionary<string, string> ZoneIdDictionary = new Dictionary<string, string>();
}
