/*
 * Draws the smoothed frame time and frame rate in the top-left corner on each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime;
    private void Update()
    {
        // Moves the average 10% of the way toward the latest unscaled frame time, so timeScale has
        // no effect and spikes are damped.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
        int width = Screen.width, height = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, width, height * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // The text is 2% of screen height, for example 21 px on a 1080 px screen; at 60 fps it
        // reads about 16.7 ms (60 fps).
        style.fontSize = height * 2 / 100;
        style.normal.textColor = Color.white;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
