/*
 * A map item's view component that toggles named child parts and switches its display child
 * between a map pose and an auction pose. It also derives a depth value from the item's height on
 * the map. Parts are looked up by name in the serialized Parts array. The map and auction setups
 * write the same DisplayObject local position and scale, but from different stored fields.
 */
using System;
using LORVAFEN.Views;
using UnityEngine;

public class MapDecoration : MonoBehaviour, IMapObject
{
    public const string FakePart = "Fake";
    public const string RealPart = "Real";
    public const string HollowPart = "Hollow";
    public const string LightsPart = "Lights";

    public Transform Root;
    public Transform DisplayObject;
    public Vector3 DisplayPosition;

    public String SlotType { get; protected set; }

    public bool IsEditLocked = true;
    public float MapScale = 1f;
    public float PivotY = 0f;

    public MapVisitor MapVisitor;
    public DecorationPart[] Parts;
    public float MapDisplayY;
    public float AuctionDisplayY;
    public float AuctionScale;
    public bool IsWallArtifact = false;
    public Vector3 TapEffectPositionDelta;
    public Vector3 CaretakerPositionDelta;

    public TrendSign TrendSign;

    public string Name => transform.name;

    public Vector3 Position => transform.position;

    /// <summary>
    /// World point shifted by TapEffectPositionDelta; for example, position (2, 3, 0) with delta
    /// (0, 1, 0) gives (2, 4, 0).
    /// </summary>
    public Vector3 TapEffectPosition => transform.position + TapEffectPositionDelta;

    #region Artifact & Decoration

    [Serializable]
    public class DecorationPart
    {
        public string Name;
        public GameObject Object;
    }

    /// <summary>
    /// Matches names exactly and toggles every entry with that name whose Object is set; an unknown
    /// name changes nothing.
    /// </summary>
    public void SetPart(string name, bool enabled)
    {
        for (int i = 0; i < Parts.Length; ++i)
        {
            if (Parts[i].Name == name && Parts[i].Object != null)
            {
                Parts[i].Object.SetActive(enabled);
            }
        }
    }

    /// <summary>
    /// Uses a substring match, so parts named for example "FakeA" or "BackFake" are both hidden;
    /// entries without an Object are skipped.
    /// </summary>
    public void HideFakePatternParts()
    {
        for (int i = 0; i < Parts.Length; ++i)
        {
            if (Parts[i].Name.Contains(FakePart) && Parts[i].Object != null)
            {
                Parts[i].Object.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets the root to its parent's origin, then lifts and scales only the display child in X
    /// and Y; TrendSign must be assigned whenever DisplayObject is.
    /// </summary>
    public void SetDisplayInAuction()
    {
        if (DisplayObject != null)
        {
            transform.localPosition = Vector3.zero;
            DisplayObject.localPosition = new Vector3(0, AuctionDisplayY, 0);
            DisplayObject.localScale = new Vector3(AuctionScale, AuctionScale, 1.0f);
            TrendSign.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError(string.Format("Display object is null: {0}", Name));
        }
    }

    public void SetDisplayInMap()
    {
        if (DisplayObject != null)
        {
            DisplayObject.localPosition = new Vector3(0, MapDisplayY, 0);
            DisplayObject.localScale = Vector3.one;
            DisplayObject.localScale = new Vector3(MapScale, MapScale, 1.0f);
            TrendSign.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError(string.Format("Display object is null: {0}", Name));
        }
    }

    /// <summary>
    /// Depth follows height: z = (y + PivotY) / 10000, so y = 250 with PivotY = -50 gives z = 0.02,
    /// and a higher object gets a larger z.
    /// </summary>
    public void SetZPosition()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y + PivotY) / 10000.0f);
    }

    #endregion
}
