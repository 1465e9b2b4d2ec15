/*
 * Init must be called explicitly and sets the map camera's orthographic size from the screen
 * aspect. On screens taller than the UI canvas reference ratio it uses 688 and keeps the camera
 * position. Otherwise it uses 566 and moves the camera to y -217.1. The orthographic size is half
 * the visible height in world units, so tall screens see more of the map vertically.
 */
using LORVAFEN.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class UIScalerMap : MonoBehaviour
{
    private const int DefaultCameraSize = 566;
    private const int TallCameraSize = 688;
    public Camera MapMainCamera;

    public void Init()
    {
        var canvasScaler = GameLogicController.Instance.ViewManager.UICanvas.GetComponent<CanvasScaler>();
        // Vector3 is a struct, so this is a copy, and changing it has no effect until it is
        // assigned back.
        var position = MapMainCamera.transform.localPosition;
        if (NeedCustomScaleTallUI(canvasScaler))
        {
            MapMainCamera.orthographicSize = TallCameraSize;
            MapMainCamera.transform.localPosition = position;
        }
        else
        {
            MapMainCamera.orthographicSize = DefaultCameraSize;
            // Only y is overridden, and x and z keep the camera's current values.
            position.y = -217.1f;
            MapMainCamera.transform.localPosition = position;
        }
    }

    public static bool NeedCustomScaleTallUI(CanvasScaler canvasScaler)
    {
        var originalRatio = Mathf.RoundToInt(canvasScaler.referenceResolution.y /
                                             canvasScaler.referenceResolution.x * 100);
        var currentRatio = Mathf.RoundToInt(Screen.height / (float) Screen.width * 100);
        return currentRatio > originalRatio;
    }

    public static Vector3 GetCustomScaleValue(CanvasScaler canvasScaler)
    {
        var originalRatio = canvasScaler.referenceResolution.y / canvasScaler.referenceResolution.x;
        var currentRatio = Screen.height / (float) Screen.width;
        var value = originalRatio / currentRatio;
        return new Vector3(value, value, 1);
    }
}
