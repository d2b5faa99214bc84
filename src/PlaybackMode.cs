/*
 * This component runs a build replay. A click on its GUI texture, or SharePlay, hides every
 * Cube-tagged object and spins the Build object while playbackOn stays true. The cubes are then
 * shown again one at a time through chained Invoke calls, and each is given its type's animation.
 * After the last cube the spin halves in speed. The next click ends playback, restores the shared
 * flags and speed, and stops the recording when SharePlay started the run.
 */
using System.Collections;
using UnityEngine;
using System;

[Serializable]
public class PlaybackMode : MonoBehaviour
{
	public bool playbackOn = false;
	
	bool isStopUnHide = false;

	bool idleRotation = false;
	
	private LoadGUITexture loadGUI;

	public GameObject cube;
	
	private GameObject[] cubes;
	
	bool NatCorderPlay = false;
	
	private Vector3[] positionArray = new Vector3[50];
	private Quaternion[] rotationArray = new Quaternion[50];

	private float yRotation;
	private float distance = 5.0f;
	private float xSpeed = 20.0f;
	private int cubeCount;
	private int index;
	private GameObject build;
	private GlobalVariables global;
	private NatcorderManager NatCorder;
	private ParentalControlManager parentalControl;
	private float rotateDuration = 5f;
	private float showInterval = 0f;
	
	public virtual void Start (){
		build = GameObject.FindGameObjectWithTag("Build");
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();	
		parentalControl = GameObject.Find("ParentalControlManager").GetComponent<ParentalControlManager>();	
		
		loadGUI = GetComponent<LoadGUITexture>();
		NatCorder = GameObject.Find("NatCorderManager").GetComponent<NatcorderManager>();
		
		
	}
	
	public virtual void  EnterPlaybackMode (){
		DisableLoadButton();
		HideCubes();
	}
	
	public virtual void  DisableLoadButton (){
	}
	
	public virtual void  EnableLoadButton (){
	}
	
	/// <summary>
	/// StopPlay shows all cubes at once and sets isStopUnHide, so the pending ShowCubes chain ends
	/// after its next call. The cubes array is only filled by HideCubes, so that must have run
	/// first.
	/// </summary>
	public virtual void  StopPlay (){
		
		isStopUnHide = true;
		
		foreach(GameObject cube in cubes)
			cube.SetActive(true);
		
	}
	
	public virtual void  HideCubes (){
		
		index = 0;
		isStopUnHide = false;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		cubeCount = cubes.Length;
		
		
		foreach (GameObject cube in cubes) 
			cube.SetActive(false);
		
		StartCoroutine("StartRotation");
		
		// The reveal spreads over rotateDuration but never waits more than 0.2 s per cube.
		// Example: 10 cubes give 0.5, capped to 0.2, while 50 cubes give 0.1.
		showInterval = rotateDuration/(cubeCount);
		if (showInterval > 0.2f) showInterval = 0.2f;
		
		Invoke("ShowCubes",0.3f);
		
	}
	
	public virtual IEnumerator  StartRotation (){
		yRotation = build.transform.localEulerAngles.y;
		
		//rotate right/left randomly
		int rotateDir = UnityEngine.Random.Range(-1, 1);
		if (rotateDir==0) rotateDir = 1;
		
		while(playbackOn){
			// Each frame adds 20*5*0.02 = 2 degrees, or 1 degree once ShowCubes has halved xSpeed.
			// The loop stops as soon as playbackOn turns false.
			yRotation += rotateDir * xSpeed * distance * 0.02f;
			build.transform.localRotation = Quaternion.Euler(0, yRotation, 0);
			yield return 0;
		}	
	}
	
	
	public virtual void  ShowCubes (){
		
		// The cube at index is activated and checked against ground level. The object name then
		// selects which child's animation is started, and for animals also which mover is reset.
		cubes[index].SetActive(true);
		cubes[index].GetComponent<MoveToPosition>().CheckIfGroundLevel();
		
		if (cubes[index].name == "fPropeller") cubes[index].transform.Find("Propellor").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "fGear") cubes[index].transform.Find("Gear").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "fWheel") cubes[index].transform.Find("Wheel").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "fFlag") cubes[index].transform.Find("FlagSet").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "fWindow") cubes[index].transform.Find("WindowSet").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "fWindmill") cubes[index].transform.Find("WindmillSet").gameObject.GetComponent<startPropRot>().startRot(); 
		if (cubes[index].name == "aDog") { cubes[index].transform.Find("SheepSet").gameObject.GetComponent<startPropRot>().startRot();  cubes[index].transform.Find("SheepSet").gameObject.GetComponent<MoveDog>().resetPos();  }
		if (cubes[index].name == "aHuman") {  cubes[index].transform.Find("HumanSet").gameObject.GetComponent<startPropRot>().startRot(); cubes[index].transform.Find("HumanSet").gameObject.GetComponent<MoveHuman>().resetPos(); }
		if (cubes[index].name == "aBoat") { cubes[index].transform.Find("BoatSet").gameObject.GetComponent<startPropRot>().startRot(); cubes[index].transform.Find("BoatSet").gameObject.GetComponent<MoveBoat>().resetPos(); }
		if (cubes[index].name == "aTiger") { cubes[index].transform.Find("TigerSet").gameObject.GetComponent<startPropRot>().startRot(); cubes[index].transform.Find("TigerSet").gameObject.GetComponent<MoveTiger>().resetPos(); }
		
		// The chain continues while cubes remain and StopPlay has not been called. Otherwise idle
		// rotation starts at half speed and, for a recorded run, a 2-second wait is started before
		// recording stops.
		index++;
		if (index<cubeCount && !isStopUnHide)
			Invoke("ShowCubes",showInterval);
		else{
			idleRotation = true;
			xSpeed = xSpeed/2;
			if (NatCorderPlay) StartCoroutine("VideoRecordFinished");

			
		}
		
		
	}
	
	/// <summary>
	/// The flag is checked again after the wait because a click during those 2 seconds may already
	/// have stopped the recording in Update.
	/// </summary>
	public virtual IEnumerator  VideoRecordFinished (){
		yield return new WaitForSeconds(2);
		if (NatCorderPlay){
			Debug.Log("Video Completed");
			NatCorderPlay = false;
			NatCorder.StopRecording();
		}
	}


	/// <summary>
	/// This does the same as a click-start, minus the panel preference, and also marks the run for
	/// recording.
	/// </summary>
	public virtual void  SharePlay (){
		
		if (playbackOn==false){
			NatCorderPlay = true;
			playbackOn = true;
			global.sideTouched = true;

			loadGUI.SetTextureOn();
			EnterPlaybackMode();
			
			
		}
	}
	
	public virtual void  Update (){
		
		if (Input.GetMouseButtonDown(0)){
			// A click counts only if it hits this GUI texture with at most one touch, and only
			// when no other mode holds the screen.
			if (GetComponent<GUITexture>().HitTest(Input.mousePosition) && Input.touchCount<=1)
				if (global.sideTouched==false && global.tutorialOn==false && global.noPlay==false && global.isSceneLoaded==true && parentalControl.OpenedParentalControl==false && playbackOn==false){
					
					playbackOn = true;
					global.sideTouched = true;
					PlayerPrefsX.SetBool("NoPanel", true); //drag panel hidden
					loadGUI.SetTextureOn();
					EnterPlaybackMode();
				}
		
			// idleRotation only becomes true after every cube is shown, so clicks during the
			// reveal cannot end playback. Doubling xSpeed undoes the halving done in ShowCubes.
			if (idleRotation){
				idleRotation = false;
				
				playbackOn = false;
				global.sideTouched = false;
				PlayerPrefsX.SetBool("NoPanel", false);	
				if (global.isAnimatedObjMove==false) global.isAnimatedObjMove = true;
				
				xSpeed = xSpeed*2;
				loadGUI.SetTextureOff();
				GameObject.Find("GlobalVariables").GetComponent<RotateBuild>().UpdateRotationAfterPlayback();
				EnableLoadButton();
				
				if (NatCorderPlay){
					NatCorderPlay = false;
					NatCorder.StopRecording();
				}
			}
		}
	}
	
	
}
