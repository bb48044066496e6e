/*
 * Keeps a smoothed frame rate and, on F10 to F12, toggles MenuTest.IsShowTest, the on-screen
 * GameFifo log box and debug mode.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	public static float fps = 0;
	// update interval in seconds
	private float updateInterval = 0.5F;
    private float lastInterval; 
	private float frames;
	public static float AvgFPS;
	private bool IsShow;

	void Start ()
	{
		if (GameFifo.DebugMode) {
			IsShow = true;
		}
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	void OnGUI ()
	{
		if (!IsShow) {
			return;
		}
		// Log lines are drawn only when both the F11 toggle and debug mode are on. Each line is
		// cut to 30 characters in its own 20-pixel-high stacked box.
		if (GameFifo.DebugMode) {
			int i = 0;
			foreach (var log in GameFifo.FiFoLogs) {
				var str = log;
				if (str.Length > 30) {
					str = str.Substring (0, 30);
				}
				GUI.Box (new Rect ((Screen.width - 310), (Screen.height - 230 + i * 20), 300, 20), str);
				i++;
			}
		}
	}
	
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.F10)) {
			MenuTest.IsShowTest = !MenuTest.IsShowTest;
		}
		if (Input.GetKeyUp (KeyCode.F11)) {
			IsShow = !IsShow;
		}
		if (Input.GetKeyUp (KeyCode.F12)) {
			GameFifo.DebugMode = !GameFifo.DebugMode;
		}
		
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			// Each half-second sample is blended into fps at one quarter weight, and fps into
			// AvgFPS at one fifth. For example, 30 frames in 0.5 s gives 60, and fps 60 with a new
			// sample of 40 becomes 55.
			float tFPS = frames / (timeNow - lastInterval);
			if (fps == 0) {
				fps = tFPS;
			}
			fps = (fps * 3 + tFPS) / 4;
			
			if (AvgFPS == 0) {
				AvgFPS = fps;
			}
			AvgFPS = (AvgFPS * 4 + fps) / 5;
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
