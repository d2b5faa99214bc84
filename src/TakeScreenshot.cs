/*
 * Makes a GUITexture button: a click plays the button's texture sequence and starts a coroutine
 * that saves a screenshot through ScreenshotManager, waits one frame, then runs the camera flash.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TakeScreenshot : MonoBehaviour
{
	public GameObject pathText;

	private CameraFlash flash;
	public void Start() {
		// Expects a CameraFlash on the same GameObject, since TakeShot uses it.
		flash = (CameraFlash)GetComponent(typeof(CameraFlash));
	}
	public void Update()
	{
		if(Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition)){
			StartCoroutine(((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).TextureSequence());
		
			StartCoroutine(TakeShot());

		}
	}

	public void SaveScreenshotMetro() {
		string currentDate = System.DateTime.Now.ToString();
		
		//replace bad chars in file path
	    currentDate = currentDate.Replace(":","-");
	    currentDate = currentDate.Replace("/","-");
	    currentDate = currentDate.Replace(" ","_");

	}
	public IEnumerator TakeShot()
	{

		StartCoroutine(ScreenshotManager.Save("TestShot","Blocks",false));
		// The flash and the log start one frame after the save coroutine begins.
		yield return null;
		
		//flash
		StartCoroutine(flash.Flash());
		
		print("Saved!");
	}
}
