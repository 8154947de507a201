// Stand-in for the Unity engine, not Unity: the static services that src/ calls. The host sets time, input and the
// StreamingAssets folder; Quit only asks the host to stop.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeSinceLevelLoad;
	}

	public static class Application
	{
		public static string streamingAssetsPath = "StreamingAssets";
		public static bool quitRequested;

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public enum CursorLockMode
	{
		None,
		Locked
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		// Buttons down in this frame only; the engine clears them at its end.
		public static HashSet<string> buttonsDown = new HashSet<string>();
		public static HashSet<int> mouseButtons = new HashSet<int>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static bool GetMouseButton(int button) => mouseButtons.Contains(button);
	}

	public static class Debug
	{
		// Draws nothing: there is no renderer.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}

	public static class JsonUtility
	{
		// Public fields are filled from the keys that match their names; the rest stay at their default.
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}
}
