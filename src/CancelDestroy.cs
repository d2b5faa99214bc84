/*
 * Closes the destroy-confirmation panel when its GUITexture is clicked, clearing the side-touch
 * and window-blocking flags, re-enabling block spawning and turning the new-button texture off.
 */
using System;
using UnityEngine;

[Serializable]
public class CancelDestroy : MonoBehaviour
{
	private GameObject confirm;
	private GlobalVariables global;
	private GameObject rb;

	public void Start()
	{
		confirm = GameObject.FindGameObjectWithTag("ConfirmDestroy");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		rb = GameObject.FindGameObjectWithTag("NewButton");
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition))
		{
			((MoveConfirm)confirm.GetComponent(typeof(MoveConfirm))).MoveOut();
			((GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables))).sideTouched = false;
			// Each window flag is set back to false and spawnBlock to true, and NoPanel is stored
			// false through PlayerPrefsX so the saved value matches.
			this.global.noHelpWindow = false;
			this.global.noMenuWindow = false;
			this.global.noSaveWindow = false;
			this.global.spawnBlock = true;
			PlayerPrefsX.SetBool("NoPanel", false);
			if (!this.global.isAnimatedObjMove)
			{
				this.global.isAnimatedObjMove = true;
			}
			((LoadGUITexture)rb.GetComponent(typeof(LoadGUITexture))).SetTextureOff();
		}
	}
}
