using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: runs the game from level "Splash" (or the level named after the data folder) and reads
	/// one command a line from standard input:
	///   tap X Y [SECONDS] | drag X1 Y1 X2 Y2 | rdrag X1 Y1 X2 Y2 | mdrag X1 Y1 X2 Y2 | swipe2 X1 Y1 X2 Y2 |
	///   pinch X Y FROM TO | hold X Y SECONDS | key NAME | wait SECONDS | show | quit
	/// Screen coordinates are pixels from the bottom left of a 1024x768 screen. After each command it
	/// prints what changed for the player: the level, the blocks, the camera, what is shown, the parental
	/// gate, URLs, files, shares, the store's answers.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "playerdata");
			Engine.Log = s => { if (Environment.GetEnvironmentVariable("GAME_LOG") == "1") Console.WriteLine("  log: " + s); };
			var p = Player.Start(data, args.Length > 1 ? args[1] : "Splash");
			var view = new View(p);
			Console.WriteLine("data folder: " + data);
			p.Wait(0.1f);
			view.Print();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				Console.WriteLine("> " + line.Trim());
				float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
				try
				{
					switch (w[0])
					{
						case "quit": PlayerPrefs.Save(); return 0; // closing the app: Unity writes the prefs on quit
						case "tap": p.Tap(F(1), F(2), w.Length > 3 ? F(3) : 0.5f); break;
						case "drag": p.Drag(F(1), F(2), F(3), F(4)); break;
						case "rdrag": p.Drag(F(1), F(2), F(3), F(4), button: 1); break;
						case "mdrag": p.Drag(F(1), F(2), F(3), F(4), button: 2); break;
						case "swipe2": p.Swipe2(F(1), F(2), F(3), F(4)); break;
						case "pinch": p.Pinch(F(1), F(2), F(3), F(4)); break;
						case "hold": p.Hold(F(1), F(2), F(3)); break;
						case "key": p.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
						case "wait": p.Wait(F(1)); break;
						case "show": view.Reset(); break;
						default: Console.WriteLine("unknown command; use tap, drag, rdrag, mdrag, swipe2, pinch, hold, key, wait, show, quit"); continue;
					}
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
				{
					Console.WriteLine("bad command: " + e.Message);
					continue;
				}
				view.Print();
				if (Application.QuitCalled) { Console.WriteLine("the game quit"); return 0; }
			}
			PlayerPrefs.Save();
			return 0;
		}
	}

	/// <summary>Prints what changed since the last print.</summary>
	class View
	{
		readonly Player p;
		string level, camera;
		List<string> blocks = new List<string>(), shown = new List<string>(), files = new List<string>(), birds = new List<string>(), sounds = new List<string>();
		int urls, shares, said;
		string gate;
		static readonly Dictionary<string, string> GateWay = new() { ["0g"] = "down", ["1g"] = "left", ["2g"] = "right", ["3g"] = "up" };
		public View(Player p) { this.p = p; }
		public void Reset() { level = gate = camera = null; blocks = new List<string>(); shown = new List<string>(); birds = new List<string>(); sounds = new List<string>(); }

		/// <summary>Prints a list with its count when it changed.</summary>
		static void List(string label, List<string> now, ref List<string> before)
		{
			if (now.SequenceEqual(before)) return;
			before = now;
			Console.WriteLine(label + ": " + now.Count);
			foreach (var s in now) Console.WriteLine("  " + s);
		}

		public void Print()
		{
			if (p.Level != level) { level = p.Level; Console.WriteLine("level: " + level); }
			List("blocks", p.Blocks.Select(Player.Describe).ToList(), ref blocks);
			List("birds", p.Birds.Select(Player.DescribeBird).ToList(), ref birds);
			var sn = p.Sounds;
			if (!sn.SequenceEqual(sounds)) Console.WriteLine("sounds playing: " + (sn.Count == 0 ? "none" : string.Join(", ", sn)));
			sounds = sn;
			string cam = p.CameraView;
			if (cam != camera) { camera = cam; if (cam != null) Console.WriteLine("camera: " + cam); }
			var sh = p.Shown;
			var on = sh.Except(shown).ToList(); var off = shown.Except(sh).ToList();
			if (on.Count > 0) Console.WriteLine("shown: " + string.Join(", ", on));
			if (off.Count > 0) Console.WriteLine("hidden: " + string.Join(", ", off));
			shown = sh;
			// The build scene has no gate art: the open gate shows as the swipe it asks for.
			var pc = GameObject.Find("ParentalControlManager")?.GetComponent<ParentalControlManager>();
			string g = pc != null && pc.OpenedParentalControl ? pc.gateName : null;
			if (g != gate) Console.WriteLine(g != null ? "parental gate: swipe two fingers " + GateWay[g] + " over 40% of the screen" : "parental gate closed");
			gate = g;
			foreach (var u in Application.OpenedUrls.Skip(urls)) Console.WriteLine("opened URL: " + u);
			urls = Application.OpenedUrls.Count;
			foreach (var s in ShareSheet.Shared.Skip(shares)) Console.WriteLine("share sheet got: " + s);
			shares = ShareSheet.Shared.Count;
			foreach (var s in AppStore.Said.Skip(said)) Console.WriteLine("store: " + s);
			said = AppStore.Said.Count;
			var f = p.Files;
			foreach (var n in f.Except(files)) Console.WriteLine("file written: " + n);
			files = f;
		}
	}
}
