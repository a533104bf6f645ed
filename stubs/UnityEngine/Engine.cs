// Stand-in for the Unity engine's static services: Application (scenes through a loader that the host sets), Resources (assets that the host registers), Debug, PlayerPrefs, Screen and settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			if (Application.s_logCallback != null)
				Application.s_logCallback(text, "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_logCallback;

		// There are no scene files here: the host builds the scene of that name
		public static Action<string> sceneLoader;
		// No browser here: the last address opened
		public static string lastOpenedURL;

		public static bool isEditor { get { return false; } }
		public static bool isLoadingLevel { get { return false; } }

		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }

		// What DontDestroyOnLoad kept stays; all else goes first
		public static void LoadLevel(string name)
		{
			List<GameObject> gone = new List<GameObject>();
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go.transform.parent == null && !go._keep && !go._asset && !go._destroyed)
					PlayerLoop.Subtree(go.transform, gone);
			PlayerLoop.Destroy(gone);
			LoadLevelAdditive(name);
		}

		public static void LoadLevelAdditive(string name) { sceneLoader(name); }
		public static void LoadLevelAdditiveAsync(string name) { LoadLevelAdditive(name); }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			lastOpenedURL = url;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		// The host's placeholder assets, by their path under a Resources folder; a GameObject becomes a prefab, outside the scene
		public static void Register(string path, Object asset)
		{
			s_assets[path] = asset;
			if (asset is GameObject)
			{
				List<GameObject> tree = new List<GameObject>();
				PlayerLoop.Subtree(((GameObject)asset).transform, tree);
				tree.ForEach(go => go._asset = true);
			}
		}

		public static Object Load(string path)
		{
			Object asset;
			return s_assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets() { }
		public static void UnloadAsset(Object asset) { }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) { s_ints[key] = value; }

		public static int GetInt(string key)
		{
			int value;
			return s_ints.TryGetValue(key, out value) ? value : 0;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in"; } }
	}
}
