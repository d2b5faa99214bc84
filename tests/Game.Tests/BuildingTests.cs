using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Building on level "Test" (jobs 9 to 13): a tap on a face adds a block, a second tap on the
	/// glowing face deletes it, the shape icons, the palette and colour buttons, the draw toggle.
	/// </summary>
	public class BuildingTests : Run
	{
		static readonly Vector2 Red = new Vector2(0.09f, 0.77f);
		const int Cube = 0, Water = 9, Dog = 19;

		/// <summary>Opens a saved slot past its tutorial, as a menu tap does: the pieces (save type, position in the build) as SaveAndLoadBuild writes them.</summary>
		Player Open(float camSize, bool iap, params (int type, Vector3 pos)[] pieces)
		{
			Application.persistentDataPath = Data;
			int n = pieces.Length;
			PlayerPrefsX.SetVector3Array("9 Positions", pieces.Select(c => c.pos).ToArray());
			PlayerPrefsX.SetVector2Array("9 Colors", Enumerable.Repeat(Red, n).ToArray());
			PlayerPrefsX.SetIntArray("9 Type", pieces.Select(c => c.type).ToArray());
			foreach (var k in new[] { "Rotations", "High Point", "Low Point" }) PlayerPrefsX.SetVector3Array("9 " + k, new Vector3[n]);
			PlayerPrefsX.SetIntArray("9 Pattern", new int[n]);
			PlayerPrefsX.SetIntArray("9 On Stairs", new int[n]);
			PlayerPrefs.SetInt("9 Cube Count", n);
			PlayerPrefs.SetFloat("9 Camera Size", camSize);
			PlayerPrefsX.SetBool("9TutorialDone", true);
			PlayerPrefsX.SetBool("9SlotSaved", true);
			PlayerPrefsX.SetBool("IAP", iap);
			PlayerPrefs.SetInt("Current Slot", 9);
			PlayerPrefs.Save();
			var p = Start("Test");
			p.Wait(1.5f);
			return p;
		}

		Player OneCube(bool iap = false) => Open(4, iap, (Cube, Vector3.zero));

		/// <summary>Taps the middle of a block's face on the side dir (up, left = -x, back = -z).</summary>
		static void TapFace(Player p, GameObject b, Vector3 dir, float after = 0.5f)
		{
			Bounds r = b.GetComponent<Renderer>().bounds;
			Vector3 s = Camera.main.WorldToScreenPoint(r.center + Vector3.Scale(r.extents, dir));
			p.Tap(s.x, s.y, after);
		}

		/// <summary>Two quick taps: the second lands on the glowing face before the new block comes (0.3 s).</summary>
		static void DoubleTap(Player p, GameObject b, Vector3 dir)
		{
			TapFace(p, b, dir, 0.1f);
			TapFace(p, b, dir, 1);
		}

		static void TapButton(Player p, string name, float after = 0.5f)
		{
			Rect r = GameObject.Find(name).GetComponent<GUITexture>().GetScreenRect();
			p.Tap(r.center.x, r.center.y, after);
		}

		static string[] Blocks(Player p) => p.Blocks.Select(Player.Describe).ToArray();
		static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
		static GameObject Glow => GameObject.Find("Add_Glow");

		[Fact]
		public void FromTheStartTapsGrowABuildInTwoShapesAndDeleteABlock()
		{
			var p = Start();
			p.Wait(4.5f);
			p.Tap(964, 384, 1.5f);   // slot 3
			p.Tap(100, 650, 1.5f);   // Skip the tutorial
			Assert.Equal(4, p.Blocks.Count);
			TapFace(p, p.Blocks[2], Vector3.up, 0.1f);
			Assert.NotNull(Glow);
			Assert.Equal(4, p.Blocks.Count);
			p.Wait(0.5f);
			Assert.Null(Glow);
			Assert.Equal("Cube at (0.0, 2.5, 0.0) colour (0.10, 0.80)", Player.Describe(p.Blocks[4]));
			Assert.Equal(4, Camera.main.orthographicSize);
			TapFace(p, p.Blocks[4], Vector3.up, 1.5f);
			Assert.Equal(5, Camera.main.orthographicSize); // the new block reached out of view
			p.Tap(235, 154);        // the cylinder icon
			TapFace(p, p.Blocks[1], Vector3.left);
			TapFace(p, p.Blocks[1], Vector3.back);
			DoubleTap(p, p.Blocks[0], Vector3.left);
			Assert.Equal(new[] { "Cube at (0.0, 0.5, 0.0) colour (0.67, 0.50)", "Cube at (0.0, 1.5, 0.0) colour (0.67, 0.50)",
				"Cube at (1.0, -0.5, 0.0) colour (0.90, 0.25)", "Cube at (0.0, 2.5, 0.0) colour (0.10, 0.80)", "Cube at (0.0, 3.5, 0.0) colour (0.10, 0.80)",
				"Cylinder at (-1.0, 0.5, 0.0) colour (0.10, 0.80)", "Cylinder at (0.0, 0.5, -1.0) colour (0.10, 0.80)" }, Blocks(p));
			// The build re-centres on its pivot at the origin, every block under it.
			Assert.Equal(new Vector3(0, -0.5f, 0), GameObject.Find("Build").transform.position);
			Assert.All(p.Blocks, b => Assert.Equal("Build", b.transform.parent.name));
		}
	}
}
