using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts the game afresh with its own temporary persistentDataPath.</summary>
	public abstract class Run : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		protected Player Start(string level = "Splash") => Player.Start(Data, level);

		/// <summary>
		/// Writes a saved slot past its tutorial, with the keys SaveAndLoadBuild.SaveGame writes: each
		/// piece's save type, position and rotation in the build, and palette colour.
		/// </summary>
		protected void SaveSlot(int n, float camSize, int bg, params (int type, Vector3 pos, Vector3 rot, Vector2 col)[] pieces)
		{
			Application.persistentDataPath = Data;
			PlayerPrefsX.SetVector3Array(n + " Positions", pieces.Select(c => c.pos).ToArray());
			PlayerPrefsX.SetVector2Array(n + " Colors", pieces.Select(c => c.col).ToArray());
			PlayerPrefsX.SetVector3Array(n + " Rotations", pieces.Select(c => c.rot).ToArray());
			PlayerPrefsX.SetIntArray(n + " Type", pieces.Select(c => c.type).ToArray());
			PlayerPrefsX.SetIntArray(n + " Pattern", new int[pieces.Length]);
			PlayerPrefsX.SetVector3Array(n + " High Point", new Vector3[pieces.Length]);
			PlayerPrefsX.SetVector3Array(n + " Low Point", new Vector3[pieces.Length]);
			PlayerPrefsX.SetIntArray(n + " On Stairs", new int[pieces.Length]);
			PlayerPrefs.SetInt(n + " Cube Count", pieces.Length);
			PlayerPrefs.SetFloat(n + " Camera Size", camSize);
			PlayerPrefs.SetInt(n + " Bg", bg);
			PlayerPrefsX.SetBool(n + "TutorialDone", true);
			PlayerPrefsX.SetBool(n + "SlotSaved", true);
			PlayerPrefs.Save();
		}

		/// <summary>Opens a slot past its tutorial as a carousel tap does ("Current Slot", then level Test); "IAP" only when a test sets it.</summary>
		protected Player OpenSlot(int slot, bool iap = false, Action prefs = null, float wait = 1.5f)
		{
			Application.persistentDataPath = Data;
			PlayerPrefs.SetInt("Current Slot", slot);
			PlayerPrefsX.SetBool(slot + "TutorialDone", true);
			if (iap) PlayerPrefsX.SetBool("IAP", true);
			prefs?.Invoke();
			PlayerPrefs.Save();
			var p = Start("Test");
			p.Wait(wait);
			return p;
		}

		/// <summary>Taps the middle of a GUI button.</summary>
		protected static void TapButton(Player p, string name, float after = 0.5f)
		{
			Rect r = GameObject.Find(name).GetComponent<GUITexture>().GetScreenRect();
			p.Tap(r.center.x, r.center.y, after);
		}

		protected static string[] Blocks(Player p) => p.Blocks.Select(Player.Describe).ToArray();

		public void Dispose()
		{
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
