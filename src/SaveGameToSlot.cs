/*
 * Saves the current build, either when this object's GUI texture is clicked or when the autosave
 * timer runs out, but only while the global and playback flags allow it. Each save runs a chain of
 * coroutines. stopper locks the UI flags and saveIm hides the HUD. savingImgData then rotates the
 * build and zooms the camera so the cubes fit the middle third of the screen, captures that
 * region, and writes it as a JPG. waitSnap runs moveSnap to animate the thumbnail and finally asks
 * SaveAndLoadBuild to save. The grabber flag links the stages: it is set true before a stage and
 * cleared when that stage finishes, while the next coroutine polls it. autoSaving and manualSaving
 * choose which save branch runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class SaveGameToSlot : MonoBehaviour {
	 /// <summary>
	 /// Handshake flag shared by the coroutines: savingImgData and moveSnap each clear it when
	 /// done, and waitSavingImgData and waitSnap poll it.
	 /// </summary>
	 bool grabber;
	 /// <summary>
	 /// True while savingImgData is framing and capturing; loadAnim keeps the loading icon spinning
	 /// until it goes false.
	 /// </summary>
	 bool rotator;
	 GameObject thumbnail;
	 GameObject blockParent;
	 /// <summary>
	 /// Position of the menu button, recorded in saveIm; moveSnap slides the thumbnail toward it.
	 /// </summary>
	 Vector3 tarPos;
	  float speed = 2.0f;
	 SaveAndLoadBuild saveTo;
	 TextureDB texs;
	 GlobalVariables global;
	 PlaybackMode playback;
	 /// <summary>
	 /// Suffix for printCubes output files, incremented after each dump so successive calls write
	 /// test1.txt, test2.txt, and so on.
	 /// </summary>
	 int ModNo = 1;
	 Texture2D tex;
	
	
	 int autosaveCount;
	 float autosaveInterval = 60.0f;
	 /// <summary>
	 /// This initial value is always replaced by autosaveInterval in Start.
	 /// </summary>
	 float autosaveTimer = 100.0f;
	 bool autoSaving;
	
	 bool manualSaving;
	
	public GameObject autosaveText;
	ParentalControlManager parentalControl;


	
	/// <summary>
	/// Caches scene references by name and tag. If any named object is absent, Find returns null
	/// and the GetComponent call throws.
	/// </summary>
	public virtual void Start () {
		blockParent = GameObject.FindGameObjectWithTag("Build");
		thumbnail = GameObject.FindGameObjectWithTag("test");
		saveTo = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
		texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		playback = (PlaybackMode)GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));

		parentalControl = (ParentalControlManager)GameObject.Find("ParentalControlManager").GetComponent(typeof(ParentalControlManager));
	
		// Capture texture one third of the screen in each dimension; saveIm replaces it before
		// every capture.
		tex = new Texture2D(Screen.width / 3, Screen.height / 3);
		// PlayerPrefs.GetInt returns 0 when the key has never been set.
		autosaveCount = PlayerPrefs.GetInt("autosaveCount");
		autosaveTimer = autosaveInterval;

		
	}

	
	public virtual void Update () {
		autosaveTimer -= Time.deltaTime;
		
		// A manual save needs a click inside this GUI texture plus every blocking flag clear.
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) &&
			!global.noSave && !global.noSaveWindow && !global.sideTouched && !playback.playbackOn && !global.tutorialOn && global.isSceneLoaded && !parentalControl.OpenedParentalControl) {

			// Restarting the timer keeps an autosave from following right after a manual save.
			autosaveTimer = autosaveInterval;
			
			manualSaving = true;
			texs.isNoExitSave = true;
		
			((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			
			StartCoroutine(stopper());

		}
		
		if (autosaveTimer <= 0 && !global.noSave  && !global.noSaveWindow && !global.sideTouched && !playback.playbackOn && !global.tutorialOn && global.isSceneLoaded)
		{
			// Rereads the stored count so the increment builds on the persisted value, not on a
			// stale field.
			autosaveCount = PlayerPrefs.GetInt("autosaveCount");
			autosaveCount++;
			PlayerPrefs.SetInt("autosaveCount",autosaveCount);
				
			autoSaving = true;
			texs.isNoExitSave = true;
			
			((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			autosaveText.SetActive(true);
			
			StartCoroutine(stopper());

		}

		// Also resets the timer when the autosave was blocked by a flag, so the next attempt comes
		// a full interval later rather than on the first frame the flags clear.
		if (autosaveTimer < 0)
			autosaveTimer = autosaveInterval;
	}
	
	/// <summary>
	/// StartCoroutine runs this synchronously up to its first yield, so the flags are already set
	/// by the next Update, which blocks a second save from starting.
	/// </summary>
	public virtual IEnumerator stopper (){
		global.noMenuWindow = true;
		global.noSaveWindow = true;
		global.noHelpWindow = true;
		global.noWindow = true;
		global.sideTouched = true;
		PlayerPrefsX.SetBool("NoPanel",true);
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(saveIm());
	}
	
	/// <summary>
	/// Appends the light height, the zoom values, and each Cube-tagged object's name, position and
	/// color to a text file under the project's Resources folder.
	/// </summary>
	public virtual void printCubes (){
		print("Printing cube details");
		GameObject[] array;
		array = GameObject.FindGameObjectsWithTag("Cube");
		StreamWriter writer;
		writer = File.AppendText((Application.dataPath + "/Resources/test") + ModNo + ".txt");
		writer.WriteLine(("Light Height:") + GameObject.FindGameObjectWithTag("Light").transform.position.y);
		writer.WriteLine(("Max Camera Zoom:") + ((GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables))).maxCamSize);
		writer.WriteLine(("Camera Zoom:") + ((Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize);
		
		int num;
		for (num=0; num<array.Length; num++){
			writer.WriteLine(array[num].name + " " + array[num].transform.position.x + " " + array[num].transform.position.y + " " + array[num].transform.position.z + " " + ((ColorUVMap)array[num].GetComponent(typeof(ColorUVMap))).GetColor());
			}
		
		writer.Close();
		writer.Dispose();
		ModNo++;
		
	}
	
	public virtual IEnumerator saveIm (){
		// Destroys the previous capture texture before allocating a fresh RGB24 one without
		// mipmaps.
		UnityEngine.Object.DestroyObject(tex);
		tex = new Texture2D(Screen.width / 3, Screen.height / 3, TextureFormat.RGB24, false);
		saveTo.isSaving = true;
		// Set before the capture starts so waitSavingImgData waits for savingImgData to clear it.
		grabber = true;
		GameObject sButton;
		sButton = GameObject.FindGameObjectWithTag("SaveButton");
		// The HUD items are disabled so the screen read in savingImgData does not pick them up;
		// savingImgData re-enables the same set.
		sButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject nButton;
		nButton = GameObject.FindGameObjectWithTag("NewButton");
		nButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject hButton;
		hButton = GameObject.FindGameObjectWithTag("HelpButton");
		hButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject pButton;
		pButton = GameObject.FindGameObjectWithTag("PlayButton");
		pButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject plButton;
		plButton = GameObject.FindGameObjectWithTag("PlaybackMode");
		plButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject mButton;
		mButton = GameObject.FindGameObjectWithTag("MenuButton");
		mButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject centerize;
		centerize = GameObject.FindGameObjectWithTag("centerize");
		centerize.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		GameObject bgIconParent;
		bgIconParent = GameObject.FindGameObjectWithTag("draw");
		
		for (int i = 0; i < bgIconParent.transform.childCount; i++){
			bgIconParent.transform.GetChild(i).transform.gameObject.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		}
		
		
		tarPos = mButton.transform.position;
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(waitSavingImgData());
	}
	
	/// <summary>
	/// Waits until the capture clears grabber, then sets it true again so waitSnap can wait on
	/// moveSnap.
	/// </summary>
	public virtual IEnumerator waitSavingImgData (){
		StartCoroutine(savingImgData());
		while (grabber != false)
			yield return null;
		
		yield return new WaitForSeconds(0.1f);
		grabber = true;
		StartCoroutine(waitSnap());
	}
	
	public virtual IEnumerator savingImgData (){
		Vector3 maxxyz;
		Vector3 minxyz;
		GameObject[] cubes;
		int num;
		int num2;
		
		yield return new WaitForEndOfFrame();
		
		rotator = true;
		 bool moveback;
		moveback = true;
		 float startZoom;
		startZoom = ((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize;
		
		 float storeRotation;
		// Stores the raw quaternion y component, not an Euler angle. The loop eases that component
		// to 0 over about 0.1 seconds, and it is then forced to exactly 0.
		storeRotation = blockParent.transform.rotation.y;
		
		 float startTime;
		startTime = Time.time;
		
		while (Mathf.Abs(blockParent.transform.rotation.y - 0) > 0.01f){
			 float t;
			t = (Time.time - startTime) / 0.1f;
			 Quaternion rot;
			rot = blockParent.transform.rotation;
			rot.y = Mathf.SmoothStep(storeRotation, 0, t);
			blockParent.transform.rotation = rot;
			yield return null;
		}
		
		 Quaternion finalRot;
		finalRot = blockParent.transform.rotation;
		finalRot.y = 0;
		blockParent.transform.rotation = finalRot;
		// Both corners start at the origin, so the box always contains it. With every cube between
		// x=2 and x=5, for example, max.x becomes 5 and min.x stays 0.
		maxxyz = Vector3.zero;
		minxyz = Vector3.zero;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		
		for (num=0, num2=cubes.Length; num < num2; num++) {
			 GameObject cube;
			cube = cubes[num] as GameObject;
			
			// For x and y, maxxyz takes the high face and minxyz the low one, but for z it is
			// reversed. A cube centred at z=3 with extent 0.5 offers 2.5 to maxxyz.z and 3.5 to
			// minxyz.z.
			if (cube.GetComponent<Renderer>().bounds.center.x + cube.GetComponent<Renderer>().bounds.extents.x > maxxyz.x)
				maxxyz.x = cube.GetComponent<Renderer>().bounds.center.x + cube.GetComponent<Renderer>().bounds.extents.x;
				
			if (cube.GetComponent<Renderer>().bounds.max.y > maxxyz.y)
				maxxyz.y = cube.GetComponent<Renderer>().bounds.max.y;
				
			if (cube.GetComponent<Renderer>().bounds.center.z - cube.GetComponent<Renderer>().bounds.extents.z > maxxyz.z)
				maxxyz.z = cube.GetComponent<Renderer>().bounds.center.z - cube.GetComponent<Renderer>().bounds.extents.z;

			if (cube.GetComponent<Renderer>().bounds.center.x - cube.GetComponent<Renderer>().bounds.extents.x < minxyz.x)
				minxyz.x = cube.GetComponent<Renderer>().bounds.center.x - cube.GetComponent<Renderer>().bounds.extents.x;
				
			if (cube.GetComponent<Renderer>().bounds.min.y < minxyz.y)
				minxyz.y = cube.GetComponent<Renderer>().bounds.min.y;
				
			if (cube.GetComponent<Renderer>().bounds.center.z + cube.GetComponent<Renderer>().bounds.extents.z < minxyz.z)
				minxyz.z = cube.GetComponent<Renderer>().bounds.center.z + cube.GetComponent<Renderer>().bounds.extents.z;
		
		}
				
		
		// This loop never yields. Each pass projects both corners and grows the orthographic size
		// by 2, including the pass that finds a fit, so the final size is one step past the first
		// fit. On a 900-pixel-wide screen, the max corner must land below x=600 and the min corner
		// above x=300.
		while (moveback){
			 Vector3 maxpoint;
			maxpoint = Camera.main.WorldToScreenPoint(maxxyz);
			 Vector3 minpoint;
			minpoint = Camera.main.WorldToScreenPoint(minxyz);
			if (maxpoint.x < Screen.width - (Screen.width / 3) && maxpoint.y < Screen.height - (Screen.height / 3) && minpoint.x > Screen.width / 3 && minpoint.y > Screen.height / 3)
				moveback = false;
			((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = ((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize + 2;
		}
		//start capture

		if (autoSaving)
			autosaveText.SetActive(false);

		// Waiting for the end of the frame lets ReadPixels see the frame rendered with the new
		// zoom and with the autosave text hidden.
		yield return new WaitForEndOfFrame();

		// Reads the central third of the screen, starting at the lower-left corner of that third,
		// into the texture at 0,0; the size matches the texture exactly.
		tex.ReadPixels(new Rect(Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 3), 0, 0);
		tex.Apply();

		if (autoSaving)
			autosaveText.SetActive(true);
		
		((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = startZoom;

		rotator = false;
		// The thumbnail object shows the new capture, which moveSnap then animates.
		thumbnail.GetComponent("GUITexture").GetComponent<GUITexture>().texture = tex;
		GameObject sButton;
		sButton = GameObject.FindGameObjectWithTag("SaveButton");
		sButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject nButton;
		nButton = GameObject.FindGameObjectWithTag("NewButton");
		nButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject hButton;
		hButton = GameObject.FindGameObjectWithTag("HelpButton");
		hButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject pButton;
		pButton = GameObject.FindGameObjectWithTag("PlayButton");
		pButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject plButton;
		plButton = GameObject.FindGameObjectWithTag("PlaybackMode");
		plButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject mButton;
		mButton = GameObject.FindGameObjectWithTag("MenuButton");
		mButton.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject centerize;
		centerize = GameObject.FindGameObjectWithTag("centerize");
		centerize.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		GameObject bgIconParent;
		bgIconParent = GameObject.FindGameObjectWithTag("draw");
		
		for (int i = 0; i < bgIconParent.transform.childCount; i++){
			bgIconParent.transform.GetChild(i).transform.gameObject.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		}
		// Encodes at the highest JPG quality; both save branches below write these bytes.
		var jpgBytes = tex.EncodeToJPG(100);
		
		//for manual saving
		if (!autoSaving){
			
			// A current slot of 8 or less means a fresh save. Slots numbered from 9 up map to
			// TextureDB elements as slot minus 8.
			if (PlayerPrefs.GetInt("Current Slot") <= 8){
		
				bool isFilled;
				isFilled = true;
				
				string slotSaved;
				
				
				int freeSlot;
				freeSlot = 0;
				
				int remainder;
				
				// Takes the first slot from 9 through UsedSlots whose SlotSaved flag is false.
				// Free slot 11, for example, writes saveSlot11.jpg and overwrites element 3.
				for (int i = 9;i <= PlayerPrefs.GetInt("UsedSlots") ;i++){
					slotSaved = (i + "SlotSaved");
					if (!PlayerPrefsX.GetBool(slotSaved)){
						
						isFilled = false;
						freeSlot = i;					
						break;
					}
				}
				
				if (isFilled){	
					// While UsedSlots differs from MaxSlots, the image goes to the next slot
					// number and is appended as a new element.
					if (PlayerPrefs.GetInt("UsedSlots") != PlayerPrefs.GetInt("MaxSlots")){
						
						File.WriteAllBytes(Application.persistentDataPath + "/saveSlot" + (PlayerPrefs.GetInt("UsedSlots") + 1) + ".jpg", jpgBytes);
						texs.SetNewElement(jpgBytes);
					}
					else{
						// When every slot is used, the slot wraps by OverShoot, with a remainder
						// of 0 mapped to MaxSlots. With MaxSlots 20 and OverShoot 12, 32 % 20 = 12
						// gives saveSlot12.jpg and element 4; with OverShoot 20 the remainder 0
						// becomes slot 20.
						remainder = (PlayerPrefs.GetInt("MaxSlots") + PlayerPrefs.GetInt("OverShoot")) % PlayerPrefs.GetInt("MaxSlots");
						if (remainder == 0){
							remainder = PlayerPrefs.GetInt("MaxSlots");
						}
						File.WriteAllBytes(Application.persistentDataPath + "/saveSlot" + remainder + ".jpg", jpgBytes);
						Debug.Log(remainder-8);
						
						texs.OverwriteElement(jpgBytes, remainder-8);
					}
				}else{
					
					File.WriteAllBytes(Application.persistentDataPath + "/saveSlot" + freeSlot + ".jpg", jpgBytes);
				
					texs.OverwriteElement(jpgBytes, freeSlot-8);
				
				}
			}
			else{
				// A current slot above 8 is an existing save, and its file and element are
				// overwritten in place.
				File.WriteAllBytes(Application.persistentDataPath + "/saveSlot" + PlayerPrefs.GetInt("Current Slot") + ".jpg", jpgBytes);
				texs.OverwriteElement(jpgBytes, PlayerPrefs.GetInt("Current Slot")-8);
			}

	}
		
		
		if (autoSaving){
			// Autosaves always write the same file name, replacing the previous autosave image.
			File.WriteAllBytes(Application.persistentDataPath + "/autosaveSlot.jpg", jpgBytes);
		}
		
		
		// Releases waitSavingImgData.
		grabber = false;
	}

	/// <summary>
	/// Resets and enables the loading icon's rotation, and disables it again once rotator turns
	/// false.
	/// </summary>
	public virtual IEnumerator loadAnim (){
		((RotatableGuiItem)GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem))).angle = 0;
		((RotatableGuiItem)GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem))).enabled = true;
		while (rotator != false)
			yield return null;
		((RotatableGuiItem)GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem))).enabled = false;
	}
	
	/// <summary>
	/// moveSnap clears grabber only after both its thumbnail and menu-pulse animations finish, so
	/// the save itself waits for them.
	/// </summary>
	public virtual IEnumerator waitSnap (){
		StartCoroutine(moveSnap());
		autosaveText.SetActive(false);
		
		while (grabber != false)
			yield return null;
		
		if (manualSaving){
			// Manual saves go through saveToSlot; autosaves go through autosaveToSlotCurrent
			// below.
			saveTo.saveToSlot();
			print("Manually Saved to slot - Fresh, slot " + PlayerPrefs.GetInt("Current Slot"));
			manualSaving = false;
		}
		
		if (autoSaving){
			autosaveCount = PlayerPrefs.GetInt("autosaveCount");
			saveTo.autosaveToSlotCurrent();
			autoSaving = false;
		}
		
		((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOff();
		
		// Clearing this marks that no save is in progress any more.
		texs.isNoExitSave = false;
	}
	
	public virtual IEnumerator moveSnap (){
		thumbnail.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = true;
		 float off;
		off = 1.0f;
		 float totDist;
		// Total distance to the menu button, used to shrink the thumbnail in proportion to how
		// much distance remains.
		totDist = Vector3.Distance(tarPos, thumbnail.transform.position);
		
		 Vector3 resc;
		resc = new Vector3(1,1,1);
		
		while (Vector3.Distance(tarPos, thumbnail.transform.position) > 0.05){
			// Lerping by speed*deltaTime covers a fixed fraction of the remaining gap each frame,
			// so the thumbnail slows as it nears the target.
			thumbnail.transform.position = Vector3.Lerp(thumbnail.transform.position, tarPos, speed * Time.deltaTime);
			
			thumbnail.transform.localScale = resc;
			
			// Scale equals the fraction of distance left; with totDist 0.4 and 0.1 remaining it is
			// 0.25. The new value is applied on the next frame.
			off = Vector3.Distance(tarPos, thumbnail.transform.position) / totDist;
			resc.x = off;
			resc.y = off;
			
			yield return null;
		}
		// Puts the thumbnail back at the screen centre at full size, ready for the next capture.
		thumbnail.transform.position = new Vector3(0.5f,0.5f,0);
		thumbnail.transform.localScale = new Vector3(1,1,1);
		
		thumbnail.GetComponent("GUITexture").GetComponent<GUITexture>().enabled = false;
		
		 GameObject mButton;
		mButton = GameObject.FindGameObjectWithTag("MenuButton");
		
		 Vector3 restScale;
		restScale = mButton.transform.localScale;
		 Vector3 pulseScale;
		pulseScale = mButton.transform.localScale;
		pulseScale.x += 0.05f;
		pulseScale.y += 0.05f;
		
		// Grows the menu button by 0.05 until it is within 0.01 of the pulse size, then shrinks it
		// back to its stored scale.
		while (pulseScale.x - mButton.transform.localScale.x > 0.01){
			mButton.transform.localScale = Vector3.Lerp (mButton.transform.localScale, pulseScale, 5.0f * Time.deltaTime);
			
			yield return null;
		}
		
		while (mButton.transform.localScale.x - restScale.x > 0.01){
			mButton.transform.localScale = Vector3.Lerp (mButton.transform.localScale, restScale, 5.0f * Time.deltaTime);
			yield return null;
		}
		mButton.transform.localScale = restScale;
		// Signals waitSnap that the animations are done.
		grabber = false;

	}
}
