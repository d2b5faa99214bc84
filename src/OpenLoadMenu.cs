/*
 * Opens the load view when its button is tapped outside playback. Playback handling is switched
 * off, a loading texture is shown and the shared UI buttons are disabled through a GlobalVariables
 * coroutine. After a short delay the grid is moved into view, and each grid child's selection
 * script is enabled. HideButton and ShowButton toggle this button's texture together with those of
 * its direct children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class OpenLoadMenu : MonoBehaviour
{
	private LoadGUITexture loadGUI;

	private GameObject grid;

	private PlaybackMode pm;

	private GlobalVariables global;

	public virtual void Awake()
	{
		grid = GameObject.FindGameObjectWithTag("Grid");
		loadGUI = (LoadGUITexture)this.GetComponent(typeof(LoadGUITexture));
		pm = (PlaybackMode)GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void ShowLoadingIcon()
	{
		// Disabling the PlaybackMode component stops its Update, so playback cannot start while
		// the load view is open; nothing in this class turns it back on.
		pm.enabled = false;
		loadGUI.SetTextureOn();
		StartCoroutine(global.DisableUIButtons());
		StartCoroutine(MoveGridIntoView());
		// Runs right away, before the 0.1 s wait in MoveGridIntoView ends, so the grid children
		// become selectable before the grid is asked to move into view.
		EnableAllGridButtons();
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0) && this.GetComponent<GUITexture>().HitTest(Input.mousePosition) && !pm.playbackOn)
		{
			ShowLoadingIcon();
		}
	}

	public virtual void EnableAllGridButtons()
	{
		Transform child = default(Transform);
		// Walks only the grid's direct children, and each one is expected to carry a
		// GridBuildSelect; items that are not Transforms are coerced first.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(grid.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is Transform))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Transform));
			}
			child = (Transform)item;
			((GridBuildSelect)child.gameObject.GetComponent(typeof(GridBuildSelect))).enabled = true;
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual IEnumerator MoveGridIntoView()
	{
		yield return new WaitForSeconds(0.1f);
		((MoveGrid)grid.GetComponent(typeof(MoveGrid))).MoveIntoView();
	}

	public virtual void HideButton()
	{
		((GUITexture)this.GetComponent(typeof(GUITexture))).enabled = false;
		Transform child = default(Transform);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is Transform))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Transform));
			}
			child = (Transform)item;
			((GUITexture)child.gameObject.GetComponent(typeof(GUITexture))).enabled = false;
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void ShowButton()
	{
		((GUITexture)this.GetComponent(typeof(GUITexture))).enabled = true;
		Transform child = default(Transform);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			object item = enumerator.Current;
			if (!(item is Transform))
			{
				item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Transform));
			}
			child = (Transform)item;
			((GUITexture)child.gameObject.GetComponent(typeof(GUITexture))).enabled = true;
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void Main()
	{
	}

	public OpenLoadMenu() : base()
	{
	}
}
