/*
 * Raises the target frame rate and draws a top-left readout of smoothed frame time and frames per
 * second.
 */
using UnityEngine;

public class Fps : MonoBehaviour {

    float deltaTime;
    void Awake()
    {
        Application.targetFrameRate = 300;
    }
	void Start () {
	
	}
	
	void Update () {
        // Each frame closes 10% of the gap to the newest frame time, a moving average that keeps
        // the label steady.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
