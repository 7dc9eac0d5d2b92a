// Stand-in for the Unity engine's platform services: PlayerPrefs (kept for real in
// persistentDataPath/PlayerPrefs.json), Application, Screen, SystemInfo (a stand-in device), Input (keys the
// host presses), Debug (standard output/error), Resources (text files next to the program), WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int> ();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float> ();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string> ();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath {
			get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Store Data {
			get {
				if (store == null || loadedFrom != FilePath)
					Reload ();
				return store;
			}
		}

		/// <summary>Reads the saved file again, dropping unsaved values.</summary>
		internal static void Reload ()
		{
			loadedFrom = FilePath;
			store = File.Exists (loadedFrom) ? JsonSerializer.Deserialize<Store> (File.ReadAllText (loadedFrom)) : new Store ();
		}

		static void Remove (string key)
		{
			Data.ints.Remove (key);
			Data.floats.Remove (key);
			Data.strings.Remove (key);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Data.ints.TryGetValue (key, out int v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Remove (key);
			Data.ints [key] = value;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			return Data.floats.TryGetValue (key, out float v) ? v : defaultValue;
		}

		public static void SetFloat (string key, float value)
		{
			Remove (key);
			Data.floats [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Data.strings.TryGetValue (key, out string v) ? v : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Remove (key);
			Data.strings [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Data.ints.ContainsKey (key) || Data.floats.ContainsKey (key) || Data.strings.ContainsKey (key);
		}

		public static void DeleteKey (string key)
		{
			Remove (key);
		}

		public static void DeleteAll ()
		{
			store = new Store ();
		}

		public static void Save ()
		{
			File.WriteAllText (FilePath, JsonSerializer.Serialize (Data, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at the local network here and settable by the host; Unity reports the device's
		/// current connection instead.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		/// <summary>Every URL OpenURL was asked to open, in order.</summary>
		public static readonly List<string> openedURLs = new List<string> ();

		/// <summary>Env GAME_DATA_DIR (read on every access), else "./save"; created if missing.</summary>
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable ("GAME_DATA_DIR");
				if (string.IsNullOrEmpty (dir))
					dir = "./save";
				Directory.CreateDirectory (dir);
				return dir;
			}
		}

		public static string dataPath {
			get { return AppContext.BaseDirectory.TrimEnd ('/', '\\'); }
		}

		/// <summary>
		/// Only recorded in openedURLs and logged; Unity hands the URL to the system to open.
		/// </summary>
		public static void OpenURL (string url)
		{
			openedURLs.Add (url);
			Debug.Log ("Application.OpenURL: " + url);
		}

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Engine.SendToAll ("OnApplicationQuit", null);
			PlayerPrefs.Save ();
			Engine.quit = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub; Unity's Screen.width, height and dpi are read-only
		/// and report the actual display.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
	}

	public static class SystemInfo
	{
		public static string operatingSystem = "Android OS 5.1 / API-22";
		public static string deviceUniqueIdentifier = "standin-device-0001";
		public static string deviceName = "StandInPhone";
		public static int systemMemorySize = 2048;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		/// <summary>The key reads as down (GetKeyDown) during the next frame only.</summary>
		public static void Press (KeyCode key)
		{
			pressed.Add (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}

		internal static void BeginFrame ()
		{
			down.Clear ();
			down.UnionWith (pressed);
			pressed.Clear ();
		}

		internal static void EndFrame ()
		{
			down.Clear ();
		}

		internal static void Clear ()
		{
			pressed.Clear ();
			down.Clear ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Out.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.Out.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine ("Error: " + message);
		}

		public static void LogException (Exception exception)
		{
			Engine.LogException (exception, "Debug.LogException");
		}
	}

	public class TextAsset : Object
	{
		string content;

		public TextAsset ()
		{
		}

		public TextAsset (string text)
		{
			content = text;
		}

		public string text { get { return content; } }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from AppContext.BaseDirectory/Resources/&lt;path&gt;.txt, else null.</summary>
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists (file))
				return null;
			return new TextAsset (File.ReadAllText (file)) { name = Path.GetFileName (path) };
		}

		public static T Load<T> (string path) where T : Object
		{
			return Load (path) as T;
		}
	}

	public class WWW
	{
		public static string EscapeURL (string s)
		{
			return System.Net.WebUtility.UrlEncode (s);
		}
	}
}
