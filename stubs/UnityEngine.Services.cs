// Stand-in for the Unity engine: its static services (Time, PlayerPrefs in memory, Debug, Application,
// Input, GUILayout, Resources), the UI classes and SceneManager. What the host observes is recorded
// where the host can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time { get { return (float)Host.time; } }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitCalled;
		public static void OpenURL(string url) { openedURLs.Add(url); }
		public static void Quit() { quitCalled = true; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>The keys that the host holds down.</summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	public static class GUILayout
	{
		public static readonly List<string> labels = new List<string>();
		/// <summary>The button label that the host clicked; answered true once.</summary>
		public static string clicked;
		public static void Label(string text) { labels.Add(text); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }

		public static bool Button(string text)
		{
			labels.Add(text);
			if (clicked != text) return false;
			clicked = null;
			return true;
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Takes effect at the next frame.</summary>
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		/// <summary>Clamped to 0..1.</summary>
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
