/*
 * Runs once on Awake. When the screen's height-to-width ratio is larger than that of the
 * CanvasScaler reference resolution on the shared UI canvas, it moves this transform up by DeltaY.
 * If IsAutoAlterScale is set, it also shrinks the transform so that content sized for the
 * reference aspect fits. GameLogicController.Instance and its UICanvas must exist before this
 * Awake runs.
 */
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour
{
    public float DeltaY;
    public bool IsAutoAlterScale = true;

    public void Awake()
    {
        var canvasScaler = GameLogicController.Instance.ViewManager.UICanvas.GetComponent<CanvasScaler>();
        if (NeedCustomScaleTallUI(canvasScaler))
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + DeltaY,
                transform.localPosition.z);
            if (IsAutoAlterScale)
            {
                transform.localScale = GetCustomScaleValue(canvasScaler);
            }
        }
    }

    public static bool NeedCustomScaleTallUI(CanvasScaler canvasScaler)
    {
        // Both ratios are scaled by 100 and rounded, so tiny aspect differences count as equal. A
        // 1080x1920 reference gives 178 and a 1080x2340 screen gives 217, which counts as tall.
        var originalRatio = Mathf.RoundToInt(canvasScaler.referenceResolution.y /
                                             canvasScaler.referenceResolution.x * 100);
        var currentRatio = Mathf.RoundToInt(Screen.height / (float) Screen.width * 100);
        return currentRatio > originalRatio;
    }

    public static Vector3 GetCustomScaleValue(CanvasScaler canvasScaler)
    {
        var originalRatio = canvasScaler.referenceResolution.y / canvasScaler.referenceResolution.x;
        var currentRatio = Screen.height / (float) Screen.width;
        // For the same example the scale is 1.778 / 2.167, about 0.82, applied to x and y while z
        // stays 1.
        var value = originalRatio / currentRatio;
        return new Vector3(value, value, 1);
    }
}
