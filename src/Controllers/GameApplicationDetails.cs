/*
 * Serializable settings that add an Android purchase key, a default ad zone key and an IronSource
 * app id with named zones to ApplicationDetails.
 */
using System;
using System.Collections.Generic;
using Melsatra;

[Serializable]
public class GameApplicationDetails : ApplicationDetails
{
    [Serializable]
    public class ZoneInfoData
    {
        public string Name;
        public string ZoneID;
    }

    [Serializable]
    public class IronSourceInfoData
    {
        public string AppId;
        public List<ZoneInfoData> ZoneInfo;
    }

    public string AndroidIapKey;

    public string DefaultAdZoneKey;

    public IronSourceInfoData IronSourceInfo;

    public new static GameApplicationDetails CurrentDetails
    {
        get
        {
            // Hides the base property and casts its value, so a current details object of another
            // type throws InvalidCastException.
            return (GameApplicationDetails)ApplicationDetails.CurrentDetails;
        }
    }
}
