// Stand-in for the Unity engine's static services: time, input, levels, saved settings, the log
// and the social platform. The host (the example) sets what Unity's player would.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>A key or button reads as pressed or released only in the frame after the host's call.</summary>
	public static class Input
	{
		private static readonly HashSet<object> pressed = new HashSet<object> (), released = new HashSet<object> ();

		/// <summary>A KeyCode, or the number of a mouse button.</summary>
		public static void Press (object keyOrButton) { pressed.Add (keyOrButton); }
		public static void Release (object keyOrButton) { released.Add (keyOrButton); }

		public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return released.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return pressed.Contains (button); }
		public static bool GetMouseButtonUp (int button) { return released.Contains (button); }

		internal static void Clear ()
		{
			pressed.Clear ();
			released.Clear ();
		}
	}

	public static class Application
	{
		public static bool isEditor;
		public static RuntimePlatform platform;
		/// <summary>The host's levels by index, each with the builder of its objects.</summary>
		public static (string name, Action build)[] levels;
		public static bool isQuitting { get; private set; }
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel (int index)
		{
			Engine.Clear ();
			loadedLevelName = levels [index].name;
			levels [index].build ();
			Engine.Enable ();
		}

		public static void Quit () { isQuitting = true; }
	}

	/// <summary>Kept in one file in the current folder, so it lasts from one launch to the next.</summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, int> prefs;

		private static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int> ();
					if (File.Exists (FileName))
						foreach (string line in File.ReadAllLines (FileName))
							prefs [line.Split ('=') [0]] = int.Parse (line.Split ('=') [1]);
				}
				return prefs;
			}
		}

		public static int GetInt (string key)
		{
			int value;
			return Prefs.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
			Save ();
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
			Save ();
		}

		private static void Save ()
		{
			var lines = new List<string> ();
			foreach (var pref in Prefs)
				lines.Add (pref.Key + "=" + pref.Value);
			File.WriteAllLines (FileName, lines);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Social
	{
		/// <summary>Whatever platform activated itself.</summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
		public static void ReportProgress (string achievement, double progress, Action<bool> callback) { Active.ReportProgress (achievement, progress, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ReportProgress (string achievement, double progress, Action<bool> callback);
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
}
