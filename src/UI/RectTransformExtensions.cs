/*
 * Extension methods that read a RectTransform's rect size and set a new size through sizeDelta,
 * which works whatever the anchors are.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    public static Vector2 GetSize(this RectTransform trans)
    {
        return new Vector2(trans.rect.width, trans.rect.height);
    }

    public static float GetWidth(this RectTransform trans)
    {
        return trans.rect.width;
    }

    public static float GetHeight(this RectTransform trans)
    {
        return trans.rect.height;
    }

    public static void SetSize(this RectTransform trans, Vector2 newSize)
    {
        // Only the difference is added to sizeDelta: with stretched anchors, a rect 200 wide with
        // sizeDelta.x -40 and a target of 260 ends at sizeDelta.x 20.
        Vector2 deltaSize = newSize - trans.GetSize();
        trans.sizeDelta = new Vector2(trans.sizeDelta.x + deltaSize.x, trans.sizeDelta.y + deltaSize.y);
    }

    public static void SetWidth(this RectTransform trans, float newWidth)
    {
        trans.SetSize(new Vector2(newWidth, trans.rect.height));
    }
}
