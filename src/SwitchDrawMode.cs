/*
 * Makes a GUITexture button that toggles draw mode: each click on it flips the mode, turns the
 * button's texture on or off, and sets the shared spawnBlock flag to the opposite of draw mode.
 */
using UnityEngine;

[System.Serializable]
public class SwitchDrawMode : MonoBehaviour
{
	private GlobalVariables global;
	private bool isDraw;

	public void Start () {
		// Needs a scene object named GlobalVariables; spawning starts enabled because draw mode
		// starts off.
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		global.spawnBlock = true;
	}

	public void Update () {
		
		if(Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) ){
		
			if(!isDraw) {
				isDraw = true;
				LoadGUITexture l = (LoadGUITexture)GetComponent(typeof(LoadGUITexture));
				l.SetTextureOn();
				global.spawnBlock = false;
							
			}else {
				isDraw = false;
				LoadGUITexture l2 = (LoadGUITexture)GetComponent(typeof(LoadGUITexture));
				l2.SetTextureOff();
				global.spawnBlock = true;
				
			}
		
		}
	}
}
