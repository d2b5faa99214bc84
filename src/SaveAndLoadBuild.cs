/*
 * Saves and restores a player's build and scene settings in numbered slots through PlayerPrefs and
 * the PlayerPrefsX helpers. Each key is the slot number followed by a suffix such as " Positions".
 * SaveCubePositions walks the objects tagged "Cube" and "animObj", turns each object's name into a
 * type code and fills parallel lists. LoadCubePositions reads the same arrays back and rebuilds
 * each object by that code from the BlockType and AnimObjType prefabs. SaveGame and LoadGame
 * bundle these with camera size, background, maximum zoom and light height. The saveTo* methods
 * swap currentSlot to a target slot, save, and then put the player's slot back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // List
using System;

/// <summary>
/// The component finds everything it works with by tag or name at runtime. Every value it keeps
/// between sessions lives in PlayerPrefs, not in its own serialized fields.
/// </summary>
[System.Serializable]

public class SaveAndLoadBuild : MonoBehaviour
{

	/////////////////
	// SAVED VALUES
	/////////////////

	private List<Vector3> posList = new List<Vector3>();
	/// <summary>
	/// These lists, together with posList above, are rebuilt on each SaveCubePositions call and
	/// kept in step: index k in every list describes the same object. They are written out as
	/// arrays under matching slot keys. highList, lowList and onStairsList carry movement data only
	/// for humans and tigers; every other object gets Vector3.zero and 0.
	/// </summary>
	private List<Vector2> colorList = new List<Vector2>();
	private List<int> typeList = new List<int>();
	private List<Vector3> rotList = new List<Vector3>();
	private List<int> patternIndexList = new List<int>();
	private List<Vector3> highList = new List<Vector3>();
	private List<Vector3> lowList = new List<Vector3>();
	private List<int> onStairsList = new List<int>();

	/// <summary>
	/// Slot whose number starts every key that the save and load methods build. The saveTo* methods
	/// set it briefly to a target slot (a new or reused index, the autosave index, or -1) and
	/// restore it afterward. Anything reading it during a save therefore sees the target slot.
	/// </summary>
	private int currentSlot;
	private int maxSlot = 3;
	private diagnostics cubeInc;
	/// <summary>
	/// Number of objects written by the last save or read by the last load. Update compares it with
	/// the children of Build and Bird.
	/// </summary>
	private int cubeCount = 0;
	private Vector3 rotation;
	/// <summary>
	/// Prefab copied when a slot has no saved objects; LoadCubePositions places that copy under the
	/// Build object.
	/// </summary>
	public GameObject cube;
	/// <summary>
	/// Awake replaces any Inspector value with the object tagged "ground". LoadCubePositions then
	/// moves it just below the lowest loaded object.
	/// </summary>
	public GameObject ground;
	private ZoomBG bg;
	private GameObject bgChanger;
	private GameObject build;
	private GameObject bird;
	private ApplyScreenTexture applyTex;
	private GameObject global;

	private BlockType blcks;
	private AnimObjType anobjs;
	/// <summary>
	/// Slot index that saveToSlot found without a "SlotSaved" flag. 0 means none was found;
	/// saveToSlotOverwrite uses the value and then clears it.
	/// </summary>
	int emptySlot =0;
	/// <summary>
	/// Cleared at the end of saveToSlot and autosaveToSlotCurrent; nothing in this class sets it to
	/// true.
	/// </summary>
	public bool isSaving = false;
	/// <summary>
	/// Slot number most recently targeted by saveToSlotNew, saveToSlotCurrent or
	/// saveToSlotOverwrite. It keeps that value after currentSlot has been put back.
	/// </summary>
	public int saveCounter=0;
	public menuSelector snap;
	private TextureDB texs;
	/// <summary>
	/// Lowest local y among the loaded positions. It starts at Vector3.zero, so it never rises
	/// above zero, and only its y component ever changes.
	/// </summary>
	private Vector3 lowestPoint = Vector3.zero;
	private SoundManager soundMan;
	flurryInt flurryObj;
	private GameObject unlock;

	///////////////////
	//
	// Awake
	//
	// Use this for initialization
	//
	///////////////////

	public virtual void Awake()
	{
		//Get References

		flurryObj=(flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		// A count of -1 cannot equal any child count, so the check in Update stays false until a
		// save or a load stores the real number.
		cubeCount = -1;
		// Each lookup chains GetComponent onto a Find result. A missing tag or object name
		// therefore throws here and leaves the fields after it unset.
		cubeInc = (diagnostics)GameObject.Find("GlobalVariables").GetComponent(typeof(diagnostics));
		bg = (ZoomBG)GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent(typeof(ZoomBG) );
		build = GameObject.FindGameObjectWithTag("Build");
		bird = GameObject.FindGameObjectWithTag("Bird");
		applyTex = (ApplyScreenTexture)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ApplyScreenTexture) );
		global = GameObject.Find("GlobalVariables");
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a first run starts on slot 0;
		// LoadCubePositions later maps 0 to slot 1.
		currentSlot =  PlayerPrefs.GetInt ("Current Slot");
		snap = (menuSelector)GameObject.FindGameObjectWithTag("MenuButton").GetComponent(typeof(menuSelector ));
		texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");
		blcks = (BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType));
		anobjs = (AnimObjType)GameObject.Find("Blks").GetComponent(typeof(AnimObjType));
		blcks.blockModelType = 0;
		ground = GameObject.FindGameObjectWithTag("ground");
		bgChanger = GameObject.FindGameObjectWithTag("draw");
		soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));

		unlock = GameObject.FindGameObjectWithTag("unlock");

		// finishedTutorial gates runLvl below. A slot without the TutorialDone flag holds back
		// loading until finishedTutorial becomes true, which CheckIfFirstRun does once the slot's
		// tutorial count reaches 4.
		if (!PlayerPrefsX.GetBool (currentSlot + "TutorialDone")) {
			GetComponent<GlobalVariables> ().finishedTutorial = false;
		} else {
			GetComponent<GlobalVariables> ().finishedTutorial = true;
		}

		// Both coroutines start in the same frame. CheckIfFirstRun may start the tutorial and load
		// slot 1 through LoadGame(1), while runLvl waits for the tutorial flag and then reloads
		// the stored slot with LoadGame(0).
		StartCoroutine(CheckIfFirstRun());
		StartCoroutine(runLvl());
	}


	///////////////////
	//
	// Update
	//
	// Update is called once per frame
	//
	///////////////////

	public virtual void Update(){
		// Checked every frame: when the children of Build and Bird together equal cubeCount,
		// texs.isNoExit is cleared. Objects passed to Destroy stay children until the frame ends,
		// so right after a reload the sum can be larger than cubeCount.
		if(GameObject.FindGameObjectWithTag ("Build").transform.childCount + GameObject.FindGameObjectWithTag ("Bird").transform.childCount == cubeCount)
			texs.isNoExit = false;
	}

	/// <summary>
	/// Polls once per frame until finishedTutorial is true, then removes every object tagged "Cube"
	/// and loads the stored slot.
	/// </summary>
	public virtual IEnumerator runLvl(){
		while (GetComponent<GlobalVariables>().finishedTutorial == false)
			yield return null;
		// When nothing carries the tag, the array is empty and the loop destroys nothing.
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		if(cubes!=null){
			foreach(GameObject block in cubes)
				Destroy(block);
		}
		// Destroy takes effect only at the end of the frame, and LoadGame runs synchronously up to
		// its first yield. The restored objects are therefore built while the old ones still exist
		// for the rest of this frame.
		StartCoroutine(LoadGame(0));
	}

	public virtual int GetCurrentSlot(){
		return currentSlot;
	}

	/// <summary>
	/// Switches the player to slot pSlot: the current blocks and birds are removed, then that slot
	/// is loaded.
	/// </summary>
	public virtual void LoadSlot(int pSlot){

		currentSlot = pSlot;
		// LoadGame(0) rereads "Current Slot" from PlayerPrefs, so writing pSlot there first is
		// what makes the load use it. Setting the field alone would be overwritten by that read.
		PlayerPrefs.SetInt ("Current Slot", currentSlot);
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		foreach(GameObject block in cubes)
			Destroy(block);
		// Birds are removed too; LoadCubePositions makes the slot's own.
		GameObject[] birds = GameObject.FindGameObjectsWithTag("animObj");
		foreach(GameObject animObj in birds)
			Destroy(animObj);
		StartCoroutine(LoadGame(0));
	}

	////////////////////
	//
	// Save Cube Variables
	//
	////////////////////

	public virtual void SaveCubePositions(){
		

		// All eight lists are emptied, so the save reflects only the objects present now and none
		// from an earlier save.
		posList.Clear();
		colorList.Clear();
		typeList.Clear();
		rotList.Clear();
		patternIndexList.Clear();
		highList.Clear();
		lowList.Clear();
		onStairsList.Clear();
		// Blocks are walked first and birds after, so in the saved arrays every bird follows every
		// block. The shared counter i gives the total of both.
		GameObject[] cubesObj = GameObject.FindGameObjectsWithTag("Cube");
		GameObject[] aniObj = GameObject.FindGameObjectsWithTag("animObj");
		int i=0;
		// Each case below adds exactly one entry to each of the six per-type lists, matching the
		// position and rotation just added. Index k therefore stays aligned across all eight
		// arrays.
		foreach (GameObject cu in cubesObj){
			// Local values are relative to the parent (Build for blocks, Bird for birds).
			// LoadCubePositions applies them as local values after it has re-parented each copy.
			posList.Add(cu.transform.localPosition);
			rotList.Add(cu.transform.localEulerAngles);
			// The object's name picks the type code. LoadCubePositions gives its copies these same
			// names, so saving after a load recognises them again. Example: an object named
			// "Wedge" is stored as type 11, with the first second-channel UV of its mesh as its
			// color and its SwitchPatterns index as its pattern.
			switch (cu.name) {
			case "Cube":
				typeList.Add (0);
				// uv2[0] is the first entry of the mesh's second UV set; on load the same pair is
				// handed to ColorUVMap.SetColor.
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);
				// Cube, CubeTransparent, Wedge and fGrass store their SwitchPatterns index; every
				// other case stores 0.
				patternIndexList.Add(cu.GetComponent<SwitchPatterns> ().getIndex());	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);	
				break;
			// 514 is the type code for transparent cubes; LoadCubePositions has a case with the
			// same number.
			case "CubeTransparent":
				typeList.Add (514);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);
				patternIndexList.Add(cu.GetComponent<SwitchPatterns> ().getIndex());	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);	
				break;
			case "Plane":
				typeList.Add (1);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);	
				break;
			case "Pyramid":
				typeList.Add (2);
				// For nested models the color is read from a named child's mesh. Transform.Find
				// returns null when a child name does not match, and the chained call then throws
				// a NullReferenceException.
				colorList.Add(cu.transform.Find("PyramidSet").Find("Pyramid_New").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);		
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "Cylinder":
				typeList.Add (3);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "fPropeller":
				typeList.Add (6);
				colorList.Add(cu.transform.Find("Propellor").Find("pCube4").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fGear":
				typeList.Add (7);
				colorList.Add(cu.transform.Find("Gear").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fBecon":
				typeList.Add (8);
				colorList.Add(cu.transform.Find("BeaconSet").Find("Beacon_Base").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);					
				patternIndexList.Add(0);
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "fWater":
				typeList.Add (9);
				// Water stores a fixed UV pair instead of reading a mesh. The same constant is
				// stored for the animals, the three trees, grass and birds.
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "Minarat":
				typeList.Add (10);
				colorList.Add(cu.transform.Find("MinaretSet").Find("Minaret").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "Wedge":
				typeList.Add (11);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(cu.GetComponent<SwitchPatterns> ().getIndex());
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);	
				break;
			case "Quadspike":
				typeList.Add (12);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "Singlespike":
				typeList.Add (13);
				colorList.Add(cu.transform.Find("Stairs").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "Door":
				typeList.Add (14);
				colorList.Add(cu.transform.Find("DoorSet").Find("Door").GetComponent<MeshFilter> ().mesh.uv2[0]);					
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "Arch":
				typeList.Add (15);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);		
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fFlag":
				typeList.Add (16);
				colorList.Add(cu.transform.Find("FlagSet").Find("Flag_Cloth").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fWindow":
				typeList.Add (17);
				colorList.Add(cu.transform.Find("WindowSet").Find("Window_Center").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);		
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);
				onStairsList.Add (0);
				break;
			case "fWindmill":
				typeList.Add (18);
				colorList.Add(cu.transform.Find("WindmillSet").Find("Windmill").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);		
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "aDog":
				typeList.Add (19);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "aHuman":
				typeList.Add (20);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				// Humans and tigers are the only types that store movement data: the high point,
				// the low point and the stairs value, taken from their MoveHuman or MoveTiger
				// component. LoadCubePositions hands these back through setData.
				highList.Add (cu.transform.Find("HumanSet").gameObject.GetComponent<MoveHuman> ().getHighPoint ());
				lowList.Add (cu.transform.Find("HumanSet").gameObject.GetComponent<MoveHuman> ().getLowPoint ());
				onStairsList.Add (cu.transform.Find("HumanSet").gameObject.GetComponent<MoveHuman> ().getStairs ());
				break;
			case "aBoat":
				typeList.Add (21);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "aTiger":
				typeList.Add (22);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (cu.transform.Find("TigerSet").gameObject.GetComponent<MoveTiger> ().getHighPoint ());
				lowList.Add (cu.transform.Find("TigerSet").gameObject.GetComponent<MoveTiger> ().getLowPoint ());
				onStairsList.Add (cu.transform.Find("TigerSet").gameObject.GetComponent<MoveTiger> ().getStairs ());
				break;
			case "fTree1":
				typeList.Add (23);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fTree2":
				typeList.Add (24);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fTree3":
				typeList.Add (25);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fGrass":
				typeList.Add (26);
				colorList.Add(new Vector2(0.96f, 0.17f));	
				patternIndexList.Add(cu.GetComponent<SwitchPatterns> ().getIndex());
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fChimney":
				typeList.Add (27);
				colorList.Add(cu.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			case "fWheel":
				typeList.Add (28);
				colorList.Add(cu.transform.Find("Wheel").gameObject.GetComponent<MeshFilter> ().mesh.uv2[0]);	
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;
			}
			i++;
		}

		// Objects tagged "animObj" are recorded after all blocks. Only the name "aBird" is matched
		// here, and it gets type code 100.
		foreach (var ob in aniObj){
			posList.Add(ob.transform.localPosition);
			rotList.Add(ob.transform.localEulerAngles);
			switch (ob.name) {
			case "aBird":
				typeList.Add (100);
				colorList.Add(new Vector2(0.96f, 0.17f));		
				patternIndexList.Add(0);	
				highList.Add (Vector3.zero);
				lowList.Add (Vector3.zero);	
				onStairsList.Add (0);
				break;	
			}
			i++;
		}

		// i counts every object visited in both loops; with three blocks and two birds it is 5,
		// and that becomes the saved count.
		cubeCount = i;

		// Keys join the slot number and a suffix. For slot 3 they read "3 Rotations", "3 Colors"
		// and so on; slot -1 gives "-1 Rotations".
		string rotationString = currentSlot + " Rotations";
		string colorString = currentSlot + " Colors";
		string posString = currentSlot + " Positions";
		string cubeCountString = currentSlot + " Cube Count";
		string typeString = currentSlot + " Type";
		string patternString = currentSlot + " Pattern";
		string highString = currentSlot + " High Point";
		string lowString = currentSlot + " Low Point";
		string stairString = currentSlot + " On Stairs";
		string legacy = currentSlot + "legacy";

		Vector3[] highArray = highList.ToArray ();
		Vector3[] lowArray = lowList.ToArray ();
		int[] stairArray = onStairsList.ToArray ();
		int[] patternArray = patternIndexList.ToArray ();
		Vector2[] colorArray = colorList.ToArray ();
		Vector3[] posArray = posList.ToArray ();
		int[] typeArray = typeList.ToArray ();
		Vector3[] rotArray = rotList.ToArray ();

		// "Current Slot" is written with the slot being saved. The saveTo* callers therefore write
		// it again afterward with the player's own slot.
		PlayerPrefs.SetInt ("Current Slot", currentSlot);

		// With no objects the arrays are not written, and arrays from an earlier save of the slot
		// stay under their keys. LoadCubePositions reads those arrays but loops only up to the
		// stored count, so with a count of 0 they go unused.
		if (cubeCount > 0) {
			PlayerPrefsX.SetVector3Array (highString, highArray);
			PlayerPrefsX.SetVector3Array (lowString, lowArray);
			PlayerPrefsX.SetIntArray (stairString, stairArray);
			PlayerPrefsX.SetVector3Array (posString, posArray);
			PlayerPrefsX.SetVector3Array (rotationString, rotArray);
			PlayerPrefsX.SetVector2Array (colorString, colorArray);
			PlayerPrefsX.SetIntArray (typeString, typeArray);
			PlayerPrefsX.SetIntArray (patternString, patternArray);
		}//cube count more zero

		// The count is written even when it is zero; a zero count is what makes a later load
		// create the default cube. The slot's "legacy" flag is set to false on every save.
		PlayerPrefs.SetInt (cubeCountString, cubeCount);
		PlayerPrefsX.SetBool (legacy, false);

	}

	////////////////////
	//
	// Load Cube Variables
	//
	////////////////////	

	public virtual void LoadCubePositions(){
		// lowestPoint and the soundMan counters start from zero, and flurryObj.resetCount is
		// called, because the switch below raises them again once per loaded object.
		lowestPoint = Vector3.zero;
		flurryObj.resetCount();
		soundMan.gearNo = soundMan.waterNo = soundMan.tigerNo = soundMan.propNo = soundMan.windmillNo = soundMan.birdNo = 0;
		// The build is returned to no rotation, and RotateBuild is set to 0 further down. This
		// lets TransformPoint at the end place the ground from an unrotated build.
		build.transform.rotation = Quaternion.identity;
		blcks = (BlockType) GameObject.Find("Blks").GetComponent(typeof(BlockType));
		// A stored slot of 0, which is what GetInt gives when nothing was saved, loads slot 1
		// instead.
		if (currentSlot == 0)
			currentSlot = 1;
		//Load all the variables

		string colorString = currentSlot + " Colors";
		string posString = currentSlot + " Positions";
		string rotString = currentSlot + " Rotations";
		string cubeCountString = currentSlot + " Cube Count";
		string typeString = currentSlot + " Type";
		string highString = currentSlot + " High Point";
		string lowString = currentSlot + " Low Point";
		string stairString = currentSlot + " On Stairs";
		string patternString = currentSlot + " Pattern";

		// Each array and the count are read under separate keys. The loop indexes every array by j
		// up to cubeCount, so all of them must hold at least that many entries; SaveCubePositions
		// writes them together to keep that true.
		int[] patternArray = PlayerPrefsX.GetIntArray (patternString);
		Vector3[] highArray = PlayerPrefsX.GetVector3Array (highString);
		Vector3[] lowArray = PlayerPrefsX.GetVector3Array (lowString);
		int[] stairArray = PlayerPrefsX.GetIntArray (stairString);
		Vector3[] posArray = PlayerPrefsX.GetVector3Array(posString);
		Vector3[] rotArray = PlayerPrefsX.GetVector3Array(rotString);
		Vector2[] colorArray = PlayerPrefsX.GetVector2Array(colorString);
		int[] typeArray = PlayerPrefsX.GetIntArray(typeString);
		cubeCount = PlayerPrefs.GetInt(cubeCountString);
	
		// RotateBuild is reset to a Y rotation of 0, matching the identity rotation already given
		// to the build.
		global.GetComponent <RotateBuild> ().SetYRotation (0);

		GameObject[] cubes;

		// Recreates Blank Cube if currentSlot is new
		if(cubeCount == 0){
			

			//Set Default Red good				
			global.GetComponent<GlobalVariables>().SetCurrentColor("Red");
			// With no saved objects, the current color is set to "Red". The color button named
			// "1_Red" then calls ResetAllTextures and turns its own texture on.
			cubes = GameObject.FindGameObjectsWithTag("ColorButton");
			for(int i = 0; i < cubes.Length; i++){
				if(cubes[i].name=="1_Red"){
					cubes[i].GetComponent<ChangeColor> ().ResetAllTextures ();
					cubes[i].GetComponent<ChangeColor> ().SetTextureOn ();}}
			
			// One copy of the cube prefab is placed under Build and named "Cube", which
			// SaveCubePositions records as type 0.
			GameObject tx = Instantiate (cube, cube.transform.position, cube.transform.rotation);
			tx.name = "Cube";
			tx.transform.parent = build.transform;
		}

		// Recreates Previous Cubes

		for(int j =0; j<cubeCount;j++){
			// Every case creates one copy, names it, sets its meshes from blcks or anobjs and
			// parents it. Every case except birds also hides the copy's Shadow child. The lines
			// after the switch then place the copy.
			GameObject uav = null;
			// The codes match SaveCubePositions: 0 Cube, 514 CubeTransparent, 1 Plane, 2 Pyramid,
			// 3 Cylinder, 6 to 28 the other named models, and 100 aBird.
			switch (typeArray[j]){
			case 0:
				// cubeInc.cubeNo counts codes 0, 514, 1 to 3, 10 to 15, 26 and 27. cubeInc.fbxNo
				// counts codes 6 to 9, 16 to 18 and 28. Animals, trees and birds add to neither.
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.cubeNo+=1;
				uav = Instantiate (blcks.cube, blcks.cube.transform.position,blcks.cube.transform.rotation);
				uav.SetActive(true);
				// Instantiate gives the copy a "(Clone)" suffix, so the name is reset to the exact
				// string SaveCubePositions switches on.
				uav.name = "Cube";
				uav.GetComponent<MeshFilter> ().mesh = blcks.cubeMesh;
				// Parenting under Build happens before the localPosition assignment after the
				// switch, so the saved local coordinates are applied in Build's space.
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);

				// The saved UV pair goes back to ColorUVMap; then the pattern index is restored
				// and switchTex applied, as the Wedge and fGrass cases also do.
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				uav.GetComponent<SwitchPatterns> ().setIndex (patternArray[j]);	
				uav.GetComponent<SwitchPatterns> ().switchTex();
				break;
			case 514:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.cubeTransNo+=1;
				uav = Instantiate (blcks.cubeTrans, blcks.cube.transform.position,blcks.cube.transform.rotation);
				uav.SetActive(true);
				uav.name = "CubeTransparent";
				uav.GetComponent<MeshFilter> ().mesh = blcks.cubeTransparentMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);

				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 1:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.planeNo+=1;
				uav = Instantiate (blcks.plane, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Plane";
				uav.GetComponent<MeshFilter> ().mesh = blcks.planeMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);

				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 2:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.pyramidNo+=1;
				uav = Instantiate (blcks.pyramid, blcks.plane.transform.position,blcks.plane.transform.rotation);		
				uav.SetActive(true);
				uav.name = "Pyramid";
				uav.transform.Find ("PyramidSet").Find ("Plane_Cube").gameObject.GetComponent<MeshFilter> ().mesh = blcks.pyramidMesh1;
				uav.transform.Find("PyramidSet").Find ("Pyramid_New").gameObject.GetComponent<MeshFilter> ().mesh = blcks.pyramidMesh;
				uav.transform.Find("PyramidSet").Find ("Pyramid_New_Sphere").gameObject.GetComponent<MeshFilter> ().mesh = blcks.pyramidMesh2;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);

				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 3:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.cylinderNo+=1;
				uav = Instantiate (blcks.cylinder, blcks.plane.transform.position,blcks.plane.transform.rotation);		
				uav.SetActive(true);
				uav.name = "Cylinder";
				uav.GetComponent<MeshFilter> ().mesh = blcks.cylinderMesh;
				uav.transform.parent = build.transform;

				uav.transform.Find("Shadow").gameObject.SetActive(false);

				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 6:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.propNo+=1;
				uav = Instantiate (blcks.propeller, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fPropeller";
				uav.transform.Find("Propellor").Find("pCube4").gameObject.GetComponent<MeshFilter> ().mesh = blcks.propellerMesh;
				uav.transform.Find("Propellor").Find("polySurface1").gameObject.GetComponent<MeshFilter> ().mesh = blcks.propellerMesh2;
				// startRot is called on the moving child of propellers, gears, flags, windows,
				// windmills, wheels, the four animals and birds. Beacons, water, minarets, trees
				// and the block shapes get no such call.
				uav.transform.Find("Propellor").gameObject.GetComponent<startPropRot> ().startRot();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);

				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				// soundMan counters are raised only for propellers, gears, water, windmills,
				// tigers and birds. These are the same counters zeroed at the start of this
				// method.
				soundMan.propNo+=1;
				break;
			case 7:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.gearNo+=1;
				uav = Instantiate (blcks.gear, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fGear";
				uav.transform.Find("Gear").gameObject.GetComponent<MeshFilter> ().mesh = blcks.gearMesh;
				uav.transform.Find("Gear").gameObject.GetComponent<startPropRot>().startRot();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);

				soundMan.gearNo+=1;
				break;
			case 8:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.beaconNo+=1;
				uav = Instantiate (blcks.becon, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fBecon";
				uav.transform.Find("BeaconSet").Find("Beacon").gameObject.GetComponent<MeshFilter> ().mesh = blcks.beconMesh;
				uav.transform.Find("BeaconSet").Find("Beacon_Base").gameObject.GetComponent<MeshFilter> ().mesh = blcks.beconMesh2;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 9:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.waterNo+=1;
				uav = Instantiate (blcks.water, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fWater";
				uav.GetComponent<MeshFilter> ().mesh = blcks.waterMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				soundMan.waterNo+=1;
				break;
			case 10:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.minaretNo+=1;
				uav = Instantiate (blcks.minarat, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Minarat";
				uav.transform.Find("MinaretSet").Find("Minaret").gameObject.GetComponent<MeshFilter> ().mesh = blcks.minaratMesh;
				uav.transform.Find("MinaretSet").Find("Minaret_Plane").gameObject.GetComponent<MeshFilter> ().mesh = blcks.minaratMesh1;
				uav.transform.Find("MinaretSet").Find("Minaret_Sphere_Tip").gameObject.GetComponent<MeshFilter> ().mesh = blcks.minaratMesh2;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 11:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.wedgeNo+=1;
				uav = Instantiate (blcks.wedge, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Wedge";
				uav.GetComponent<MeshFilter> ().mesh = blcks.wedgeMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				
				uav.GetComponent<SwitchPatterns> ().setIndex (patternArray [j]);
				uav.GetComponent<SwitchPatterns> ().switchTex ();
				break;
			case 12:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.quadspikeNo+=1;
				uav = Instantiate (blcks.quadspike, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Quadspike";
				uav.GetComponent<MeshFilter> ().mesh = blcks.quadspikeMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 13:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.stairsNo+=1;
				uav = Instantiate (blcks.singlespike, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Singlespike";	
				uav.transform.Find("Stairs").gameObject.GetComponent<MeshFilter> ().mesh = blcks.singlespikeMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 14:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.doorNo+=1;
				uav = Instantiate (blcks.door, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Door";
				uav.transform.Find("DoorSet").Find("Door").gameObject.GetComponent<MeshFilter> ().mesh = blcks.doorMesh;
				uav.transform.Find("DoorSet").Find("Door_Body").gameObject.GetComponent<MeshFilter> ().mesh = blcks.doorMesh2;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 15:
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				flurryObj.archNo+=1;
				uav = Instantiate (blcks.arch, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "Arch";
				uav.GetComponent<MeshFilter> ().mesh = blcks.archMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 16:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.flagNo+=1;
				uav = Instantiate (blcks.flag, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fFlag";
				uav.transform.Find("FlagSet").gameObject.GetComponent<MeshFilter> ().mesh = blcks.flagMesh;
				uav.transform.Find("FlagSet").gameObject.GetComponent<startPropRot>().startRot();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 17:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.windowNo+=1;
				uav = Instantiate (blcks.window, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fWindow";
				uav.transform.Find("WindowSet").Find("Window_Center").gameObject.GetComponent<MeshFilter> ().mesh = blcks.windowMesh1;
				uav.transform.Find("WindowSet").Find("Window_Left").gameObject.GetComponent<MeshFilter> ().mesh = blcks.windowMesh2;
				uav.transform.Find("WindowSet").Find("Window_Right").gameObject.GetComponent<MeshFilter> ().mesh = blcks.windowMesh3;
				uav.transform.Find("WindowSet").gameObject.GetComponent<startPropRot>().startRot();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 18:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.windmillNo+=1;
				uav = Instantiate (blcks.windmill, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fWindmill";
				uav.transform.Find("WindmillSet").Find("Windmill").gameObject.GetComponent<MeshFilter> ().mesh = blcks.windmillMesh1;
				uav.transform.Find("WindmillSet").Find("Windmill_Cube").gameObject.GetComponent<MeshFilter>().mesh = blcks.windmillMesh2;
				uav.transform.Find("WindmillSet").gameObject.GetComponent<startPropRot> ().startRot ();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				soundMan.windmillNo+=1;
				break;
			case 19:
				flurryObj.dogNo+=1;
				uav = Instantiate (blcks.dog, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "aDog";
				uav.transform.Find("SheepSet").Find("Sheep_Left_Back_Leg").gameObject.GetComponent<MeshFilter> ().mesh = blcks.dogBackLLegMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Right_Back_Leg").gameObject.GetComponent<MeshFilter> ().mesh = blcks.dogBackRLegMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Left_Front_Leg").gameObject.GetComponent<MeshFilter>().mesh = blcks.dogFrontLLegMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Right_Front_Leg").gameObject.GetComponent<MeshFilter> ().mesh = blcks.dogFrontRLegMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Body").gameObject.GetComponent<MeshFilter>().mesh = blcks.dogBodyMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Head").gameObject.GetComponent<MeshFilter> ().mesh = blcks.dogHeadMesh;
				uav.transform.Find("SheepSet").Find("Sheep_Head").Find("Sheep_Nose").gameObject.GetComponent<MeshFilter> ().mesh = blcks.dogNoseMesh;
				uav.transform.Find("SheepSet").gameObject.GetComponent<startPropRot> ().startRot ();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 20:
				flurryObj.humanNo+=1;
				uav = Instantiate (blcks.human, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "aHuman";
				uav.transform.Find("HumanSet").Find("Human_Body").gameObject.GetComponent<MeshFilter> ().mesh = blcks.humanBodyMesh;
				uav.transform.Find("HumanSet").Find("Human_Head").gameObject.GetComponent<MeshFilter> ().mesh = blcks.humanHeadMesh;
				uav.transform.Find("HumanSet").Find("Human_Left_Hand").gameObject.GetComponent<MeshFilter>().mesh = blcks.humanLHandMesh;
				uav.transform.Find("HumanSet").Find("Human_Right_Hand").gameObject.GetComponent<MeshFilter> ().mesh = blcks.humanRHandMesh;
				uav.transform.Find("HumanSet").Find("Human_Left_Leg").gameObject.GetComponent<MeshFilter>().mesh = blcks.humanLLegMesh;
				uav.transform.Find("HumanSet").Find("Human_Right_Leg").gameObject.GetComponent<MeshFilter> ().mesh = blcks.humanRLegMesh;
				uav.transform.Find("HumanSet").gameObject.GetComponent<startPropRot> ().startRot ();
				uav.transform.parent = build.transform;
				// setData receives the stairs value, the high point and the low point in that
				// order, read from the same index j that the save wrote them to.
				uav.transform.Find("HumanSet").gameObject.GetComponent<MoveHuman> ().setData (stairArray[j], highArray[j], lowArray[j]);
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 21:
				flurryObj.boatNo+=1;
				uav = Instantiate (blcks.boat, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "aBoat";
				uav.transform.Find("BoatSet").gameObject.GetComponent<MeshFilter> ().mesh = blcks.boatMesh;
				uav.transform.Find("BoatSet").gameObject.GetComponent<startPropRot> ().startRot ();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 22:
				flurryObj.tigerNo+=1;
				uav = Instantiate (blcks.tiger, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "aTiger";
				uav.transform.Find("TigerSet").Find("Tiger_Left_Back_Leg1").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tigerBackLLegMesh;
				uav.transform.Find("TigerSet").Find("Tiger_Right_Back_Leg1").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tigerBackRLegMesh;
				uav.transform.Find("TigerSet").Find("Tiger_Left_Front_Leg1").gameObject.GetComponent<MeshFilter>().mesh = blcks.tigerFrontLLegMesh;
				uav.transform.Find("TigerSet").Find("Tiger_Right_Front_Leg4").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tigerFrontRLegMesh;
				uav.transform.Find("TigerSet").Find("Tiger_Body1").gameObject.GetComponent<MeshFilter>().mesh = blcks.tigerBodyMesh;
				uav.transform.Find("TigerSet").Find("Tiger_Head").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tigerHeadMesh;
				uav.transform.Find("TigerSet").gameObject.GetComponent<startPropRot> ().startRot ();
				uav.transform.parent = build.transform;
				uav.transform.Find("TigerSet").gameObject.GetComponent<MoveTiger> ().setData (stairArray[j], highArray[j], lowArray[j]);
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				soundMan.tigerNo+=1;
				break;
			case 23:
				flurryObj.tree1No+=1;
				uav = Instantiate (blcks.tree1, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fTree1";
				uav.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree1Trunk;
				uav.transform.Find("TreeSet").Find("Tree_Top").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree1Top;
				uav.transform.Find("TreeSet").Find("Tree_Branch_1").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree1Branch1;
				uav.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree1Branch2;
				uav.transform.Find("TreeSet").Find("Tree_Branch_3").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree1Branch3;
				uav.transform.Find("TreeSet").Find("Tree_Branch_4").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree1Branch4;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 24:
				flurryObj.tree2No+=1;
				uav = Instantiate (blcks.tree2, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fTree2";
				uav.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Trunk;
				uav.transform.Find("TreeSet").Find("Tree_Top").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top;
				uav.transform.Find("TreeSet").Find("Tree_Top1").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top1;
				uav.transform.Find("TreeSet").Find("Tree_Top2").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top2;
				uav.transform.Find("TreeSet").Find("Tree_Top3").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top3;
				uav.transform.Find("TreeSet").Find("Tree_Top4").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top4;
				uav.transform.Find("TreeSet").Find("Tree_Top5").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top5;
				uav.transform.Find("TreeSet").Find("Tree_Top6").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top6;
				uav.transform.Find("TreeSet").Find("Tree_Top7").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top7;
				uav.transform.Find("TreeSet").Find("Tree_Top8").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top8;
				uav.transform.Find("TreeSet").Find("Tree_Top9").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top9;
				uav.transform.Find("TreeSet").Find("Tree_Top10").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top10;
				uav.transform.Find("TreeSet").Find("Tree_Top11").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top11;
				uav.transform.Find("TreeSet").Find("Tree_Top12").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top12;
				uav.transform.Find("TreeSet").Find("Tree_Top13").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top13;
				uav.transform.Find("TreeSet").Find("Tree_Top14").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Top14;
				uav.transform.Find("TreeSet").Find("Tree_Top15").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Top15;
				uav.transform.Find("TreeSet").Find("Tree_Branch_1").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree2Branch1;
				uav.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree2Branch2;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 25:
				flurryObj.tree3No+=1;
				uav = Instantiate (blcks.tree3, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fTree3";
				uav.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Trunk;
				uav.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch2;
				uav.transform.Find("TreeSet").Find("Tree_Branch_3").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch3;
				uav.transform.Find("TreeSet").Find("Tree_Branch_4").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch4;
				uav.transform.Find("TreeSet").Find("Tree_Branch_5").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch5;
				uav.transform.Find("TreeSet").Find("Tree_Branch_6").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch6;
				uav.transform.Find("TreeSet").Find("Tree_Branch_7").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch7;
				uav.transform.Find("TreeSet").Find("Tree_Branch_8").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch8;
				uav.transform.Find("TreeSet").Find("Tree_Branch_10").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch10;
				uav.transform.Find("TreeSet").Find("Tree_Branch_11").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch11;
				uav.transform.Find("TreeSet").Find("Tree_Branch_12").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch12;
				uav.transform.Find("TreeSet").Find("Tree_Branch_13").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch13;
				uav.transform.Find("TreeSet").Find("Tree_Branch_14").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch14;
				uav.transform.Find("TreeSet").Find("Tree_Branch_15").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch15;
				uav.transform.Find("TreeSet").Find("Tree_Branch_16").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch16;
				uav.transform.Find("TreeSet").Find("Tree_Branch_17").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch17;
				uav.transform.Find("TreeSet").Find("Tree_Branch_18").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch18;
				uav.transform.Find("TreeSet").Find("Tree_Branch_19").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch19;
				uav.transform.Find("TreeSet").Find("Tree_Branch_20").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch20;
				uav.transform.Find("TreeSet").Find("Tree_Branch_21").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch21;
				uav.transform.Find("TreeSet").Find("Tree_Branch_22").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch22;
				uav.transform.Find("TreeSet").Find("Tree_Branch_23").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch23;
				uav.transform.Find("TreeSet").Find("Tree_Branch_24").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch24;
				uav.transform.Find("TreeSet").Find("Tree_Branch_25").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch25;
				uav.transform.Find("TreeSet").Find("Tree_Branch_26").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch26;
				uav.transform.Find("TreeSet").Find("Tree_Branch_27").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch27;
				uav.transform.Find("TreeSet").Find("Tree_Branch_28").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch28;
				uav.transform.Find("TreeSet").Find("Tree_Branch_29").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch29;
				uav.transform.Find("TreeSet").Find("Tree_Branch_30").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch30;
				uav.transform.Find("TreeSet").Find("Tree_Branch_31").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch31;
				uav.transform.Find("TreeSet").Find("Tree_Branch_32").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch32;
				uav.transform.Find("TreeSet").Find("Tree_Branch_33").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch33;
				uav.transform.Find("TreeSet").Find("Tree_Branch_34").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch34;
				uav.transform.Find("TreeSet").Find("Tree_Branch_35").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch35;
				uav.transform.Find("TreeSet").Find("Tree_Branch_36").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch36;
				uav.transform.Find("TreeSet").Find("Tree_Branch_37").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch37;
				uav.transform.Find("TreeSet").Find("Tree_Branch_38").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch38;
				uav.transform.Find("TreeSet").Find("Tree_Branch_39").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch39;
				uav.transform.Find("TreeSet").Find("Tree_Branch_40").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch40;
				uav.transform.Find("TreeSet").Find("Tree_Branch_41").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch41;
				uav.transform.Find("TreeSet").Find("Tree_Branch_42").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch42;
				uav.transform.Find("TreeSet").Find("Tree_Branch_43").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch43;
				uav.transform.Find("TreeSet").Find("Tree_Branch_44").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch44;
				uav.transform.Find("TreeSet").Find("Tree_Branch_45").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch45;
				uav.transform.Find("TreeSet").Find("Tree_Branch_46").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch46;
				uav.transform.Find("TreeSet").Find("Tree_Branch_47").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch47;
				uav.transform.Find("TreeSet").Find("Tree_Branch_48").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch48;
				uav.transform.Find("TreeSet").Find("Tree_Branch_49").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch49;
				uav.transform.Find("TreeSet").Find("Tree_Branch_50").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch50;
				uav.transform.Find("TreeSet").Find("Tree_Branch_51").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch51;
				uav.transform.Find("TreeSet").Find("Tree_Branch_52").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch52;
				uav.transform.Find("TreeSet").Find("Tree_Branch_53").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch53;
				uav.transform.Find("TreeSet").Find("Tree_Branch_54").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch54;
				uav.transform.Find("TreeSet").Find("Tree_Branch_55").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch55;
				uav.transform.Find("TreeSet").Find("Tree_Branch_56").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch56;
				uav.transform.Find("TreeSet").Find("Tree_Branch_57").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch57;
				uav.transform.Find("TreeSet").Find("Tree_Branch_58").gameObject.GetComponent<MeshFilter> ().mesh = blcks.tree3Branch58;
				uav.transform.Find("TreeSet").Find("Tree_Branch_59").gameObject.GetComponent<MeshFilter>().mesh = blcks.tree3Branch59;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				break;
			case 26:
				flurryObj.grassNo+=1;
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				uav = Instantiate (blcks.grass, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fGrass";
				uav.GetComponent<MeshFilter> ().mesh = blcks.grassMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<SwitchPatterns> ().setIndex (patternArray [j]);
				uav.GetComponent<SwitchPatterns> ().switchTex ();
				break;
			case 27:
				flurryObj.chimneyNo+=1;
				cubeInc.cubeNo = cubeInc.cubeNo+1;
				uav = Instantiate (blcks.chimney, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fChimney";
				uav.GetComponent<MeshFilter> ().mesh = blcks.cylinderMesh;
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 28:
				cubeInc.fbxNo = cubeInc.fbxNo+1;
				flurryObj.wheelNo+=1;
				uav = Instantiate (blcks.wheel, blcks.plane.transform.position,blcks.plane.transform.rotation);
				uav.SetActive(true);
				uav.name = "fWheel";
				uav.transform.Find("Wheel").gameObject.GetComponent<MeshFilter> ().mesh = blcks.wheelMesh;
				uav.transform.Find("Wheel").gameObject.GetComponent<startPropRot>().startRot();
				uav.transform.parent = build.transform;
				uav.transform.Find("Shadow").gameObject.SetActive(false);
				uav.GetComponent<ColorUVMap> ().SetColor(colorArray[j]);
				break;
			case 100:
				flurryObj.birdNo+=1;
				uav = Instantiate (anobjs.bird, anobjs.bird.transform.position,anobjs.bird.transform.rotation);
				uav.SetActive(true);
				uav.name = "aBird";
				uav.transform.Find("Bird").transform.GetChild(0).transform.Find("not_the_right_wing").GetComponent<MeshFilter> ().mesh = anobjs.birdMeshL;
				uav.transform.Find("Bird").transform.GetChild(0).transform.Find("Right_wing").GetComponent<MeshFilter> ().mesh = anobjs.birdMeshR;
				uav.transform.Find("Bird").transform.GetChild(0).gameObject.GetComponent<startPropRot>().startRot();
				// Birds go under the Bird object rather than Build, which is why Update adds both
				// child counts.
				uav.transform.parent = bird.transform;
				soundMan.birdNo+=1;
				break;

			}
			// Only a position below the current lowest y lowers it. For example, loaded y values
			// 1, -2 and 0.5 leave lowestPoint at (0, -2, 0), while all non-negative values leave
			// it at zero.
			if(posArray[j].y<lowestPoint.y)
				lowestPoint.y = posArray[j].y;
			// Position and rotation are set last, as local values, once the case has parented the
			// object.
			uav.transform.localPosition = posArray[j];
			uav.transform.localEulerAngles = rotArray[j];
		}
		// The ground goes to lowestPoint's world position in Build's space and then 0.2 lower.
		// With lowestPoint (0, -2, 0) and Build at the origin, unrotated and unscaled, the ground
		// ends at y = -2.2.
		ground.transform.position = build.transform.TransformPoint (lowestPoint);
		ground.transform.position = new Vector3 (ground.transform.position.x,ground.transform.position.y - 0.2f,ground.transform.position.z);
	}

	////////////////////
	//
	// Save Camera Zoom Variables
	//
	////////////////////

	public virtual void SaveCameraZoom(){
		// The background index from changeBg and the main camera's orthographic size are stored
		// under the slot's keys.
		string bgString = currentSlot + " Bg";
		PlayerPrefs.SetInt(bgString, bgChanger.GetComponent<changeBg>().getBg());
		string camSize = currentSlot + " Camera Size";
		var savesize =((Camera)GameObject.FindGameObjectWithTag ("MainCamera").GetComponent (typeof(Camera))).orthographicSize;
		PlayerPrefs.SetFloat(camSize, savesize);
	}
	/// <summary>
	/// Stores GlobalVariables.maxCamSize for the slot; LoadMaxCameraZoom raises values below 20 to
	/// 20 when reading it back.
	/// </summary>
	public virtual void SaveMaxCameraZoom(){
		string maxcamSize = currentSlot + " Max Camera Size";
		PlayerPrefs.SetFloat(maxcamSize, global.GetComponent<GlobalVariables>().maxCamSize);

	}
	/// <summary>
	/// Saves the y of the object tagged "Light" under the slot's " Light Height" key.
	/// </summary>
	public virtual void SaveLightHeight(){
		var lightHeight = GameObject.FindGameObjectWithTag ("Light").transform.position.y;
		var lightString = currentSlot + " Light Height";
		PlayerPrefs.SetFloat(lightString, lightHeight);
	}
	/// <summary>
	/// Sets the light's y to 25 and keeps its x and z; the slot's saved height is not read here.
	/// </summary>
	public virtual void LoadLightHeight(){
		var lightCam =  GameObject.FindGameObjectWithTag("Light");
		Vector3 lightPos = lightCam.transform.position;
		lightPos.y = 25;
		lightCam.transform.position = lightPos;
	}


	public virtual void LoadCameraZoom(){

		string bgString = currentSlot + " Bg";
		// GetInt returns 0 for a slot with no saved background, so setBg receives 0 in that case.
		bgChanger.GetComponent <changeBg> ().setBg( PlayerPrefs.GetInt(bgString));


		string camSize = currentSlot + " Camera Size";
		// Sets the default camera size if there is not a save of currentSlot size
		var setcam =PlayerPrefs.GetFloat(camSize);

		// A size below 2, including the 0 returned when nothing is saved, becomes 4; a saved 6
		// stays 6. The same size goes to both cameras and to bg.Zoom.
		if(setcam < 2)
			setcam = 4;
		((Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = setcam;
		((Camera)GameObject.FindGameObjectWithTag("HandCamera").GetComponent(typeof(Camera))).orthographicSize = setcam;
		bg.Zoom (setcam);
	}
	public virtual void LoadMaxCameraZoom(){

		string camSize = currentSlot + " Max Camera Size";
		// Sets the default max camera size if there is not a save of currentSlot size
		var setcam =PlayerPrefs.GetFloat(camSize);
		// Values under 20 become 20: nothing saved (0) or a saved 12 both give 20, while a saved
		// 35 stays 35. SetMaxCamSize is called only after the field holds the final value.
		if(setcam < 20)
			setcam = 20;

		global.GetComponent<GlobalVariables>().maxCamSize = setcam;
		global.GetComponent<GlobalVariables> ().SetMaxCamSize ();
	}

	/// <summary>
	/// Drives the first-run tutorial for the slot stored in "Current Slot", using that slot's
	/// TutorialNo count. A count of 4 marks the tutorial done. Lower counts wait for the UI, raise
	/// the count, load slot 1 and start the tutorial.
	/// </summary>
	public virtual IEnumerator CheckIfFirstRun(){
		currentSlot = PlayerPrefs.GetInt ("Current Slot");
		string tutorialString = currentSlot + "TutorialDone";
		string tutorialNoString = currentSlot + "TutorialNo";
		// GetInt gives 0 for a slot that has never run the tutorial.
		int tutorialNo = PlayerPrefs.GetInt (tutorialNoString);
		if (!PlayerPrefsX.GetBool (tutorialString)) {
			// Reaching 4 sets TutorialDone and finishedTutorial, which releases the wait in
			// runLvl.
			if(tutorialNo==4){
				PlayerPrefsX.SetBool(tutorialString, true);
				GetComponent<GlobalVariables> ().finishedTutorial = true;
			}
			if (tutorialNo < 4) {
				// Polls each frame until GlobalVariables.isLoadingUi is true; only then are
				// LoadGame(1) and StartTutorial called.
				while (!GetComponent<GlobalVariables> ().isLoadingUi) {
					yield return null;
				}
				// Trace: a stored 0 becomes 1; a stored 2 becomes 3 here and then 4 in the check
				// below; a stored 3 becomes 4. Once 4 is stored, the next run takes the branch
				// above and marks the tutorial done.
				tutorialNo++;
				PlayerPrefs.SetInt (tutorialNoString, tutorialNo);
				StartCoroutine (LoadGame (1));
				PlayerPrefsX.SetBool ("IAPCheck", false);
				GetComponent<Tutorial> ().StartTutorial ();
			}
			if(tutorialNo ==3){
				tutorialNo++;
				PlayerPrefs.SetInt (tutorialNoString, tutorialNo);
			}

		}
	}

	/// <summary>
	/// lvl 0 loads the slot from "Current Slot"; any other value loads slot 1. The four loads run
	/// in order before the first yield, and only lvl 0 then waits one second before setting
	/// isSceneLoaded.
	/// </summary>
	public virtual IEnumerator LoadGame(int lvl){
		if(lvl == 0)
			currentSlot = PlayerPrefs.GetInt ("Current Slot");
		else
			currentSlot = 1;
		LoadCameraZoom();
		LoadMaxCameraZoom();
		LoadLightHeight();
		// Cubes load last, after the camera and light settings, and LoadCubePositions itself maps
		// a slot of 0 to 1.
		LoadCubePositions();
		if(lvl == 0){
			yield return new WaitForSeconds (1);
			global.GetComponent<GlobalVariables>().isSceneLoaded = true;
		}
	}
	/// <summary>
	/// All four save steps and PlayerPrefs.Save run before the first yield. A caller's
	/// StartCoroutine(SaveGame()) therefore returns only after everything is written, which lets
	/// callers restore currentSlot straight after starting it.
	/// </summary>
	public virtual IEnumerator SaveGame(){
		SaveCubePositions();
		SaveCameraZoom();
		SaveMaxCameraZoom();
		SaveLightHeight();	
		// PlayerPrefs.Save writes the changed keys to disk now, rather than leaving them until the
		// application quits.
		PlayerPrefs.Save();
		yield return null;
	}

	public virtual void OnApplicationQuit(){
	}

	/// <summary>
	/// Adds a slot at the end: "UsedSlots" goes up by one and the build is saved there before
	/// returning to the player's slot. Example: UsedSlots 10 becomes 11, slot 11 gets TutorialDone
	/// and SlotSaved set, and saveCounter becomes 11.
	/// </summary>
	public virtual void saveToSlotNew(){
		PlayerPrefs.SetInt("UsedSlots", PlayerPrefs.GetInt("UsedSlots") + 1);
		int tempCurrentSlot = currentSlot;
		currentSlot = PlayerPrefs.GetInt("UsedSlots");
		string tempTutorialDoneString = currentSlot + "TutorialDone";
		string slotSavedString = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tempTutorialDoneString, true);
		PlayerPrefsX.SetBool(slotSavedString, true);
		StartCoroutine(SaveGame());
		saveCounter = currentSlot;
		// Restoring here works because SaveGame has finished writing under the new slot's keys
		// before StartCoroutine returned.
		currentSlot = tempCurrentSlot;
		print ("Current Slot at saveToSlotNew is " + currentSlot);
		PlayerPrefs.SetInt ("Current Slot", tempCurrentSlot);
		// NewPage is set when UsedSlots equals six times PageNum; for example, PageNum 2 and
		// UsedSlots 12.
		if (PlayerPrefs.GetInt ("UsedSlots") == 6 * PlayerPrefs.GetInt ("PageNum"))
		  PlayerPrefsX.SetBool("NewPage", true);
		
	}

	/// <summary>
	/// Saves over the slot already held in currentSlot, so no slot swap and no flag writes are
	/// needed.
	/// </summary>
	public virtual void saveToSlotCurrent(){
		
		StartCoroutine(SaveGame());
		saveCounter = currentSlot;
		print ("Current Slot at saveToSlotCurrent is " + currentSlot);
		
	}
	/// <summary>
	/// Writes the build to the slot stored under "Autosave Slot" and marks that slot as saved and
	/// tutorial-done. It then clears the GlobalVariables window and touch flags and "NoPanel", the
	/// same way saveToSlot does.
	/// </summary>
	public virtual void autosaveToSlotCurrent(){
		var tempcurrentSlot = PlayerPrefs.GetInt ("Current Slot");
		currentSlot = PlayerPrefs.GetInt ("Autosave Slot");
		string temp_tutorialDone = currentSlot + "TutorialDone";
		string temp_slotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(temp_tutorialDone, true);
		PlayerPrefsX.SetBool(temp_slotSaved, true);
		StartCoroutine(SaveGame());
		global.GetComponent< GlobalVariables>().noMenuWindow = false;
		global.GetComponent< GlobalVariables>().noSaveWindow = false;
		global.GetComponent< GlobalVariables>().noHelpWindow = false;
		global.GetComponent< GlobalVariables>().noWindow = false;
		global.GetComponent< GlobalVariables>().sideTouched = false;
		PlayerPrefsX.SetBool ("NoPanel", false);
		// isAnimatedObjMove ends up true whatever its earlier value.
		if(!global.GetComponent< GlobalVariables>().isAnimatedObjMove)
			global.GetComponent< GlobalVariables> ().isAnimatedObjMove = true;
		isSaving = false;
		// "Current Slot" and the currentSlot field are both put back to the player's slot.
		currentSlot = tempcurrentSlot;
		PlayerPrefs.SetInt("Current Slot", tempcurrentSlot);
		
	}

	/// <summary>
	/// Picks the slot to overwrite: the gap saveToSlot found, or else a slot computed from
	/// "OverShoot". With MaxSlots 20 and OverShoot 0, (20+0)%20 = 0 becomes 20 and OverShoot goes
	/// to 8. Next, (20+8)%20 gives 8 and OverShoot becomes 9. Then 9, 10 and so on up to 19, after
	/// which 20 comes round again and the pick after it is 8.
	/// </summary>
	public virtual void saveToSlotOverwrite(){
		int tempCurrentSlot = currentSlot;
		if (emptySlot != 0)
			currentSlot = emptySlot;
		else {
			// MaxSlots must be nonzero; a stored 0 makes the modulo throw DivideByZeroException.
			currentSlot = (PlayerPrefs.GetInt ("MaxSlots") + PlayerPrefs.GetInt ("OverShoot")) % PlayerPrefs.GetInt ("MaxSlots");
			if (currentSlot == 0)
				currentSlot = PlayerPrefs.GetInt ("MaxSlots");
			// When MaxSlots is above 8, adding 8 after choosing the top slot makes the next pick
			// land on slot 8 rather than slot 1.
			if (currentSlot == PlayerPrefs.GetInt ("MaxSlots"))
				PlayerPrefs.SetInt ("OverShoot", PlayerPrefs.GetInt ("OverShoot") + 8);
			else
				PlayerPrefs.SetInt ("OverShoot", PlayerPrefs.GetInt ("OverShoot") + 1);
		}
		string tempTutorialDone = currentSlot + "TutorialDone";
		string tempSlotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tempTutorialDone, true);
		PlayerPrefsX.SetBool(tempSlotSaved, true);
		StartCoroutine(SaveGame());
		saveCounter = currentSlot;
		currentSlot = tempCurrentSlot;
		print ("Current Slot at saveToSlotOverwrite is " + currentSlot);
		PlayerPrefs.SetInt ("Current Slot", tempCurrentSlot);
		// emptySlot is cleared so the next overwrite falls back to the rotating slot unless
		// saveToSlot finds another gap.
		emptySlot = 0;
	}

	/// <summary>
	/// Saves the build under slot -1, so its keys read "-1 Positions", "-1 Cube Count" and so on.
	/// It then returns to the player's slot and clears "NoPanel".
	/// </summary>
	public virtual void saveToAutoSave(){
		int tempCurrentSlot = currentSlot;
		currentSlot = -1;
		string tutorialString = currentSlot + "TutorialDone";
		string slotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tutorialString, true);
		PlayerPrefsX.SetBool(slotSaved, true);
		StartCoroutine(SaveGame());
		
		currentSlot = tempCurrentSlot;
		PlayerPrefs.SetInt ("Current Slot", tempCurrentSlot);
		PlayerPrefsX.SetBool ("NoPanel", false);
	}
	/// <summary>
	/// Does nothing while tutorialOn is set. Otherwise it stops playback if playback is on; if
	/// instead a deletion is in progress, it waits for ConfirmDestroy.StopExplosion to finish.
	/// After that it saves under slot -1.
	/// </summary>
	public virtual IEnumerator saveToAutoSave1(){
		if (!global.GetComponent<GlobalVariables> ().tutorialOn) {
			Debug.Log ("TTTTTTTTTTTTTTTTTTTTTTT");
			int temp = currentSlot;
			currentSlot = -1;
			string tutorialString = currentSlot + "TutorialDone";
			string slotSaved = currentSlot + "SlotSaved";
			PlayerPrefsX.SetBool (tutorialString, true);
			PlayerPrefsX.SetBool (slotSaved, true);

			// While the method waits on StopExplosion, currentSlot stays -1, so other code reading
			// it during that time sees slot -1.
			if (GameObject.FindGameObjectWithTag ("PlaybackMode").GetComponent<PlaybackMode> ().playbackOn)
				GameObject.FindGameObjectWithTag ("PlaybackMode").GetComponent<PlaybackMode> ().StopPlay ();
			else if (global.GetComponent<GlobalVariables> ().isdeleting)
				yield return StartCoroutine (GameObject.Find ("ConfirmButton").GetComponent<ConfirmDestroy> ().StopExplosion ());
			
			StartCoroutine (SaveGame ());
			
			currentSlot = temp;
			PlayerPrefs.SetInt ("Current Slot", temp);
			PlayerPrefsX.SetBool ("NoPanel", false);
		}
	}

	/// <summary>
	/// Chooses how the save action stores the build. A player on slot 8 or below gets a copy
	/// elsewhere: a gap from slot 9 up, a new slot while UsedSlots differs from MaxSlots, or an
	/// overwritten slot. A player above slot 8 saves in place.
	/// </summary>
	public virtual void saveToSlot(){

		// checkFlag stays true only when the gap search finds nothing.
		bool checkFlag = true;
		string slotSavedString;
		if (currentSlot <= 8) {
			// Only slots from 9 upward are searched for a gap; slots 1 to 8 are never picked here.
			// The first index without a "SlotSaved" flag goes into emptySlot, and saveToSlotOverwrite
			// then writes there instead of using the rotating OverShoot slot.
			for (int i = 9; i <= PlayerPrefs.GetInt ("UsedSlots"); i++) {
				slotSavedString = i + "SlotSaved";
				if (!PlayerPrefsX.GetBool (slotSavedString)) {
					checkFlag = false;
					emptySlot = i;
					break;
				}
			}
			// Example: with UsedSlots 12, MaxSlots 20 and slots 9 to 12 all saved, there is no gap
			// and the counts differ, so saveToSlotNew adds slot 13. If slot 10 lacked its flag,
			// emptySlot would be 10 and saveToSlotOverwrite would write there.
			if (checkFlag)
				if (PlayerPrefs.GetInt ("UsedSlots") != PlayerPrefs.GetInt ("MaxSlots"))
					saveToSlotNew ();
				else
					saveToSlotOverwrite ();
			else
				saveToSlotOverwrite ();
		} else {
			saveToSlotCurrent ();
		}
		// After any of the three paths, the GlobalVariables window and touch flags and "NoPanel"
		// are cleared, and isAnimatedObjMove is set true.
		global.GetComponent< GlobalVariables>().noMenuWindow = false;
		global.GetComponent< GlobalVariables>().noSaveWindow = false;
		global.GetComponent< GlobalVariables>().noHelpWindow = false;
		global.GetComponent< GlobalVariables>().noWindow = false;
		global.GetComponent< GlobalVariables>().sideTouched = false;
		PlayerPrefsX.SetBool ("NoPanel", false);
		if(!global.GetComponent< GlobalVariables> ().isAnimatedObjMove)
			global.GetComponent< GlobalVariables> ().isAnimatedObjMove = true;
		isSaving = false;
	}

	/// <summary>
	/// Unity calls this with true when the application is paused; snap.snapTo runs then and not
	/// when the application resumes.
	/// </summary>
	public virtual void OnApplicationPause(bool pauseStatus){
		if(pauseStatus) {
			snap.snapTo ();
		}
	}
}
