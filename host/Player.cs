using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// One run of the game as a player has it: starts at a level, runs frames at a fixed step and turns
	/// player input (taps, drags, two-finger swipes, keys) into the engine's input for the next frames.
	/// The console start and the tests both drive the game through this class.
	/// </summary>
	public class Player
	{
		public const float Step = 1f / 30f;
		static Dictionary<FieldInfo, object> initialStatics;

		public string DataPath { get; }

		Player(string dataPath) { DataPath = dataPath; }

		/// <summary>A fresh start, as launching the program: clean engine, game statics as at launch, prefs read from dataPath.</summary>
		public static Player Start(string dataPath, string level = "Splash")
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			ResetStatics();
			Screen.width = 1024; Screen.height = 768;
			Application.persistentDataPath = dataPath;
			Engine.Reset();
			ShareSheet.Shared.Clear();
			AppStore.Said.Clear();
			UnityEngine.Random.InitState(1);
			Engine.LevelBuilder = Levels.Build;
			var p = new Player(dataPath);
			Engine.LoadLevelNow(level);
			return p;
		}

		/// <summary>Game classes keep state in static fields (e.g. TextureDB.isExist); a new start begins from their launch values.</summary>
		static void ResetStatics()
		{
			var fields = typeof(GlobalVariables).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly);
			if (initialStatics == null) { initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null)); return; }
			foreach (var kv in initialStatics) kv.Key.SetValue(null, kv.Value);
		}

		public string Level => Application.loadedLevelName;

		public void Frame() => Engine.Frame(Step);

		public void Wait(float seconds)
		{
			for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Step)); i < n; i++) Frame();
		}

		/// <summary>Press and release the mouse (one finger) at a screen point, then let 0.5 s pass.</summary>
		public void Tap(float x, float y, float after = 0.5f)
		{
			Input.SetMouse(new Vector3(x, y, 0), true); Frame();
			Input.SetMouse(new Vector3(x, y, 0), false); Frame();
			Wait(after);
		}

		/// <summary>Press at one point, move in steps to another, release there.</summary>
		public void Drag(float x1, float y1, float x2, float y2, int steps = 10, int button = 0, float after = 0.5f)
		{
			if (button != 0) { Input.SetMouse(new Vector3(x1, y1, 0), false); Frame(); } // a mouse is at the start before its button goes down
			for (int i = 0; i <= steps; i++)
			{
				float t = (float)i / steps;
				var p = new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0);
				Input.SetMouse(p, button == 0, button == 1, button == 2);
				Frame();
			}
			Input.SetMouse(new Vector3(x2, y2, 0), false); Frame();
			Wait(after);
		}

		/// <summary>Holds the mouse at a point for some seconds (a held button).</summary>
		public void Hold(float x, float y, float seconds)
		{
			Input.SetMouse(new Vector3(x, y, 0), true);
			Wait(seconds);
			Input.SetMouse(new Vector3(x, y, 0), false); Frame();
		}

		/// <summary>Two fingers a little apart move together from one point to another; the mouse follows the first.</summary>
		public void Swipe2(float x1, float y1, float x2, float y2, int steps = 8, float after = 0.5f)
			=> TwoFingers(x1, y1, x2, y2, 40, 40, steps, after);

		/// <summary>Two fingers centred on a point move from one spread (pixels apart) to another.</summary>
		public void Pinch(float x, float y, float from, float to, int steps = 8, float after = 0.5f)
			=> TwoFingers(x, y, x, y, from, to, steps, after);

		void TwoFingers(float x1, float y1, float x2, float y2, float spread1, float spread2, int steps, float after)
		{
			Vector2 prevA = default, prevB = default;
			for (int i = 0; i <= steps + 1; i++)
			{
				float t = Math.Min(1f, (float)i / steps);
				float cx = x1 + (x2 - x1) * t, cy = y1 + (y2 - y1) * t, s = (spread1 + (spread2 - spread1) * t) / 2;
				var a = new Vector2(cx - s, cy); var b = new Vector2(cx + s, cy);
				var phase = i == 0 ? TouchPhase.Began : i == steps + 1 ? TouchPhase.Ended : TouchPhase.Moved;
				Input.SetTouches(
					new Touch { fingerId = 0, position = a, deltaPosition = i == 0 ? Vector2.zero : a - prevA, phase = phase, tapCount = 1 },
					new Touch { fingerId = 1, position = b, deltaPosition = i == 0 ? Vector2.zero : b - prevB, phase = phase, tapCount = 1 });
				Input.SetMouse(new Vector3(a.x, a.y, 0), false);
				prevA = a; prevB = b;
				Frame();
			}
			Input.SetTouches();
			Wait(after);
		}

		/// <summary>Press a key for one frame.</summary>
		public void Key(KeyCode k, float after = 0.5f)
		{
			Input.SetKey(k, true); Frame();
			Input.SetKey(k, false); Frame();
			Wait(after);
		}

		// ---- what a player sees ----
		/// <summary>The blocks of the build (tag "Cube"), in creation order.</summary>
		public List<GameObject> Blocks => GameObject.FindGameObjectsWithTag("Cube").ToList();

		/// <summary>A block as the host prints it: name, position (world, one decimal) and palette colour (uv2).</summary>
		public static string Describe(GameObject b)
		{
			var p = b.transform.position;
			var mf = b.GetComponent<MeshFilter>();
			Vector2[] uv2 = mf != null && mf.sharedMesh != null ? mf.sharedMesh.uv2 : new Vector2[0];
			string col = uv2.Length > 0 ? string.Format(CultureInfo.InvariantCulture, " colour ({0:F2}, {1:F2})", uv2[0].x, uv2[0].y) : "";
			return string.Format(CultureInfo.InvariantCulture, "{0} at ({1:F1}, {2:F1}, {3:F1}){4}", b.name, p.x, p.y, p.z, col);
		}

		/// <summary>The birds in the air: the flying "Bird" of each "aBird" (tag animObj).</summary>
		public List<GameObject> Birds => GameObject.FindGameObjectsWithTag("animObj").Select(a => a.transform.Find("Bird")).Where(b => b != null).Select(b => b.gameObject).ToList();

		/// <summary>A bird as the host prints it: where it is and where on the screen it is to be tapped.</summary>
		public static string DescribeBird(GameObject b)
		{
			Vector3 p = b.transform.position, s = Camera.main.WorldToScreenPoint(p);
			return string.Format(CultureInfo.InvariantCulture, "aBird at ({0:F1}, {1:F1}, {2:F1}), on screen ({3:F0}, {4:F0})", p.x, p.y, p.z, s.x, s.y);
		}

		/// <summary>The sounds playing, by the name of their AudioSource's object.</summary>
		public List<string> Sounds => Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<AudioSource>() is AudioSource a && a.isPlaying).Select(g => g.name).ToList();

		/// <summary>The main camera as the player sees its view: zoom (orthographic size), position, facing, and the background's scale.</summary>
		public string CameraView => UnityEngine.Camera.main is UnityEngine.Camera c && GameObject.FindWithTag("BackgroundImage") is GameObject bg
			? string.Format(CultureInfo.InvariantCulture, "size {0:F2} at ({1:F1}, {2:F1}, {3:F1}) facing {4:F0}, background x{5:F2}", c.orthographicSize,
				c.transform.position.x, c.transform.position.y, c.transform.position.z, c.transform.eulerAngles.y, bg.transform.localScale.x) : null;

		/// <summary>The GUI buttons and sprites shown on screen (a GUITexture's rect on the screen, a sprite's centre in the camera's view), by name.</summary>
		public List<string> Shown =>
			Engine.AllObjects.Where(g => g.activeInHierarchy && (g.GetComponent<GUITexture>() is GUITexture t && t.enabled && OnScreen(t) || g.GetComponent<SpriteRenderer>() is SpriteRenderer s && s.enabled && s.isVisible))
				.Select(g => g.name).Distinct().ToList();

		static bool OnScreen(GUITexture t)
		{
			Rect r = t.GetScreenRect();
			return r.xMax > 0 && r.xMin < Screen.width && r.yMax > 0 && r.yMin < Screen.height;
		}

		public List<string> Files =>
			Directory.Exists(DataPath) ? Directory.GetFiles(DataPath, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(DataPath, f)).Where(f => f != "PlayerPrefs.txt").OrderBy(f => f).ToList() : new List<string>();
	}
}
