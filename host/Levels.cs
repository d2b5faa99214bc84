using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each level's objects as the engine's scene would: names, tags, components and the
	/// Inspector fields the scripts use. Art is blank placeholder.
	/// </summary>
	public static partial class Levels
	{
		/// <summary>Builds the level asked for (names match without regard to case) and returns its own name.</summary>
		public static string Build(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "splash": Splash(); return "Splash";
				case "menu": return BuildMenu();
				case "test": return BuildTest();
				default: throw new ArgumentException("No level " + name);
			}
		}

		// ---- helpers shared by the level builders ----
		public static GameObject Make(string name, string tag = null, Transform parent = null)
		{
			var g = new GameObject(name);
			if (tag != null) g.tag = tag;
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

		public static Texture2D Blank(int w = 4, int h = 4) => new Texture2D(w, h) { name = "blank" };

		/// <summary>A GUI button: GUITexture at viewport point (x, y), its size a fraction of the screen.</summary>
		public static GameObject GuiButton(string name, string tag, float x, float y, float w, float h, float z = 1)
		{
			var g = Make(name, tag);
			g.transform.position = new Vector3(x, y, z);
			g.transform.localScale = new Vector3(w, h, 1);
			Add<GUITexture>(g).texture = Blank();
			return g;
		}

		public static Camera MainCamera(float size, Vector3 position)
		{
			var cam = Make("Main Camera", "MainCamera");
			cam.transform.position = position;
			var c = Add<Camera>(cam);
			c.orthographic = true;
			c.orthographicSize = size;
			Add<GUILayer>(cam);
			return c;
		}

		static void Splash()
		{
			MainCamera(5, new Vector3(0, 0, -10));
			var splash = GuiButton("Splash", null, 0.5f, 0.5f, 1, 1, 0);
			Add<RemoveSplash>(splash);
		}
	}
}
