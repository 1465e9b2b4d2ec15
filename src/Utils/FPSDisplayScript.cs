/*
 * Counts frames over roughly one-second windows and draws the last count in the top-left corner;
 * the object survives scene loads.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
    float timeA;
    public int fps;
    public int lastFPS;

    public GUIStyle textStyle;

    // Use this for initialization
    void Start()
    {
        timeA = Time.time;
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // Adds one for the frame that closes the window, which this branch does not count.
            lastFPS = fps + 1;
            timeA = Time.time;
            fps = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 300, 60), "FPS: " + lastFPS, textStyle);
    }
}
