/*
 * Clears the current build and rebuilds it from the model1 text asset, and opens a confirmation
 * panel when its GUITexture is clicked. SpawnNew destroys objects tagged Cube and animObj, zeroes
 * the sound and block counters, and resets the Build transform. It then reads the model line by
 * line: four header lines set the light, camera limits and zoom, and every later line may spawn a
 * Plane or Cube under Build. Finally it moves the ground beneath the lowest block. OpenConfirmMenu
 * sets the shared flags sideTouched and spawnBlock, and SpawnNew restores them at the end.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

[System.Serializable]
public class RestartBuild : MonoBehaviour {

	public GameObject cube;
	private GameObject build;
	private PlaybackMode playback;
	private GameObject confirm;

	private GlobalVariables global;
	private BlockType blcks;
	private diagnostics cubeInc;

	private GameObject ground;

	private ZoomBG bg;
	private Camera cam;
	private Vector3 camPos;

	private SoundManager soundMan;

    private flurryInt flurryObj ;  

	public  TextAsset model1;

	//Arrow buttons
	public GameObject PUp;
	public GameObject PDown;
	public GameObject PLeft;
	public GameObject PRight;

	void Start () {		

        
        // Start caches every scene object by tag or name, so each of them must exist when this
        // component starts.
        flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));

        cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		// Saved once here so that every rebuild can put the camera back at its starting position.
		camPos = cam.transform.position;

		bg = (ZoomBG)GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent(typeof(ZoomBG));


		build = GameObject.FindGameObjectWithTag ("Build");
		playback=(PlaybackMode)GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		confirm = GameObject.FindGameObjectWithTag ("ConfirmDestroy");
		global=(GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		blcks=(BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType));
		cubeInc=(diagnostics)GameObject.Find("GlobalVariables").GetComponent(typeof(diagnostics));

		ground=GameObject.FindGameObjectWithTag ("ground");

		soundMan =(SoundManager)GameObject.Find ("SoundManager").GetComponent(typeof(SoundManager));
}

	public void OpenConfirmMenu()
	{
		// The panel is not opened during playback. Setting sideTouched stops RotateBuild from
		// rotating or panning while the panel is up.
		if(!playback.playbackOn)
		{
				global.sideTouched=true;
				global.spawnBlock=false;
				((MoveConfirm)(confirm.GetComponent(typeof(MoveConfirm)))).MoveIn();
		}
	}

	public void SpawnNew (string s)
	{
		// Only the y value is used; it records the lowest block y read from the model, starting at
		// 0.
		Vector3 maxDisplace = Vector3.zero;
		StartCoroutine(((LoadGUITexture)(this.GetComponent(typeof(LoadGUITexture)))).TextureSequence());

		// Objects passed to Destroy are removed at the end of the frame, so the old blocks still
		// exist while the new ones are created below.
		GameObject[] arr = GameObject.FindGameObjectsWithTag("Cube");
		foreach (GameObject obj in arr)
			Object.Destroy (obj);
		GameObject[] arr2 = GameObject.FindGameObjectsWithTag("animObj");
		foreach (GameObject obj in arr2)
			Object.Destroy (obj);


		soundMan.birdNo = 0;
		soundMan.waterNo = 0;
		soundMan.tigerNo = 0;
		soundMan.propNo = 0;
		soundMan.windmillNo = 0;
		soundMan.gearNo = 0;


		cubeInc.cubeNo = 0;
		cubeInc.fbxNo = 0;

		
		// The Build transform is reset before any block is parented to it, so the local positions
		// read from the file are relative to this fixed pose.
		build.transform.position = new Vector3 (0f, -0.5f, 0);
		build.transform.rotation = Quaternion.identity;

    flurryObj.resetCount();

	StringReader reader= null; 
		string line = null;
		int i = 0;
		GameObject blk = null;

		reader = new StringReader (model1.text);
		line = reader.ReadLine();
	while(line!=null)
	{
		// Fields are split on single spaces. The lines are counted from 1, so each header is found
		// by its position in the file, not by its content.
		string[] splitArr = line.Split(" "[0]);
		i++;
		if(i==1)
		{
			string val = splitArr[1];
			val = val.Substring(7);
			float ypos = float.Parse(val, CultureInfo.InvariantCulture);
			Vector3 pos = GameObject.FindGameObjectWithTag("Light").transform.position;
			pos.y = ypos;
			GameObject.FindGameObjectWithTag("Light").transform.position = pos;
		}
		else if(i==2)
		{
			//Just set max cam size.
			global.maxCamSize = float.Parse(splitArr[2].Substring(5), CultureInfo.InvariantCulture);
			global.SetMaxCamSize();
		}
		else if(i==3)
		{
			((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = float.Parse(splitArr[1].Substring(5), CultureInfo.InvariantCulture);
			bg.Zoom(((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize);
		}
		else if(i==4)
			Debug.Log("Not Changing BG");
		else
		{
			// Block fields: 0 is the type, 1 to 3 the local position, 4 and 5 the colour UV, 7 the
			// pattern index (used by Cube only) and 8 to 10 the local Euler angles. Any line with
			// fewer than 11 fields makes a Plane or Cube throw an index error.
			if(splitArr[0] == "Plane")
			{
				cubeInc.cubeNo = cubeInc.cubeNo + 1;
                flurryObj.planeNo  = flurryObj.planeNo + 1;
				blk = Instantiate(blcks.plane, blcks.plane.transform.position, blcks.plane.transform.rotation) as GameObject;
				blk.SetActive(true);
                blk.name = "Plane";
				
				//set appropriate mesh in new prefab
				((MeshFilter)(blk.GetComponent(typeof(MeshFilter)))).mesh = blcks.planeMesh;
				
				// The block is parented before localPosition is set, so its coordinates are read
				// in Build space.
				blk.transform.parent = build.transform;
				
				//turn off shadow cast
				blk.transform.Find("Shadow").gameObject.SetActive(false);
				
				((ColorUVMap)(blk.GetComponent(typeof(ColorUVMap)))).SetColor(new Vector2(float.Parse(splitArr[4], CultureInfo.InvariantCulture), float.Parse(splitArr[5], CultureInfo.InvariantCulture)));
				blk.transform.localPosition = new Vector3(float.Parse(splitArr[1], CultureInfo.InvariantCulture), float.Parse(splitArr[2], CultureInfo.InvariantCulture), float.Parse(splitArr[3], CultureInfo.InvariantCulture));
				blk.transform.localEulerAngles = new Vector3(float.Parse(splitArr[8], CultureInfo.InvariantCulture), float.Parse(splitArr[9], CultureInfo.InvariantCulture), float.Parse(splitArr[10], CultureInfo.InvariantCulture));
				
			}
			if(splitArr[0] == "Cube")
			{
				cubeInc.cubeNo = cubeInc.cubeNo + 1;
				flurryObj.cubeNo = flurryObj.cubeNo + 1 ;
				blk = Instantiate(blcks.cube, blcks.cube.transform.position, blcks.cube.transform.rotation) as GameObject;
				blk.SetActive(true);
                blk.name = "Cube";
				//set appropriate mesh in new prefab
				((MeshFilter)(blk.GetComponent(typeof(MeshFilter)))).mesh = blcks.cubeMesh;
				blk.transform.parent = build.transform;
				
				//turn off shadow cast
				blk.transform.Find("Shadow").gameObject.SetActive(false);
				
				((ColorUVMap)(blk.GetComponent(typeof(ColorUVMap)))).SetColor(new Vector2(float.Parse(splitArr[4], CultureInfo.InvariantCulture), float.Parse(splitArr[5], CultureInfo.InvariantCulture)));
				((SwitchPatterns)(blk.GetComponent(typeof(SwitchPatterns)))).setIndex(int.Parse(splitArr[7]));
				((SwitchPatterns)(blk.GetComponent(typeof(SwitchPatterns)))).switchTex();
				
				blk.transform.localPosition = new Vector3(float.Parse(splitArr[1], CultureInfo.InvariantCulture), float.Parse(splitArr[2], CultureInfo.InvariantCulture), float.Parse(splitArr[3], CultureInfo.InvariantCulture));
				blk.transform.localEulerAngles = new Vector3(float.Parse(splitArr[8], CultureInfo.InvariantCulture), float.Parse(splitArr[9], CultureInfo.InvariantCulture), float.Parse(splitArr[10], CultureInfo.InvariantCulture));
			}
			// This runs for every body line whatever its type, so field 2 must parse on each one.
			// Because maxDisplace starts at 0, only negative y values lower it.
			if(float.Parse(splitArr[2], CultureInfo.InvariantCulture)<maxDisplace.y)
				maxDisplace.y=float.Parse(splitArr[2], CultureInfo.InvariantCulture);
		}
		line = reader.ReadLine();
	}
		reader.Close();
        reader.Dispose();

		cam.transform.position = camPos;

		// TransformPoint turns the lowest local y into a world point. With unit scale and the
		// reset pose, a lowest y of -1.5 gives a ground y of -2.0, and then -2.2 after the offset
		// below.
		ground.transform.position = build.transform.TransformPoint(maxDisplace);

		float height = ground.transform.position.y - 0.2f;
		Vector3 position = ground.transform.position;
		position.y = height;
		ground.transform.position=position;

		// Clearing the flags here closes the state that OpenConfirmMenu opened and allows block
		// spawning again.
		global.sideTouched=false;
		global.spawnBlock=true;
	}


	public void Update () {

		// A press counts only when no tutorial or blocking window is active, the scene is loaded,
		// and the mouse is over this GUITexture.
		if(!global.tutorialOn && !global.noWindow && !global.noDel && global.isSceneLoaded && Input.GetMouseButtonDown(0) && this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
		{
			// The confirm panel is not offered while any of the four arrow buttons is showing.
			if(!playback.playbackOn && !PUp.activeInHierarchy && !PDown.activeInHierarchy && !PLeft.activeInHierarchy && !PRight.activeInHierarchy){
		 		((LoadGUITexture)(this.GetComponent(typeof(LoadGUITexture)))).SetTextureOn();
				global.noHelpWindow=true;
				global.noMenuWindow = true;
				global.noSaveWindow=true;
				// The flag is also saved in PlayerPrefsX, so it lasts beyond this session.
				PlayerPrefsX.SetBool("NoPanel", true);
				OpenConfirmMenu();
			}
		}
		
	}

	/// <summary>
	/// Opens the same panel under the same conditions as Update, but on mouse release over this
	/// object's collider and without switching the texture.
	/// </summary>
	void OnMouseUp(){
		if(!global.tutorialOn && !global.noWindow && !global.noDel && global.isSceneLoaded)
		{
			if(!playback.playbackOn && !PUp.activeInHierarchy && !PDown.activeInHierarchy && !PLeft.activeInHierarchy && !PRight.activeInHierarchy){
				global.noHelpWindow=true;
				global.noMenuWindow = true;
				global.noSaveWindow=true;
				PlayerPrefsX.SetBool("NoPanel", true);
				OpenConfirmMenu();
			}
		}
	}
}
