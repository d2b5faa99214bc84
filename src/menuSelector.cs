/*
 * On a click on this GUITexture, switches to the menu scene, but only when no menu, window, side
 * touch, playback, tutorial or unloaded scene is in the way. It sets the window flags in
 * GlobalVariables and copies the picker's x and y into BlockType.pickerLoc. It then autosaves,
 * records the page the save-slot menu should open at, and loads "menu".
 */
using UnityEngine;
using System;

[Serializable]
public class menuSelector : MonoBehaviour {
	private SaveAndLoadBuild saveTo;
	private GlobalVariables global;
	private PlaybackMode playback;
	private BlockType blcks;
	GameObject picker;
	// Use this for initialization
	public virtual void Start (){
		saveTo = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		playback = ((PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)));
		blcks= ((BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType)));
		picker=GameObject.FindGameObjectWithTag("picker");
	}
	
	// Update is called once per frame
	public virtual void Update (){
		if(Input.GetMouseButtonDown(0)&&GetComponent<GUITexture>().HitTest(Input.mousePosition)&&!global.noMenu&&!global.noMenuWindow&&!global.sideTouched&&!playback.playbackOn&&global.isSceneLoaded && !global.tutorialOn){
			((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			global.noMenuWindow=true;
			global.noSaveWindow=true;
			global.noHelpWindow=true;
			global.noWindow=true;
			global.sideTouched=true;
			Debug.Log(picker.transform.position);
			// Only x and y are copied; the other components of pickerLoc keep their values.
			blcks.pickerLoc.x=picker.transform.position.x;
			blcks.pickerLoc.y=picker.transform.position.y;
			Debug.Log(blcks.pickerLoc);
			//Make an initial save to get the right page snaps on the menu scene
			saveTo.saveToAutoSave();
			//Snap to correct save slot page on the save/load scene based on saved file amount
			snapTo();
			Application.LoadLevel("menu");
		}
	}

	/// <summary>
	/// Pages count from 1 with six slots each, rounding up. With saves, a saveCounter of 6 gives
	/// page 1 and 7 gives page 2. With no saves, the current slot decides instead, and slot -1
	/// gives page 1.
	/// </summary>
	public virtual void snapTo(){
		if (saveTo.saveCounter == 0) {
			if (PlayerPrefs.GetInt ("Current Slot") == -1) {
				PlayerPrefs.SetInt ("SnapPageNum", 1);
			} else if ((PlayerPrefs.GetInt ("Current Slot") % 6) == 0) {
				PlayerPrefs.SetInt ("SnapPageNum", PlayerPrefs.GetInt ("Current Slot") / 6);
			} else {
				PlayerPrefs.SetInt ("SnapPageNum", (PlayerPrefs.GetInt ("Current Slot") / 6) + 1);
			}
		} else {
			if ((saveTo.saveCounter % 6) == 0) {
				PlayerPrefs.SetInt ("SnapPageNum", (saveTo.saveCounter / 6));
			} else {
				PlayerPrefs.SetInt ("SnapPageNum", (saveTo.saveCounter / 6) + 1);
			}			
		}
	}
}
