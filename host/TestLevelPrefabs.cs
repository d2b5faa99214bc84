using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Placeholder prefabs and meshes of level "Test". Every mesh is a box in the layout of
	/// Mesh.Cube() (triangle pairs 0/1..10/11: Back, Top, Front, Bottom, Right, Left), sized to the
	/// half-extents SpawnCube uses for that shape. Each piece tagged "Cube" carries a MeshFilter,
	/// MeshRenderer and MeshCollider on its root, the scripts that spawn, colour, delete and move it,
	/// a "Shadow" child and the named parts the scripts find.
	/// </summary>
	class TestPrefabs
	{
		readonly Transform holder;
		public readonly GameObject DefaultCube;
		readonly GameObject addGlow, addGlow1, addGlow2, deleteGlow;

		/// <summary>The palette cell of the starting red (BlockType's first colour UV).</summary>
		static readonly Vector2 Red = new Vector2(0.0848f, 0.718f);

		public TestPrefabs(Transform holder)
		{
			this.holder = holder;
			addGlow = Glow("AddGlow"); addGlow1 = Glow("AddGlow1"); addGlow2 = Glow("AddGlow2"); deleteGlow = Glow("DeleteGlow");
			// The one red cube an empty slot starts with (SaveAndLoadBuild.cube), active like a prefab asset.
			var red = Box("Cube", 1, 1, 1);
			red.uv2 = Enumerable.Repeat(Red, red.vertexCount).ToArray();
			DefaultCube = Piece("Cube", red, true, typeof(SwitchPatterns));
			DefaultCube.transform.localPosition = new Vector3(0, -0.5f, 0);
		}

		public static Mesh Box(string name, float x, float y, float z)
		{
			var m = Mesh.Cube();
			m.name = name;
			m.vertices = m.vertices.Select(v => Vector3.Scale(v, new Vector3(x, y, z))).ToArray();
			return m;
		}

		static Mesh MeshFor(string field)
		{
			string f = field.ToLowerInvariant();
			if (f.StartsWith("water")) return WaterTop(Box(field, 1, 0.2f, 1));
			if (f.StartsWith("plane") || f.StartsWith("grass")) return Box(field, 1, 0.2f, 1);
			if (f.StartsWith("wedge") || f.StartsWith("quadspike") || f.StartsWith("window")) return Box(field, 1, 0.5f, 1);
			if (f.StartsWith("arch")) return Box(field, 1, 0.08f, 1);
			if (f.StartsWith("singlespike")) return Stairs();
			if (f.StartsWith("door")) return Box(field, 1, 0.225f, 1);
			return Box(field, 1, 1, 1);
		}

		/// <summary>The top face (vertices 4..7) in the order TextureChanger animates it: 6 and 4 on the far edge, 5 and 7 on the near one.</summary>
		static Mesh WaterTop(Mesh m)
		{
			int[] to = { 0, 1, 2, 3, 5, 7, 6, 4 };
			int At(int i) => i < to.Length ? to[i] : i;
			Vector3[] v = m.vertices, nv = new Vector3[v.Length];
			for (int i = 0; i < v.Length; i++) nv[At(i)] = v[i];
			m.vertices = nv;
			m.triangles = m.triangles.Select(At).ToArray();
			return m;
		}

		/// <summary>Six steps of a sixth each, rising along local +y, local +z up (the stair stands at x 270): MoveHuman
		/// and MoveTiger find the top and bottom treads by their upward normals.</summary>
		static Mesh Stairs()
		{
			var v = new List<Vector3>(); var n = new List<Vector3>(); var t = new List<int>();
			for (int i = 0; i < 6; i++)
			{
				var step = Mesh.Cube();
				t.AddRange(step.triangles.Select(k => k + v.Count));
				v.AddRange(step.vertices.Select(p => new Vector3(p.x, (p.y + 0.5f + i) / 6 - 0.5f, (p.z + 0.5f) * (i + 1) / 6 - 0.5f)));
				n.AddRange(step.normals);
			}
			return new Mesh { name = "Stairs", vertices = v.ToArray(), normals = n.ToArray(), triangles = t.ToArray(), uv = new Vector2[v.Count], uv2 = new Vector2[v.Count] };
		}

		GameObject Glow(string name)
		{
			var g = Levels.Make(name, "Glow", holder);
			g.AddComponent<MeshFilter>().sharedMesh = Box("Glow", 1, 0.01f, 1);
			g.AddComponent<MeshRenderer>();
			return g;
		}

		static GameObject Part(string name, Transform parent, Mesh mesh = null)
		{
			var g = Levels.Make(name, null, parent);
			g.AddComponent<MeshFilter>().sharedMesh = mesh ?? Box(name, 0.3f, 0.3f, 0.3f);
			g.AddComponent<MeshRenderer>();
			return g;
		}

		/// <summary>An animated part: its own Animator and startPropRot, plus the given scripts.</summary>
		static GameObject Animated(string name, Transform parent, bool mesh, params Type[] scripts)
		{
			var g = mesh ? Part(name, parent) : Levels.Make(name, null, parent);
			g.AddComponent<Animator>();
			g.AddComponent<startPropRot>();
			foreach (var t in scripts) g.AddComponent(t);
			return g;
		}

		/// <summary>A piece tagged "Cube": root mesh and collider, the piece scripts, a Shadow child.</summary>
		GameObject Piece(string name, Mesh mesh, bool active, params Type[] extra)
		{
			var g = Levels.Make(name, "Cube", holder);
			if (!active) g.SetActive(false);
			g.AddComponent<MeshFilter>().sharedMesh = mesh;
			g.AddComponent<MeshRenderer>();
			g.AddComponent<MeshCollider>();
			var map = g.AddComponent<ColorUVMap>();
			map.addGlow = addGlow; map.addGlow1 = addGlow1; map.addGlow2 = addGlow2; map.deleteGlow = deleteGlow;
			g.AddComponent<FaceTouch>();
			g.AddComponent<SpawnCube>();
			foreach (var t in extra) g.AddComponent(t);
			g.AddComponent<MoveToPosition>();
			g.AddComponent<CheckIfVisible>();
			g.AddComponent<MoveAwayFromOrigin>();
			var shadow = Part("Shadow", g.transform, Box("Shadow", 1, 0.01f, 1));
			shadow.transform.localPosition = new Vector3(0, -0.5f, 0);
			return g;
		}

		static Transform Set(GameObject piece, string name, params string[] parts)
		{
			var set = Levels.Make(name, null, piece.transform).transform;
			foreach (var p in parts) Part(p, set);
			return set;
		}

		/// <summary>Fills every mesh and prefab field of BlockType, as the Inspector does.</summary>
		public void FillBlockType(BlockType b)
		{
			foreach (var f in typeof(BlockType).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(Mesh)))
				f.SetValue(b, MeshFor(f.Name));
			GameObject P(string name, Mesh m, params Type[] extra) => Piece(name, m, false, extra);
			b.cube = P("Cube", b.cubeMesh, typeof(SwitchPatterns));
			b.cubeTrans = P("CubeTransparent", b.cubeTransparentMesh, typeof(SwitchPatterns));
			b.plane = P("Plane", b.planeMesh);
			b.cylinder = P("Cylinder", b.cylinderMesh);
			b.chimney = P("fChimney", b.cylinderMesh);
			b.water = P("fWater", b.waterMesh, typeof(TextureChanger));
			b.water.GetComponent<TextureChanger>().tex = new Texture2D(4, 4) { name = "Water" };
			b.grass = P("fGrass", b.grassMesh, typeof(SwitchPatterns));
			b.wedge = P("Wedge", b.wedgeMesh, typeof(SwitchPatterns));
			b.quadspike = P("Quadspike", b.quadspikeMesh);
			b.arch = P("Arch", b.archMesh);
			b.pyramid = P("Pyramid", Box("Pyramid", 1, 1, 1));
			Set(b.pyramid, "PyramidSet", "Plane_Cube", "Pyramid_New", "Pyramid_New_Sphere");
			b.minarat = P("Minarat", Box("Minarat", 1, 1, 1));
			Set(b.minarat, "MinaretSet", "Minaret", "Minaret_Plane", "Minaret_Sphere_Tip");
			b.singlespike = P("Singlespike", Box("Singlespike", 1, 1, 1));
			Part("Stairs", b.singlespike.transform, b.singlespikeMesh);
			b.door = P("Door", b.doorMesh);
			var doorSet = Set(b.door, "DoorSet", "Door", "Door_Body");
			doorSet.gameObject.AddComponent<Animator>().transitions = new[] { ("Base Layer.Start", "isStartRot", "Base Layer.Rot") };
			doorSet.gameObject.AddComponent<DoorControl>();
			b.becon = P("fBecon", Box("Becon", 1, 0.75f, 1));
			Set(b.becon, "BeaconSet", "Beacon", "Beacon_Base").Find("Beacon").gameObject.AddComponent<Becon>();
			b.propeller = P("fPropeller", Box("Propeller", 1, 1.5f, 1));
			Animated("Propellor", b.propeller.transform, false);
			Part("pCube4", b.propeller.transform.Find("Propellor")); Part("polySurface1", b.propeller.transform.Find("Propellor"));
			b.gear = P("fGear", Box("Gear", 2.5f, 1, 2.5f));
			Animated("Gear", b.gear.transform, true);
			b.wheel = P("fWheel", Box("Wheel", 2, 0.5f, 2));
			Animated("Wheel", b.wheel.transform, true);
			b.flag = P("fFlag", Box("Flag", 1, 1, 1));
			Part("Flag_Cloth", Animated("FlagSet", b.flag.transform, true).transform);
			b.window = P("fWindow", Box("Window", 1, 0.5f, 1));
			var window = Animated("WindowSet", b.window.transform, false).transform;
			foreach (var w in new[] { "Window_Center", "Window_Left", "Window_Right" }) Part(w, window);
			b.windmill = P("fWindmill", Box("Windmill", 1, 1.334f, 1));
			var mill = Animated("WindmillSet", b.windmill.transform, false).transform;
			Part("Windmill", mill); Part("Windmill_Cube", mill);
			b.tree1 = Tree(P("fTree1", Box("Tree", 1.4f, 2.52f, 1.4f)), "tree1");
			b.tree2 = Tree(P("fTree2", Box("Tree", 1.4f, 2.52f, 1.4f)), "tree2");
			b.tree3 = Tree(P("fTree3", Box("Tree", 1.4f, 2.52f, 1.4f)), "tree3");

			// Creatures walk the build; their set is the animated child the Move* script drives.
			b.dog = P("aDog", Box("Dog", 1, 1, 1));
			var sheep = Animated("SheepSet", b.dog.transform, false, typeof(MoveDog)).transform;
			sheep.localPosition = new Vector3(0, -0.335f, 0); // MoveDog: feet 0.165 below the set, on the tile top
			foreach (var s in new[] { "Sheep_Left_Back_Leg", "Sheep_Right_Back_Leg", "Sheep_Left_Front_Leg", "Sheep_Right_Front_Leg", "Sheep_Body" }) Part(s, sheep);
			Part("Sheep_Nose", Part("Sheep_Head", sheep).transform);
			b.human = P("aHuman", Box("Human", 1, 1, 1));
			var human = Animated("HumanSet", b.human.transform, false, typeof(MoveHuman)).transform;
			human.localPosition = new Vector3(0, -0.15f, 0);
			foreach (var s in new[] { "Human_Body", "Human_Head", "Human_Left_Hand", "Human_Right_Hand", "Human_Left_Leg", "Human_Right_Leg" }) Part(s, human);
			b.boat = P("aBoat", Box("Boat", 1, 1, 1));
			Animated("BoatSet", b.boat.transform, true, typeof(MoveBoat)).transform.localPosition = new Vector3(0, -0.4f, 0); // MoveBoat: 0.1 above the water top
			b.tiger = P("aTiger", Box("Tiger", 1, 1, 1));
			var tiger = Animated("TigerSet", b.tiger.transform, false, typeof(MoveTiger)).transform;
			tiger.localPosition = new Vector3(0, -0.22f, 0); // MoveTiger: feet 0.28 below the set
			foreach (var s in new[] { "Tiger_Left_Back_Leg1", "Tiger_Right_Back_Leg1", "Tiger_Left_Front_Leg1", "Tiger_Right_Front_Leg4", "Tiger_Body1", "Tiger_Head" }) Part(s, tiger);
		}

		/// <summary>TreeSet parts named after BlockType's mesh fields: tree2Top3 is "Tree_Top3", tree3Branch12 "Tree_Branch_12".</summary>
		static GameObject Tree(GameObject piece, string prefix)
		{
			var set = Levels.Make("TreeSet", null, piece.transform).transform;
			foreach (var f in typeof(BlockType).GetFields().Where(f => f.FieldType == typeof(Mesh) && f.Name.StartsWith(prefix)))
			{
				string rest = f.Name.Substring(prefix.Length);
				Part(rest.StartsWith("Branch") ? "Tree_Branch_" + rest.Substring(6) : "Tree_" + rest, set);
			}
			return piece;
		}

		/// <summary>A bird (AnimObjType.bird): "Bird" flies toward its "Target"; its first child holds the wings.</summary>
		public GameObject Bird()
		{
			var g = Levels.Make("aBird", "animObj", holder);
			g.SetActive(false);
			var bird = Levels.Make("Bird", null, g.transform);
			bird.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.4f, 0.6f);
			bird.AddComponent<MoveBird>();
			bird.AddComponent<DeleteAnimatedObject>();
			var body = Animated("BirdBody", bird.transform, false);
			Part("not_the_right_wing", body.transform); Part("Right_wing", body.transform);
			Levels.Make("Target", null, g.transform);
			return g;
		}

		/// <summary>The tutorial's hand (Tutorial.finger).</summary>
		public GameObject Finger()
		{
			var g = Part("Finger", holder);
			g.AddComponent<MoveFinger>();
			return g;
		}

		public GameObject HelpScreen()
		{
			// HelpScreen.Start sizes it to 0.3 x 0.8 of the screen from its own rect.
			var g = Levels.GuiButton("HelpScreen", null, 0.5f, -0.5f, 1, 1, 2);
			g.transform.SetParent(holder, false);
			g.AddComponent<HelpScreen>();
			return g;
		}

		public GameObject FlashTexture()
		{
			var g = Levels.GuiButton("FlashTex", null, 0.5f, 0.5f, 1, 1, 20);
			g.transform.SetParent(holder, false);
			return g;
		}
	}
}
