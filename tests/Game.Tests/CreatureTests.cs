using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Creatures, birds, object sounds and animated surfaces on level "Test". No icon places a
	/// creature: the first test opens sample slot 7 from the start, the others slot 9 saved with
	/// them, with the keys SaveAndLoadBuild.SaveGame writes (type codes as it saves them), as a
	/// carousel tap opens a slot.
	/// </summary>
	public class CreatureTests : Run
	{
		const int Cube = 0, Gear = 7, Beacon = 8, Water = 9, Stairs = 13, Door = 14, Arch = 15, Sheep = 19, Human = 20, Boat = 21, Tiger = 22, Bird = 100;

		/// <summary>A piece in build space; a turn stands it up (x 270) facing that way, as a side tap does.</summary>
		static (int type, Vector3 pos, Vector3 rot) B(int type, float x, float y, float z, float turn = -1) =>
			(type, new Vector3(x, y, z), turn < 0 ? Vector3.zero : new Vector3(270, turn, 0));

		static IEnumerable<(int, Vector3, Vector3)> Floor(int x0, int x1, int z0, int z1) =>
			from x in Enumerable.Range(x0, x1 - x0 + 1) from z in Enumerable.Range(z0, z1 - z0 + 1) select B(Cube, x, 0, z);

		Player Open(float camSize, bool iap, params IEnumerable<(int type, Vector3 pos, Vector3 rot)>[] parts)
		{
			SaveSlot(9, camSize, 0, parts.SelectMany(p => p).Select(c => (c.type, c.pos, c.rot, new Vector2(0.09f, 0.77f))).ToArray());
			return OpenSlot(9, iap, wait: 0.5f);
		}

		static GameObject One(Player p, string name) => p.Blocks.FirstOrDefault(b => b.name == name);
		static Vector3 At(Player p, string name) => One(p, name).transform.position;
		static flurryInt Counts => GameObject.FindWithTag("flurry").GetComponent<flurryInt>();
		static GlobalVariables Global => GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();

		static void Tap(Player p, Vector3 world, float after = 0.5f)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			p.Tap(s.x, s.y, after);
		}

		/// <summary>Two taps within 0.2 s: a piece's face (glow, then delete) or a bird.</summary>
		static void DoubleTap(Player p, Func<Vector3> world) { Tap(p, world(), 0); Tap(p, world(), 1); }


		[Fact]
		public void FromTheStartSampleSlot7HasItsCreaturesMovingAndItsObjectSoundsPlaying()
		{
			var p = Start();
			p.Wait(4.5f);
			p.Drag(800, 384, 200, 384); // two carousel drags bring slot 7 in at the right
			p.Drag(800, 384, 200, 384);
			p.Tap(964, 384);            // slot 7, then Skip its tutorial
			p.Tap(100, 650, 1.5f);
			string[] names = { "aDog", "aHuman", "aBoat" };
			var start = names.Select(n => At(p, n)).ToArray();
			var moved = new bool[3];
			for (int s = 0; s < 40; s++)
			{
				p.Wait(0.25f);
				for (int i = 0; i < 3; i++) moved[i] |= Vector3.Distance(At(p, names[i]), start[i]) > 0.5f;
			}
			Assert.Equal(new[] { true, true, true }, moved);
			Assert.Superset(new HashSet<string> { "WaterSound", "WindmillSound", "PropellerSound" }, new HashSet<string>(p.Sounds));
		}

		[Fact]
		public void SheepHumanAndBoatWalkFromBlockToBlockTheBoatOnlyOnWater()
		{
			var p = Open(6, false, Floor(0, 3, 0, 2), new[] { B(Water, 3, 0.6f, 0), B(Water, 3, 0.6f, 1), B(Water, 3, 0.6f, 2),
				B(Boat, 3, 1.2f, 0), B(Sheep, 0, 1, 0), B(Human, 1, 1, 2) });
			string[] names = { "aDog", "aHuman", "aBoat" };
			var start = names.Select(n => At(p, n)).ToArray();
			var seen = names.Select(n => new List<Vector3>()).ToArray();
			for (int s = 0; s < 60; s++)
			{
				p.Wait(0.25f);
				for (int i = 0; i < 3; i++) seen[i].Add(At(p, names[i]));
			}
			for (int i = 0; i < 3; i++) Assert.Contains(seen[i], v => Vector3.Distance(v, start[i]) > 0.9f);
			// The boat sails the water column only; the sheep and the human keep off it (their tiles are covered).
			Assert.All(seen[2], v => Assert.True(Math.Abs(v.x - 3) < 0.01f && Math.Abs(v.y - 0.7f) < 0.01f, v.ToString()));
			Assert.All(seen[0].Concat(seen[1]), v => Assert.True(v.x < 2.6f && Math.Abs(v.y - 0.5f) < 0.01f, v.ToString()));
		}

		[Fact]
		public void TheHumanClimbsTheStairsAndPassesTheDoorAndTheArch()
		{
			// A corridor along z: the stair rises to the -z end, a door and an arch stand on walls to the west.
			// The door's upright turn was saved as it can read back from its quaternion, a little off 270.
			var p = Open(6, false, Floor(0, 0, -3, 2), new[] { B(Stairs, 0, 1, -2, 0), B(Cube, 0, 1, -3),
				B(Cube, -1, 1, 0), (Door, new Vector3(-0.3875f, 1, 0), new Vector3(270.02f, 90, 0)), B(Cube, -1, 1, 2), B(Arch, -0.46f, 1, 2, 90), B(Human, 0, 1, 1) });
			var door = GameObject.Find("Door").transform.Find("DoorSet").GetComponent<DoorControl>();
			bool up = false, inDoor = false, inArch = false, opened = false, closed = false;
			for (int s = 0; s < 600 && !(up && inDoor && inArch && closed); s++)
			{
				p.Wait(0.2f);
				Vector3 h = At(p, "aHuman");
				up |= h.y > 1.49f && h.z < -2.5f;
				inDoor |= Vector3.Distance(h, new Vector3(-0.3875f, 0.5f, 0)) < 0.01f;
				inArch |= Vector3.Distance(h, new Vector3(-0.46f, 0.5f, 2)) < 0.01f;
				opened |= door.isEnter;
				closed |= opened && !door.isEnter;
			}
			Assert.True(up, "up the stair onto the block behind it");
			Assert.True(inDoor && opened && closed, "through the door, which opened and closed");
			Assert.True(inArch, "through the arch");
		}

		[Fact]
		public void TheTigerRemovesPreyWithinReachOnly()
		{
			var p = Open(8, false, Floor(0, 2, 0, 2), Floor(9, 9, 0, 0), new[] { B(Tiger, 0, 1, 0), B(Sheep, 2, 1, 2), B(Human, 2, 1, 0), B(Sheep, 9, 1, 0) });
			Assert.Equal(2, Counts.dogNo);
			p.Wait(15);
			Assert.Null(One(p, "aHuman"));
			Assert.Single(p.Blocks, b => b.name == "aDog");
			Assert.True(At(p, "aDog").x > 8.5f, "the sheep 7 blocks away is out of reach");
			Assert.Equal((1, 0, 1), (Counts.dogNo, Counts.humanNo, Counts.tigerNo));
			Assert.Contains("TigerSound", p.Sounds);
		}

		[Fact]
		public void DeletingTheBlockUnderACreatureKillsItWithTheExplosionAndItsCountAndSoundGo()
		{
			// Each creature has a tile of its own, so it stays on it; a third tile keeps deletion allowed.
			var p = Open(6, false, Floor(0, 0, 0, 0), Floor(0, 0, 2, 2), Floor(2, 2, 2, 2), new[] { B(Human, 0, 1, 0), B(Tiger, 0, 1, 2) });
			Assert.Contains("TigerSound", p.Sounds);
			var explosion = GameObject.FindWithTag("Explosion");
			foreach (var (tile, name) in new[] { (new Vector3(0, -0.5f, 0), "aHuman"), (new Vector3(0, -0.5f, 2), "aTiger") })
			{
				Vector3 was = At(p, name);
				DoubleTap(p, () => tile + new Vector3(0, 0, -0.5f));
				Assert.Null(One(p, name));
				Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
				Assert.True(Vector3.Distance(was + Vector3.down * (name == "aHuman" ? 0.15f : 0.22f), explosion.transform.position) < 0.001f);
			}
			Assert.Equal(new[] { "Cube" }, p.Blocks.Select(b => b.name).Distinct());
			Assert.Equal((0, 0), (Counts.humanNo, Counts.tigerNo));
			Assert.DoesNotContain("TigerSound", p.Sounds);
		}

		[Fact]
		public void TheBoatOutlivesABlockBesideItThatItTurnedFrom()
		{
			// One water tile: the boat's only neighbour is the cube at its side, which it picks and refuses.
			var p = Open(6, false, Floor(0, 2, 0, 1), new[] { B(Water, 0, 0.6f, 0), B(Boat, 0, 1.2f, 0), B(Cube, 1, 1, 0) });
			p.Wait(3);
			DoubleTap(p, () => new Vector3(1, 0.5f, -0.5f));
			Assert.Null(p.Blocks.FirstOrDefault(b => b.name == "Cube" && b.transform.position.y > 0));
			Assert.NotNull(One(p, "aBoat"));
			Assert.Equal(1, Counts.boatNo);
		}

		[Fact]
		public void TheHumanHoldsStillWhileMovesAreOff()
		{
			var p = Open(6, false, Floor(0, 0, 0, 3), new[] { B(Human, 0, 1, 0) });
			while (Vector3.Distance(At(p, "aHuman"), new Vector3(0, 0.5f, 1.5f)) > 0.5f) p.Frame();
			// A finger held on a face stops the creatures until the new block comes out of it.
			Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(-0.5f, -0.5f, 3));
			Input.SetMouse(s, true); p.Frame();
			Vector3 held = At(p, "aHuman");
			int off = 0;
			for (; !Global.isAnimatedObjMove; off++) { p.Frame(); Assert.Equal(held, At(p, "aHuman")); }
			Assert.True(off > 5, off + " frames");
			Input.SetMouse(s, false);
			p.Wait(3);
			Assert.NotEqual(held, At(p, "aHuman"));
		}

		[Fact]
		public void InBirdModeATapInTheSkyMakesABirdThatFliesAndATapOnItRemovesIt()
		{
			var p = Open(6, true, Floor(0, 0, 0, 0));
			TapButton(p, "ModelIcon20");
			p.Tap(300, 600);
			var bird = Assert.Single(p.Birds);
			Assert.Equal("aBird", bird.transform.parent.name);
			Assert.Equal("Bird", bird.transform.parent.parent.name);
			Vector3 was = bird.transform.position;
			p.Wait(1);
			Assert.True(Vector3.Distance(was, bird.transform.position) > 0.5f);
			Assert.Contains("SeagullSound", p.Sounds);
			Tap(p, bird.transform.position);
			Assert.True(bird == null, "the tapped bird is gone");
		}

		[Fact]
		public void OutOfBirdModeABirdGoesOnlyOnADoubleTapAndItsSoundStops()
		{
			var p = Open(12, false, Floor(0, 0, 0, 0), new[] { B(Bird, 5, 10.5f, 5) });
			var bird = Assert.Single(p.Birds);
			Assert.Contains("SeagullSound", p.Sounds);
			// A second tap too late for a double tap only starts the count again.
			for (int i = 0; i < 2; i++) { Tap(p, bird.transform.position); Assert.Single(p.Birds); }
			DoubleTap(p, () => bird.transform.position);
			Assert.Empty(p.Birds);
			Assert.Equal(0, Counts.birdNo);
			Assert.DoesNotContain("SeagullSound", p.Sounds);
		}

		[Fact]
		public void ObjectSoundsPlayWhileTheirObjectsExist()
		{
			var p = Open(6, true, Floor(0, 1, 0, 0), new[] { B(Water, 1, 0.6f, 0) });
			Assert.Equal(new[] { "WaterSound" }, p.Sounds);
			TapButton(p, "ModelIcon13");
			Tap(p, new Vector3(0, 0, 0), 1.5f);
			GameObject gear = One(p, "fGear");
			Assert.Equal(new[] { "GearSound", "WaterSound" }, p.Sounds);
			DoubleTap(p, () => gear.transform.position + new Vector3(0, 0.5f, 0));
			Assert.Null(One(p, "fGear"));
			Assert.Equal(new[] { "WaterSound" }, p.Sounds);
		}

		[Fact]
		public void WaterAnimatesAndTakesItsEdgesFromItsNeighboursTheBeaconPulses()
		{
			// Water on two cubes; a cube stands beside the first at its level, the second has only water beside it.
			var p = Open(6, false, Floor(0, 2, 0, 0), new[] { B(Water, 0, 0.6f, 0), B(Water, 1, 0.6f, 0), B(Cube, 0, 1, 1), B(Beacon, 0, 1.875f, 1) });
			var water = p.Blocks.Where(b => b.name == "fWater").Select(b => b.GetComponent<MeshFilter>().mesh).ToArray();
			var beacon = GameObject.Find("Beacon").GetComponent<Renderer>().material;
			Vector2[] uv = water[0].uv;
			float rim = beacon.GetFloat("_RimPower");
			p.Wait(0.2f);
			Assert.NotEqual(uv[4], water[0].uv[4]);
			Assert.All(water[0].uv.Take(4).Concat(water[0].uv.Skip(8)), v => Assert.Equal(Vector2.zero, v));
			Assert.NotEqual(Vector2.zero, water[0].uv2[5]);
			Assert.Equal(Vector2.zero, water[1].uv2[5]);
			float rim2 = beacon.GetFloat("_RimPower");
			Assert.NotEqual(rim, rim2);
			Assert.InRange(rim2, 0, 2.5f);
		}

		[Fact]
		public void RainSplashBoxesSwitchOnWhenTheyComeIntoView()
		{
			var p = Open(4, false, Floor(0, 0, 0, 0));
			var boxes = GameObject.Find("RainSplashes").GetComponentsInChildren<RainsplashBox>();
			Assert.Equal(new[] { true, false }, boxes.Select(b => b.enabled));
			p.Pinch(512, 384, 400, 40);
			Assert.True(Camera.main.orthographicSize > 8);
			Assert.Equal(new[] { true, true }, boxes.Select(b => b.enabled));
		}
	}
}
