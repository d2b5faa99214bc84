/*
 * Clicking its GUITexture moves the main camera back to the position it had at Start, but only
 * while no side touch or window is active.
 */
using System;
using UnityEngine;

[Serializable]
public class CenterCamera : MonoBehaviour
{
	private Camera cam;
	private Vector3 resetPosition;
	private GlobalVariables global;

	public void Start()
	{
		var cameraObject = GameObject.FindWithTag("MainCamera");
		cam = (Camera)cameraObject.GetComponent(typeof(Camera));
		resetPosition = cam.transform.position;
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && !this.global.sideTouched && !this.global.noWindow)
		{
			// These flags are raised before Centerize and cleared again inside it, so after a
			// click they all end false within the same frame.
			this.global.noMenuWindow = true;
			this.global.noSaveWindow = true;
			this.global.noHelpWindow = true;
			this.global.noWindow = true;
			this.global.sideTouched = true;
			PlayerPrefsX.SetBool("NoPanel", true);
			Centerize();
		}
	}

	/// <summary>
	/// Public, so other code can reset the camera without passing the click guard.
	/// </summary>
	public void Centerize()
	{
		cam.transform.position = resetPosition;
		PlayerPrefsX.SetBool("NoPanel", false);
		this.global.noMenuWindow = false;
		this.global.noSaveWindow = false;
		this.global.noHelpWindow = false;
		this.global.noWindow = false;
		this.global.sideTouched = false;
	}
}
