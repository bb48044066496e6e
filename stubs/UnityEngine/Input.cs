// Stand-in for the Unity engine: Input fed by the host, Screen and the render/quality settings; only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

		// Host side (call between frames, on the frame thread). Mouse button 0 is KeyCode.Mouse0;
		// the mouse position has its origin at the bottom left, like Unity's.
		public static void HostPress(KeyCode k) { if (held.Add(k)) down.Add(k); }
		public static void HostRelease(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		public static void HostTap(KeyCode k) { HostPress(k); taps.Add(k); }
		public static void HostMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void HostEndFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in taps) HostRelease(k);
			taps.Clear();
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		public static bool fullScreen;
		public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightmapsMode lightmapsMode;
	}
}
