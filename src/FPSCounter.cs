/*
 * Shows a frame rate averaged over each updateInterval seconds: Update sums per-frame rates, and
 * OnGUI draws the last average in red at the top left.
 */
using UnityEngine;

using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {

    private string mFPSText = string.Empty;
    public float updateInterval = 0.5F;

    private float accum = 0.0f;
    private int frames = 0;
    private float timeleft;

    void Start() {
        timeleft = updateInterval;
    }

    void Update() {
        timeleft -= Time.deltaTime; 
        // With timeScale 1, 30 frames of 1/60 s give accum 1800 and frames 30, so fps is 60.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;
        if (timeleft <= 0.0)
        {
            float fps = accum/frames;
            mFPSText = string.Format("{0:F2} FPS", fps);

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

    void OnGUI() {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // For h = 1080, integer math gives a 21-pixel rect and font size 43.
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color(1f, 0, 0, 1f);
        GUI.Label(rect, mFPSText, style);
    }
}
