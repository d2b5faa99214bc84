/*
 * Turns a menu slot tile into either a slot choice or a drag of the shared MoveMenu scroller. A
 * press records the x position and tells the menu that a drag has started. A release with under
 * 0.01 of x movement counts as a tap: it selects the slot named by the object and loads the "test"
 * scene. Any other release makes the menu snap.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuSlotUnitCube : MonoBehaviour {
	private float startTime;
	private bool isStart;
	private float pos;
	private MoveMenu menu;
	public bool isSel;
	private TextureDB texs;
	// Use this for initialization
	public virtual void Start (){
		menu = (MoveMenu)GameObject.FindGameObjectWithTag("MenuBg").GetComponent(typeof(MoveMenu));
		texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");
	}

	// Update is called once per frame
	public virtual void Update (){
	}
	
	public virtual void OnMouseDown (){
		startTime = Time.time;
		isStart=true;
		pos = transform.position.x;
		menu.recordDragStart();
	}
	
	public virtual void OnMouseDrag (){
		menu.moveTarget();
	}
	
	public virtual void OnMouseUp (){
		// isStart stays true from OnMouseDown and is cleared only here, so it tells a tap from a
		// drag.
		if(Mathf.Abs(pos-transform.position.x)<0.01f)
			isStart=false;
		if(!isStart){
			Vector3 scale = transform.localScale;
			scale.x += 0.2f;
			scale.y += 0.2f;
			transform.localScale = scale;
			isSel=true;
			// The object's name must parse as an integer; slot 8 falls back to slot 1 when
			// autosaveCount is zero or less.
			PlayerPrefs.SetInt("Current Slot",int.Parse(gameObject.name));
			if (gameObject.name=="8" && PlayerPrefs.GetInt ("autosaveCount") <=0)
				PlayerPrefs.SetInt("Current Slot",1);
			PlayerPrefsX.SetBool("loadTex",false);
			texs.isNoExit = true;
			Application.LoadLevel("test");
		}else
			StartCoroutine(menu.snapper());
	}
	
}
