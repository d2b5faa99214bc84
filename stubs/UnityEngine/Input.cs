// Stand-in for Unity's Input, Time, Screen, Application, PlayerPrefs, Debug and Resources
// (UnityEngine): plain state that the host sets each frame, PlayerPrefs kept in a file under
// persistentDataPath, Resources read from the Resources folder beside the game's assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerX86 = 18 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3], prev = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		static Vector3 lastMouse;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList.ToArray();
		public static Touch GetTouch(int i) => touchList[i];

		// ---- set by the host for the next frame ----
		/// <summary>Mouse position in pixels and the buttons held during the next frame.</summary>
		public static void SetMouse(Vector3 position, bool left, bool right = false, bool middle = false)
		{
			mousePosition = position; held[0] = left; held[1] = right; held[2] = middle;
		}
		/// <summary>
		/// Touches never move the mouse or press its buttons here, even with
		/// simulateMouseWithTouches set, while Unity makes the first touch act as the mouse.
		/// </summary>
		public static void SetTouches(params Touch[] t) => touchList = t;
		public static void SetKey(KeyCode k, bool down) { if (down) keys.Add(k); else keys.Remove(k); }

		static readonly bool[] down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Vector3 mouseDelta;
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { down[i] = held[i] && !prev[i]; up[i] = !held[i] && prev[i]; prev[i] = held[i]; }
			keysDown.Clear(); keysUp.Clear();
			foreach (var k in keys) if (!prevKeys.Contains(k)) keysDown.Add(k);
			foreach (var k in prevKeys) if (!keys.Contains(k)) keysUp.Add(k);
			prevKeys.Clear(); prevKeys.UnionWith(keys);
			mouseDelta = mousePosition - lastMouse; lastMouse = mousePosition;
		}
		internal static void Reset()
		{
			Array.Clear(held); Array.Clear(prev); Array.Clear(down); Array.Clear(up);
			keys.Clear(); prevKeys.Clear(); keysDown.Clear(); keysUp.Clear();
			touchList = new Touch[0]; mousePosition = lastMouse = Vector3.zero;
		}

		public static bool GetMouseButton(int b) => held[b];
		public static bool GetMouseButtonDown(int b) => down[b];
		public static bool GetMouseButtonUp(int b) => up[b];
		/// <summary>
		/// Here Mouse0 to Mouse2 read only keys set by SetKey, not the mouse buttons; Unity reports
		/// the mouse buttons for those codes.
		/// </summary>
		public static bool GetKey(KeyCode k) => keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
		public static bool GetKeyUp(KeyCode k) => keysUp.Contains(k);
		/// <summary>
		/// The Fire buttons read only the mouse buttons here, while Unity's default input settings
		/// also bind each to a key such as left ctrl.
		/// </summary>
		static int Button(string name) => name == "Fire1" ? 0 : name == "Fire2" ? 1 : name == "Fire3" ? 2 : throw new ArgumentException("Input Button " + name + " is not setup.");
		public static bool GetButton(string name) => held[Button(name)];
		public static bool GetButtonDown(string name) => down[Button(name)];
		public static bool GetButtonUp(string name) => up[Button(name)];
		/// <summary>"Mouse X"/"Mouse Y" are the mouse movement of this frame, as Unity's default axes (0.1 per pixel).</summary>
		public static float GetAxis(string name) =>
			name == "Mouse X" ? mouseDelta.x * 0.1f : name == "Mouse Y" ? mouseDelta.y * 0.1f : 0;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Here this is the sum of the dt values given to Frame, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// A level load never resets this here, so it always equals time, unlike Unity.
		/// </summary>
		public static float timeSinceLevelLoad => time;
		internal static void Advance(float dt)
		{
			// deltaTime is not capped here, whereas Unity limits it to Time.maximumDeltaTime after
			// a long frame.
			unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; realtimeSinceStartup += dt; frameCount++;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 132;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Application
	{
		static string dataDir;
		public static string persistentDataPath
		{
			get => dataDir ??= Path.Combine(Path.GetTempPath(), "game-data");
			set { dataDir = value; Directory.CreateDirectory(value); PlayerPrefs.Load(); }
		}
		public static string dataPath => AppContext.BaseDirectory;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		/// <summary>Every address given to OpenURL, in order; nothing is opened.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled { get; private set; }
		public static void OpenURL(string url) => OpenedUrls.Add(url);
		/// <summary>
		/// After Quit the game keeps running here until the host stops it; Unity closes the player.
		/// </summary>
		public static void Quit() { QuitCalled = true; PlayerPrefs.Save(); }
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		public static void LoadLevel(int index) => Engine.LoadLevel(index.ToString());
		internal static void Reset() { OpenedUrls.Clear(); QuitCalled = false; loadedLevelName = ""; loadedLevel = -1; }
	}

	/// <summary>Key/value store written to a file under persistentDataPath by Save() and read at start.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
				values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv =>
				Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		public static int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0) => values.TryGetValue(key, out var v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => values.TryGetValue(key, out var v) && v is string s ? s : def;
		public static void SetInt(string key, int v) => values[key] = v;
		public static void SetFloat(string key, float v) => values[key] = v;
		public static void SetString(string key, string v) => values[key] = v;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log?.Invoke(Convert.ToString(message, CultureInfo.InvariantCulture));
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Loads from the Resources folder beside the game: .txt as TextAsset, images as Texture2D (or Sprite), .mat (a shader name) as Material.</summary>
	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var o)) return o;
			string baseName = Path.Combine(Folder, path);
			string file = new[] { ".txt", ".png", ".jpg", ".bytes", ".mat" }.Select(e => baseName + e).FirstOrDefault(File.Exists);
			if (file == null) return null;
			if (file.EndsWith(".mat")) o = new Material(Shader.Find(File.ReadAllText(file).Trim())) { name = Path.GetFileName(path) };
			else if (file.EndsWith(".txt") || file.EndsWith(".bytes")) o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			else
			{
				var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
				tex.LoadImage(File.ReadAllBytes(file));
				o = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
			}
			return cache[(path, type)] = o;
		}
		/// <summary>
		/// Does nothing here, and the cache keeps every loaded asset; Unity's version returns an
		/// AsyncOperation and unloads assets nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
