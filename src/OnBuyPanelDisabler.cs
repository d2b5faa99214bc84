/*
 * Raises the shared window flags and sideTouched when its GUI texture is tapped, blocking other
 * windows and side input until Reset lowers all five again.
 */
using System;
using UnityEngine;

[Serializable]
public class OnBuyPanelDisabler : MonoBehaviour
{
	private GlobalVariables global;

	public virtual void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void Update()
	{
		// The saved NoPanel preference, read through PlayerPrefsX, turns this blocking off.
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && !PlayerPrefsX.GetBool("NoPanel"))
		{
			global.noMenuWindow = true;
			global.noSaveWindow = true;
			global.noHelpWindow = true;
			global.noWindow = true;
			global.sideTouched = true;
		}
	}

	public virtual void Reset()
	{
		global.noMenuWindow = false;
		global.noSaveWindow = false;
		global.noHelpWindow = false;
		global.noWindow = false;
		global.sideTouched = false;
	}

	public virtual void Main()
	{
	}

	public OnBuyPanelDisabler() : base()
	{
	}
}
