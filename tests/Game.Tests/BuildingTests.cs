/*
 * Exercises building on level "Test". Most tests save slot 9 with a list of pieces (save type and
 * build position, all Red and unrotated) and open it. Taps are then aimed at block faces through
 * screen projection, and the tests check the resulting block list, glow objects, counters, light
 * height, icons and palette. The wait after each tap matters: a face tap first shows a glow and
 * adds its block after a short delay, and a second tap on the same face inside that delay deletes
 * the block instead.
 */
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
		/// <summary>
		/// Cube and Water are the save type codes that SaveSlot receives; Red is the colour of
		/// every saved piece.
		/// </summary>
		static readonly Vector2 Red = new Vector2(0.09f, 0.77f);
		const int Cube = 0, Water = 9; // save types

		/// <summary>Opens a saved slot past its tutorial, as a menu tap does: the pieces (save type, position in the build) as SaveAndLoadBuild writes them.</summary>
		Player Open(float camSize, bool iap, params (int type, Vector3 pos)[] pieces)
		{
			// Every piece is saved with zero rotation and Red, with background index 0.
			SaveSlot(9, camSize, 0, pieces.Select(c => (c.type, c.pos, Vector3.zero, Red)).ToArray());
			return OpenSlot(9, iap);
		}

		Player OneCube(bool iap = false) => Open(4, iap, (Cube, Vector3.zero));

		/// <summary>Taps the middle of a block's face on the side dir (up, left = -x, back = -z).</summary>
		static void TapFace(Player p, GameObject b, Vector3 dir, float after = 0.5f)
		{
			Bounds r = b.GetComponent<Renderer>().bounds;
			// Scaling the world bounds' extents by dir moves from the centre to that face's
			// centre: a unit cube at the origin with dir up gives (0, 0.5, 0).
			Vector3 s = Camera.main.WorldToScreenPoint(r.center + Vector3.Scale(r.extents, dir));
			p.Tap(s.x, s.y, after);
		}

		/// <summary>Two quick taps: the second lands on the glowing face before the new block comes (0.3 s).</summary>
		static void DoubleTap(Player p, GameObject b, Vector3 dir)
		{
			// A 0.1 s wait puts the second tap inside the delay before the block appears; the 1 s
			// after it lets the deletion finish.
			TapFace(p, b, dir, 0.1f);
			TapFace(p, b, dir, 1);
		}


		/// <summary>
		/// If no object has that name, the GetComponent call on null throws, so a missing object
		/// fails the test there.
		/// </summary>
		static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
		static GameObject Glow => GameObject.Find("Add_Glow");

		[Fact]
		public void FromTheStartTapsGrowABuildInTwoShapesAndDeleteABlock()
		{
			var p = Start();
			p.Wait(4.5f);
			// Both taps use fixed screen points, so they depend on the carousel and the Skip
			// button sitting where the code comment says.
			p.Tap(964, 384);         // slot 3, then Skip the tutorial at once
			p.Tap(100, 650, 1.5f);
			Assert.Equal(4, p.Blocks.Count);
			// Blocks[2] is the sample's top cube at y 1.5, so its top face gives y 2.5. For the
			// 0.1 s glow phase the count is still 4.
			TapFace(p, p.Blocks[2], Vector3.up, 0.1f);
			Assert.NotNull(Glow);
			Assert.Equal(4, p.Blocks.Count);
			p.Wait(0.5f);
			Assert.Null(Glow);
			// The new block is appended as index 4.
			Assert.Equal("Cube at (0.0, 2.5, 0.0) colour (0.10, 0.80)", Player.Describe(p.Blocks[4]));
			Assert.Equal(4, Camera.main.orthographicSize);
			TapFace(p, p.Blocks[4], Vector3.up, 1.5f);
			// Camera size goes from 4 to 5 once a block at y 3.5 would leave the view.
			Assert.Equal(5, Camera.main.orthographicSize); // the new block reached out of view
			p.Tap(235, 154);        // the cylinder icon
			TapFace(p, p.Blocks[1], Vector3.left);
			TapFace(p, p.Blocks[1], Vector3.back);
			// The double tap deletes Blocks[0], the cube at (0, -0.5, 0), so it is missing from
			// the list below; the cylinders come from the left and back taps on Blocks[1] at (0,
			// 0.5, 0).
			DoubleTap(p, p.Blocks[0], Vector3.left);
			Assert.Equal(new[] { "Cube at (0.0, 0.5, 0.0) colour (0.67, 0.50)", "Cube at (0.0, 1.5, 0.0) colour (0.67, 0.50)",
				"Cube at (1.0, -0.5, 0.0) colour (0.90, 0.25)", "Cube at (0.0, 2.5, 0.0) colour (0.10, 0.80)", "Cube at (0.0, 3.5, 0.0) colour (0.10, 0.80)",
				"Cylinder at (-1.0, 0.5, 0.0) colour (0.10, 0.80)", "Cylinder at (0.0, 0.5, -1.0) colour (0.10, 0.80)" }, Blocks(p));
			// The build re-centres on its pivot at the origin, every block under it.
			Assert.Equal(new Vector3(0, -0.5f, 0), GameObject.Find("Build").transform.position);
			Assert.All(p.Blocks, b => Assert.Equal("Build", b.transform.parent.name));
		}

		[Fact]
		public void ATopSpawnAboveTwentyRaisesTheLight()
		{
			// 21 cubes stack at x -5, z -5 from y 0 to 20; the top one shows at y 19.5, so the
			// block it spawns sits at 20.5.
			var tower = Enumerable.Range(0, 21).Select(k => (Cube, new Vector3(-5, k, -5))).ToArray();
			var p = Open(20, false, tower);
			var light = GameObject.FindWithTag("Light").transform;
			Assert.Equal(25, light.position.y);
			TapFace(p, p.Blocks[20], Vector3.up);
			Assert.Equal("Cube at (-5.0, 20.5, -5.0) colour (0.08, 0.72)", Player.Describe(p.Blocks[21]));
			// The light rises from 25 to 26, and the height is saved under a key that starts with
			// slot number 9.
			Assert.Equal(26, light.position.y);
			Assert.Equal(26, PlayerPrefs.GetFloat("9 Light Height"));
		}

		[Fact]
		public void ATapOutsideTheDrawingAreaAddsNothing()
		{
			// Right of 80% of the width, below 31% of the height, then inside.
			var p = Open(4, false, (Cube, new Vector3(3, 0, -3)), (Cube, new Vector3(-3, 0, -3)), (Cube, Vector3.zero));
			TapFace(p, p.Blocks[0], Vector3.up, 0.1f);
			Assert.Null(Glow);
			TapFace(p, p.Blocks[1], Vector3.up, 0.1f);
			Assert.Null(Glow);
			p.Wait(1);
			// A second later nothing has spawned from the two outside taps.
			Assert.Equal(3, p.Blocks.Count);
			TapFace(p, p.Blocks[2], Vector3.up);
			Assert.Equal("Cube at (0.0, 0.5, 0.0) colour (0.08, 0.72)", Player.Describe(p.Blocks[3]));
		}

		[Fact]
		public void AnimalsGoOnlyOnAnUpwardFaceAndTheBoatOnlyOnWater()
		{
			var p = Open(4, false, (Cube, Vector3.zero), (Cube, new Vector3(0, 0, 2)), (Water, new Vector3(2, 0, 0)));
			var blocks = p.Blocks.ToArray();
			var type = Find<BlockType>("Blks");
			// Writes the model type on the BlockType component on "Blks" directly, with no icon
			// tap.
			type.blockModelType = 17; // a sheep
			TapFace(p, blocks[0], Vector3.left);
			// A side face takes no animal, so the count stays 3.
			Assert.Equal(3, p.Blocks.Count);
			TapFace(p, blocks[0], Vector3.up);
			Assert.StartsWith("aDog at (0.0, 0.5, 0.0)", Player.Describe(p.Blocks.Last()));
			type.blockModelType = 19; // the boat
			TapFace(p, blocks[1], Vector3.up);
			// The plain cube's top takes no boat; only the water tile's top does, at y 0.1.
			Assert.DoesNotContain(p.Blocks, b => b.name == "aBoat");
			TapFace(p, blocks[2], Vector3.up);
			Assert.StartsWith("aBoat at (2.0, 0.1, 0.0)", Player.Describe(p.Blocks.Last()));
		}

		[Fact]
		public void ASecondTapOnTheGlowingFaceDeletesTheBlockWithAnExplosion()
		{
			var p = Open(4, false, (Cube, Vector3.zero), (Cube, Vector3.up));
			var count = Find<diagnostics>("GlobalVariables");
			var flurry = GameObject.FindWithTag("flurry").GetComponent<flurryInt>();
			// The diagnostics count on GlobalVariables and the flurryInt count both track the
			// block number, and both drop from 2 to 1.
			Assert.Equal((2, 2), (count.cubeNo, flurry.cubeNo));
			DoubleTap(p, p.Blocks[1], Vector3.up);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.09, 0.77)" }, Blocks(p));
			var explosion = GameObject.FindWithTag("Explosion");
			Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
			// The explosion stands where the deleted block was: build y 1, shown at 0.5.
			Assert.Equal(new Vector3(0, 0.5f, 0), explosion.transform.position);
			Assert.Equal((1, 1), (count.cubeNo, flurry.cubeNo));
		}

		[Fact]
		public void TheLastPlainBlockIsNeverDeleted()
		{
			var p = OneCube();
			var cube = p.Blocks[0];
			TapFace(p, cube, Vector3.up, 0.1f);
			TapFace(p, cube, Vector3.up, 0.1f);
			// The two taps put a DeleteGlow on all six faces of the lone cube, yet 1 s later the
			// glows are gone and the same cube remains.
			Assert.Equal(6, GameObject.FindGameObjectsWithTag("Glow").Count(g => g.name == "DeleteGlow(Clone)")); // on every side
			p.Wait(1);
			Assert.Empty(GameObject.FindGameObjectsWithTag("Glow"));
			Assert.Equal(new[] { cube }, p.Blocks);
			TapFace(p, cube, Vector3.up); // it takes taps again
			Assert.Equal(2, p.Blocks.Count);
		}

		[Fact]
		public void TheLastPlainBlockUnderASheepIsKeptAndGrowsNothing()
		{
			// Type 19 is saved on top of the only cube; the double tap on its side neither deletes
			// it nor adds a block.
			var p = Open(4, false, (Cube, Vector3.zero), (19, Vector3.up));
			var cube = p.Blocks[0];
			DoubleTap(p, cube, Vector3.left);
			Assert.Equal(2, p.Blocks.Count);
			Assert.Empty(GameObject.FindGameObjectsWithTag("Glow"));
			TapFace(p, cube, Vector3.left);
			Assert.Equal(3, p.Blocks.Count);
		}

		[Fact]
		public void EachShapeIconSelectsItsShapeAndOnlyItIsHighlighted()
		{
			// Bases 2 apart, tapped from the back so no new piece hides the next face.
			var bases = (from i in Enumerable.Range(-1, 4) from j in Enumerable.Range(-1, 4) orderby -(i + j) select (Cube, new Vector3(2 * i, 0, 2 * j))).ToArray();
			var p = Open(6, true, bases);
			var blocks = p.Blocks.ToArray();
			var shapes = new (int icon, string name, string mesh)[] { (1, "Cube", "cubeMesh"), (2, "Plane", "planeMesh"), (3, "Cylinder", "cylinderMesh"),
				(4, "Pyramid", "pyramidMesh"), (28, "CubeTransparent", "cubeTransparentMesh"), (5, "Minarat", "minaratMesh"), (11, "fWheel", "wheelMesh"),
				(12, "fWindow", "windowMesh1"), (13, "fGear", "gearMesh"), (14, "fWindmill", "windmillMesh1"), (15, "fPropeller", "propellerMesh"),
				(19, "fBecon", "beconMesh"), (27, "fChimney", "cylinderMesh") };
			for (int k = 0; k < shapes.Length; k++)
			{
				TapButton(p, "ModelIcon" + shapes[k].icon);
				// Exactly one "buttonbg" sits under the first uiIcon object, and its parent is the
				// icon just tapped.
				Assert.Equal(new[] { "ModelIcon" + shapes[k].icon }, GameObject.FindGameObjectsWithTag("uiIcon")[0].GetComponentsInChildren<Transform>()
					.Where(t => t.name == "buttonbg").Select(t => t.parent.name));
				TapFace(p, blocks[k], Vector3.up, 1);
				var piece = p.Blocks.Last();
				Assert.Equal(shapes[k].name, piece.name);
				// Checks mesh names rather than object names; fChimney is expected to use
				// cylinderMesh.
				Assert.Contains(shapes[k].mesh, piece.GetComponentsInChildren<MeshFilter>().Select(f => f.sharedMesh.name));
			}
			// Every icon tap plus face tap added exactly one piece.
			Assert.Equal(bases.Length + shapes.Length, p.Blocks.Count);
		}

		[Fact]
		public void APaletteTapPicksTheNearestSwatchForLaterBlocksAndTintsTheIcons()
		{
			var p = OneCube(iap: true);
			var icon = Find<GUITexture>("ModelIcon1");
			Assert.Equal(new Color(0.929f, 0.118f, 0.141f, 1), icon.color);
			Rect r = Find<GUITexture>("colBox").GetScreenRect();
			// The tap at (0.22, 0.48) of colBox snaps to the nearest swatch at (0.207, 0.504).
			p.Tap(r.xMin + 0.22f * r.width, r.yMin + 0.48f * r.height); // nearest swatch: (0.207, 0.504)
			// Picker's position is the swatch's screen point divided by 1024 and 768, with z 3.
			Assert.Equal(new Vector3((r.xMin + 0.207f * r.width) / 1024, (r.yMin + 0.504f * r.height) / 768, 3), GameObject.Find("Picker").transform.position);
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), icon.color); // the palette's pixel, halved
			TapFace(p, p.Blocks[0], Vector3.up);
			// The next block takes the swatch's coordinates, rounded to (0.21, 0.50).
			Assert.Equal("Cube at (0.0, 0.5, 0.0) colour (0.21, 0.50)", Player.Describe(p.Blocks[1]));
		}

		[Fact]
		public void TheTappedColourButtonIsHighlighted()
		{
			var p = OneCube();
			var red = Find<GUITexture>("1_Red");
			var blue = Find<GUITexture>("2_Blue");
			Assert.Equal("Red_On", red.texture.name);
			Vector3 size = blue.transform.localScale;
			TapButton(p, "2_Blue");
			Assert.Equal(("Red", "Blue_On"), (red.texture.name, blue.texture.name));
			// Highlighting scales the button's x by 1.19, compared to 4 decimal places.
			Assert.Equal(size.x * 1.19f, blue.transform.localScale.x, 4);
		}

		[Fact]
		public void TheDrawToggleStopsAndRestartsSpawning()
		{
			var p = OneCube();
			TapButton(p, "DrawMode");
			// With drawing off, a face tap adds nothing even after 1 s; a second DrawMode tap
			// turns spawning back on.
			TapFace(p, p.Blocks[0], Vector3.up, 1);
			Assert.Single(p.Blocks);
			TapButton(p, "DrawMode");
			TapFace(p, p.Blocks[0], Vector3.up);
			Assert.Equal(2, p.Blocks.Count);
		}
	}
}
