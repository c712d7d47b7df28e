// Stand-in for the Unity engine (UnityEngine): time, input, scenes, PlayerPrefs and the log, with
// the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, F }

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	// Keys, buttons and axes hold for the one frame that the driver sets them for; there are no
	// touches on a desktop.
	public static class Input
	{
		internal static KeyCode key;
		internal static bool mouseHeld;
		internal static float mouseX, mouseY;

		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
		public static bool GetKey(KeyCode k) { return GetKeyDown(k); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get; internal set; }

		// The level loads when the frame ends.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	// Kept as lines of escaped key and value in a file: PLAYERPREFS_FILE, or PlayerPrefs.txt in the
	// working folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> entries;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

		internal static void Load()
		{
			entries = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 2) entries[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
			}
		}

		static Dictionary<string, string> Entries()
		{
			if (entries == null) Load();
			return entries;
		}

		public static string GetString(string key)
		{
			string value;
			return Entries().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) { Entries()[key] = value; }

		public static void DeleteAll() { Entries().Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> e in Entries())
				lines.Add(Uri.EscapeDataString(e.Key) + "\t" + Uri.EscapeDataString(e.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output.WriteLine(message); }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
