/*
 * Handles a release on this menu slot: enlarges it slightly, stores -1 as the current slot, sets
 * the texture and IAP check flags, then loads the "test" scene.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuSlotModel1 : MonoBehaviour {
	private TextureDB texs;
	// Use this for initialization
	public virtual void Start (){
		texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");
	}
	// Update is called once per frame
	public virtual void Update (){
	
	}
	
	public virtual void OnMouseDown (){
	}
	
	public virtual void OnMouseUp (){
		Vector3 scale = transform.localScale;
		scale.x += 0.02f;
		scale.y += 0.02f;
		transform.localScale = scale;
		// -1 is the slot value that menuSelector.snapTo maps to page 1.
		PlayerPrefs.SetInt ("Current Slot", -1);
		texs.isNoExit = true;
		PlayerPrefsX.SetBool("IAPCheck",true);
		Application.LoadLevel("test");				
	}
}
