// Stand-in for the game engine (UnityEngine): time, screen, preferences, input, application, resources,
// the attributes and enums that the scripts name, and the host's setters for them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float timeScale = 1;
		public static float time;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 160;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			dpi = 160;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	/// <summary>Kept in memory; carries over level loads.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	public enum KeyCode
	{
		Space, Escape, Menu, UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>Host call: the key holds until the next call.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key); else held.Remove(key);
		}

		/// <summary>Host call: these touches hold until the next call.</summary>
		public static void SetTouches(params Touch[] touches) { current = touches; }

		internal static void Reset()
		{
			held.Clear();
			current = new Touch[0];
		}
	}

	public enum SystemLanguage { English, Russian, Ukrainian, Belarusian }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Settable by a host, to name the scene that it builds.</summary>
		public static string loadedLevelName = "";
		/// <summary>Host reading: the last URL opened.</summary>
		public static string openedURL { get; private set; }
		/// <summary>Host reading: whether the game asked to quit.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>At the end of the frame the scene is emptied and the level named.</summary>
		public static void LoadLevel(string name) { EngineLoop.levelToLoad = name; }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURL = url; }

		internal static void Reset()
		{
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = "";
			openedURL = null;
			quitRequested = false;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }

		/// <summary>Host call: registers a game object as a loadable asset; it leaves the scene.</summary>
		public static void Add(string path, GameObject asset)
		{
			foreach (Transform t in asset.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.inScene = false;
				EngineLoop.objects.Remove(t.gameObject);
			}
			assets[path] = asset;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	namespace Serialization
	{
		// A renamed field's value is read from scenes saved under its old name; no scene is loaded here.
		[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
		public class FormerlySerializedAsAttribute : Attribute
		{
			public FormerlySerializedAsAttribute(string oldName) { }
		}
	}
}
