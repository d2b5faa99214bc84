/*
 * Shows a saved build's thumbnail on one slot button of a grid and loads that slot when the button
 * is tapped. Start gathers the scene objects and draws the thumbnail. Update turns a click on the
 * texture into the OnTouch coroutine. OnTouch turns off every slot in the grid, has the save
 * manager load this slot and moves the grid out of view.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GridBuildSelect : MonoBehaviour {

	/// <summary>
	/// Number of the save slot this button stands for; it keys both the stored thumbnail and the
	/// load call.
	/// </summary>
	public int slot;
	private GameObject grid;
	private GUITexture tex;
	private SaveAndLoadBuild saveManager;
	private GameObject loadIcon;
	
	public GridBuildSelect () {}

	public virtual void Start () {
		saveManager = (SaveAndLoadBuild) GameObject.Find ("GlobalVariables").GetComponent (typeof(SaveAndLoadBuild));
		loadIcon = GameObject.FindGameObjectWithTag ("LoadingIcon");
		tex = (GUITexture) GetComponent (typeof(GUITexture));
		// DisableAllGridButtons walks this parent's children, so each of them must carry a
		// GridBuildSelect.
		grid = transform.parent.gameObject;
		LoadTexture ();
	}

	public virtual void LoadTexture () {
		// The key is the slot number followed by " Grid Image", so slot 3 reads "3 Grid Image". An
		// empty result means no thumbnail is stored, and a default texture from Resources is shown
		// instead.
		var imgString = PlayerPrefs.GetString (RuntimeServices.op_Addition (slot, " Grid Image"));
		if (imgString == string.Empty) {
			print (RuntimeServices.op_Addition ("Loading from Resources ", slot));
			tex.texture = (Texture2D) Resources.Load ("New_Build", typeof(Texture2D));
		} else {
			byte[] imgByte = Convert.FromBase64String (imgString);
			// LoadImage replaces this starting size with the decoded image's own dimensions.
			Texture2D tex2D = new Texture2D (Screen.width / 2, Screen.height / 2);
			tex2D.LoadImage (imgByte);
			tex.texture = (Texture) tex2D;
		}
	}
	public virtual void DisableAllGridButtons () {
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator (grid.transform);
		while (enumerator.MoveNext ()) {
			Transform button;
			button = (Transform) RuntimeServices.Coerce (enumerator.Current, typeof(Transform));
			((GridBuildSelect)button.gameObject.GetComponent (typeof(GridBuildSelect))).enabled = false;
			UnityRuntimeServices.Update (enumerator, button);
		}
	}
	/// <summary>
	/// The loading icon is shown first, and the one-second wait lets it appear before the load
	/// starts; every slot is disabled at once so no second touch starts another load during the
	/// wait or the grid's exit.
	/// </summary>
	public virtual IEnumerator OnTouch () {
		((RotatableGuiItem)loadIcon.GetComponent (typeof(RotatableGuiItem))).enabled = true;
		DisableAllGridButtons ();
		yield return new WaitForSeconds (1);
		saveManager.LoadSlot (slot);
		((MoveGrid)grid.GetComponent (typeof(MoveGrid))).MoveOutOfView ();
		yield break;
	}
	public virtual void Update () {
		if (Input.GetMouseButtonDown (0) &&
			this.GetComponent<GUITexture> ().HitTest (Input.mousePosition)) {
			StartCoroutine (OnTouch ());
		}
	}
	public virtual void Main () {}
}
