/*
 * Opens the help screen when its button is clicked and no other panel, share view or parental
 * control is open. Update checks the shared flags on GlobalVariables. ShowHelpScreen spawns the
 * screen and locks the rest of the UI. HelpScreen calls ReEnableButtons after its exit slide to
 * unlock it.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class HelpButton : MonoBehaviour {

	public GameObject helpScreen;
	public Texture2D textureOn, textureOff;
	private GlobalVariables global;
	private NatCoderShareButton NatShareButton;
	private ParentalControlManager parentalControl;
	
	public virtual void Start () {
		global = (GlobalVariables) GameObject.Find ("GlobalVariables").GetComponent (typeof(GlobalVariables));
		NatShareButton = (NatCoderShareButton) GameObject.Find ("NatShareButton").GetComponent (typeof(NatCoderShareButton));
		parentalControl = (ParentalControlManager) GameObject.Find ("ParentalControlManager").GetComponent (typeof(ParentalControlManager));
	}

	public virtual void ShowHelpScreen () {
		global.sideTouched = true;
		((GUITexture)GetComponent (typeof(GUITexture))).enabled = false;
		// The copy starts at the prefab's own position and rotation; HelpScreen slides in from
		// there and returns there when dismissed.
		var newHelpScreen = (GameObject) Instantiate (helpScreen, helpScreen.transform.position, helpScreen.transform.rotation);
		newHelpScreen.name = "Help Screen";
		StartCoroutine (global.DisableUIButtons ());
		// Turning the component off stops Update, so a second click can't spawn another screen.
		enabled = false;
	}
	public virtual void ReEnableButtons () {
		((GUITexture)GetComponent (typeof(GUITexture))).enabled = true;
		StartCoroutine (global.EnableUIButtons ());
		global.sideTouched = false;
		// Clears the flag that Update set just before opening the screen.
		PlayerPrefsX.SetBool ("NoPanel", false);
		if (global.isAnimatedObjMove != true) {
			global.isAnimatedObjMove = true;
		}
	}
	
	public virtual void Update () {
		if (Input.GetMouseButtonDown (0) &&
			 this.GetComponent<GUITexture> ().HitTest (Input.mousePosition) &&
			 global.noHelp != true &&
			 global.noHelpWindow != true &&
			 global.sideTouched != true &&
			 global.isSceneLoaded == true &&
			 global.noPlay != true &&
			 NatShareButton.NatCorderShareOn == false &&
			 parentalControl.OpenedParentalControl != true) {
			PlayerPrefsX.SetBool ("NoPanel", true);
			ShowHelpScreen ();
		}
	}
	public virtual void Main () {}
}
