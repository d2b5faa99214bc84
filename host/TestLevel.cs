using UnityEngine;

namespace Host
{
	/// <summary>
	/// Level "Test", the build scene: the GlobalVariables object, Blks with the block and creature
	/// prefabs (TestLevelPrefabs.cs), the scene objects found by name or tag, and the UI
	/// (TestLevelUi.cs). Prefabs that the scripts instantiate without activating are kept as active
	/// children of the inactive "Prefabs" holder: outside the scene, as Unity keeps prefab assets.
	/// </summary>
	public static partial class Levels
	{
		static string BuildTest()
		{
			var assets = Make("Prefabs");
			assets.SetActive(false);
			var p = new TestPrefabs(assets.transform);

			// Scene objects the scripts find by name or tag.
			var cam = MainCamera(4, Vector3.zero);
			cam.transform.rotation = Quaternion.Euler(30, 45, 0);
			cam.transform.position = new Vector3(0, -0.5f, 0) - cam.transform.forward * 600; // far off, as MoveAwayFromOrigin's speed needs (the screen corner past z -361)
			Add<AudioListener>(cam.gameObject);
			Add<ApplyScreenTexture>(cam.gameObject);
			var hand = Add<Camera>(Make("HandCamera", "HandCamera", cam.transform));
			hand.orthographic = true;
			hand.orthographicSize = 4;
			hand.depth = 1;

			var build = Make("Build", "Build");
			build.transform.position = new Vector3(0, -0.5f, 0);
			Add<MoveToOrigin>(build);
			var rotateCam = Add<RotateCamera>(cam.gameObject);
			rotateCam.target = build.transform;
			var bird = Make("Bird", "Bird");
			bird.transform.position = new Vector3(0, -0.5f, 0);
			Add<SpawnAnimObj>(bird);
			var ground = Make("ground", "ground");
			ground.transform.position = new Vector3(0, -0.7f, 0);
			Add<MeshFilter>(ground).sharedMesh = TestPrefabs.Box("Ground", 20, 0.01f, 20);
			Add<MeshRenderer>(ground);
			var light = Make("Light", "Light");
			light.transform.position = new Vector3(0, 25, 0);
			light.transform.rotation = Quaternion.Euler(90, 0, 0);
			Add<Light>(light);
			Add<ParticleSystem>(Make("Explosion", "Explosion"));
			Add<ParticleSystem>(Make("Rain", "rain"));
			// Unity's rain sample: splash boxes under their manager, one on the build and one beyond the view.
			var splashes = Add<RainsplashManager>(Make("RainSplashes"));
			splashes.numberOfParticles = 40;
			foreach (float x in new[] { 0f, 14f })
			{
				var box = Make("RainsplashBox", null, splashes.transform);
				box.transform.position = new Vector3(x, -0.7f, 0);
				Add<MeshFilter>(box); Add<MeshRenderer>(box); Add<RainsplashBox>(box);
			}
			Add<flurryInt>(Make("flurry", "flurry"));
			Add<TextureDB>(Make("TextureDB", "allTextures"));

			var sound = Add<SoundManager>(Make("SoundManager"));
			GameObject Sound(string n) { var g = Make(n, null, sound.transform); Add<AudioSource>(g).loop = true; return g; }
			sound.gear = Sound("GearSound"); sound.windmill = Sound("WindmillSound"); sound.propeller = Sound("PropellerSound");
			sound.water = Sound("WaterSound"); sound.seagull = Sound("SeagullSound"); sound.tiger = Sound("TigerSound");
			Add<ParentalControlManager>(Make("ParentalControlManager"));
			Add<NatcorderManager>(Make("NatCorderManager"));

			// Blks: the shape and creature prefabs and their meshes, as set in the Inspector.
			var blks = Make("Blks");
			p.FillBlockType(Add<BlockType>(blks));
			var animTypes = Add<AnimObjType>(blks);
			animTypes.birdMeshL = TestPrefabs.Box("BirdWingL", 0.4f, 0.05f, 0.2f);
			animTypes.birdMeshR = TestPrefabs.Box("BirdWingR", 0.4f, 0.05f, 0.2f);
			animTypes.bird = p.Bird();

			var ui = BuildTestUi(p);

			// The GlobalVariables object: components in this order (Awake order matters).
			var gv = Make("GlobalVariables");
			Add<GlobalVariables>(gv);
			var save = Add<SaveAndLoadBuild>(gv);
			save.cube = p.DefaultCube;
			save.ground = ground;
			Add<ManagePlatform>(gv).ColorBox = ui.colBox;
			Add<Tutorial>(gv).finger = p.Finger();
			Add<RotateBuild>(gv);
			Add<PinchZoom>(gv);
			Add<RightClickZoom>(gv);
			Add<diagnostics>(gv);
			Add<ExitAppBackKey>(gv);
			return "Test";
		}
	}
}
