/*
 * Keeps on-screen buttons in step with the window shape. Start gathers the five tagged single
 * buttons and every ColorButton into buttonList once. Update watches Screen.width, and whenever it
 * changes, ResizeUIButtons sets each button's y scale to its x scale times the width-to-height
 * ratio.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MetroWindowSize : MonoBehaviour {

	float startWidth;
	float aspectRatio;
	List<GameObject> buttonList = new List<GameObject>();
	
	// Use this for initialization
	public virtual void Start () {
		startWidth = Screen.width;
		
		GameObject[] colorButtonList = GameObject.FindGameObjectsWithTag("ColorButton");
		GameObject newButton = GameObject.FindGameObjectWithTag("NewButton");
		GameObject playbackMode = GameObject.FindGameObjectWithTag("PlaybackMode");
		GameObject playButton = GameObject.FindGameObjectWithTag("PlayButton");
		GameObject screenshot = GameObject.FindGameObjectWithTag("CaptureScreenshot");
		GameObject loadButton = GameObject.FindGameObjectWithTag("LoadButton");

		buttonList.Add(newButton);
		buttonList.Add(playbackMode);
		buttonList.Add(playButton);
		buttonList.Add(screenshot);
		buttonList.Add(loadButton);
		foreach(GameObject button in colorButtonList) {
			buttonList.Add(button);				
		}

	}
	
	public virtual void ResizeUIButtons (){
		
		
		// Multiplying by 1.0f makes this a floating-point division. For 1920×1080 it gives about
		// 1.78, so a button with x scale 0.1 gets y scale about 0.178.
		aspectRatio = Screen.width*1.0f/Screen.height;
		foreach(GameObject button in buttonList) {
			float x = button.transform.localScale.x;
			float y = x*aspectRatio;
			Vector3 scale = button.transform.localScale;
			scale.y = y;
			button.transform.localScale = scale;
			
		}
		
	}

	// Update is called once per frame
	public virtual void Update (){
		if (startWidth != Screen.width) {
			ResizeUIButtons();
			startWidth = Screen.width;
		}
	}
}
