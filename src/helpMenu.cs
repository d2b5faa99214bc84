/*
 * Raises a help card over the menu when a help button is clicked and lowers it when the raised
 * card is tapped. helpcard watches for the click, clears the review and contact flags, hides
 * itself and starts helpMenuManager.moveUp. moveUp freezes the menu's move mode and slot
 * colliders, then slides the card up. moveDown slides it back down, restores those flags and
 * re-enables only the colliders of saved slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using Boo.Lang.Runtime;

[Serializable]
public class helpcard : MonoBehaviour {

	/// <summary>
	/// Both flags must be true for a click to count; moveDown sets isHelp back to true once the
	/// card has closed.
	/// </summary>
	public bool isHelp = true;
	public bool isHep = true;
	private helpMenuManager helpCard;
	private SendToReview rev;
	private SendToContact con;
	private GameObject arm;
	
	public virtual void Start () {
		helpCard = (helpMenuManager) GameObject.FindGameObjectWithTag ("helpCard").GetComponent (typeof(helpMenuManager));
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		arm = GameObject.FindGameObjectWithTag ("armor");
	}

	public virtual void Update () {
		if (Input.GetMouseButtonDown (0) &&
			 this.GetComponent<GUITexture> ().HitTest (Input.mousePosition) &&
			 isHelp && isHep) {
			((BoxCollider)arm.GetComponent (typeof(BoxCollider))).enabled = true;
			isHelp = false;
			rev.isReview = false;
			con.isContact = false;
			GetComponent<GUITexture> ().enabled = false;
			deHider ();
		}
	}
	public virtual void deHider () {
		StartCoroutine (helpCard.moveUp ());
	}
	public virtual void Main () {}
}

[Serializable]
public class helpMenuManager : MonoBehaviour {
	
	/// <summary>
	/// True only while the card sits fully raised; OnMouseDown ignores taps at any other time.
	/// </summary>
	private bool isExiter;
	private GameObject helpCard;
	private GameObject bg;
	private GameObject sl;
	private GameObject arm;
	private SendToReview rev;
	private SendToContact con;
	private Vector3 startPos;
	private Vector3 Target = new Vector3 (0, 0, 0);
	private GameObject dot;
	
	public virtual void Start () {
		helpCard = GameObject.FindGameObjectWithTag ("menuHelp");
		dot = GameObject.FindGameObjectWithTag ("dots");
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		bg = GameObject.FindGameObjectWithTag ("MenuBg");
		sl = GameObject.FindGameObjectWithTag ("MenuSlots");
		arm = GameObject.FindGameObjectWithTag ("armor");
		Vector3 topScreen = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		Vector3 scaler = Vector3.one;
		// topScreen is the world point of the screen's top-right corner. The sprite is scaled to
		// 0.8 of its x and 1.6 of its y, measured against the sprite's current bounds.
		scaler.x = 0.8f * (topScreen.x) / GetComponent ("SpriteRenderer").GetComponent<Renderer> ().bounds.size.x;
		scaler.y = 1.6f * (topScreen.y) / GetComponent ("SpriteRenderer").GetComponent<Renderer> ().bounds.size.y;
		transform.localScale = scaler;
		// Bounds now reflect the new scale, so the card is parked 0.6 of its own height below
		// -topScreen.y. This becomes startPos, the lowered position.
		float scrnBottom = -topScreen.y - (0.6f * GetComponent ("SpriteRenderer").GetComponent<Renderer> ().bounds.size.y);
		Vector3 _tps;
		_tps = transform.position;
		_tps.y = scrnBottom;
		transform.position = _tps;
		startPos = transform.position;
		// The scaler is reused as the ratio of twice the corner coordinates to the scaled sprite
		// size, and it multiplies the collider's local size.
		scaler.x = 2 * topScreen.x / GetComponent ("SpriteRenderer").GetComponent<Renderer> ().bounds.size.x;
		scaler.y = 2 * topScreen.y / GetComponent ("SpriteRenderer").GetComponent<Renderer> ().bounds.size.y;
		float _tempX;
		Vector3 _tempSizeX;
		_tempX = ((BoxCollider)GetComponent (typeof(BoxCollider))).size.x * scaler.x;
		_tempSizeX = ((BoxCollider)GetComponent (typeof(BoxCollider))).size;
		_tempSizeX.x = _tempX;
		((BoxCollider)GetComponent (typeof(BoxCollider))).size = _tempSizeX;
		float _tempY;
		Vector3 _tempSizeY;
		_tempY = ((BoxCollider)GetComponent (typeof(BoxCollider))).size.y * scaler.y;
		_tempSizeY = ((BoxCollider)GetComponent (typeof(BoxCollider))).size;
		_tempSizeY.y = _tempY;
		((BoxCollider)GetComponent (typeof(BoxCollider))).size = _tempSizeY;
	}
	
	public virtual void Update () {}

	/// <summary>
	/// The card's arrow buttons are its children with a collider; MoveMenu turns them off while
	/// the strip slides.
	/// </summary>
	public virtual int getArrowsCount () {
		// Inactive children are included; the card's own collider is subtracted because
		// GetComponentsInChildren also returns the object's own components.
		return GetComponentsInChildren<BoxCollider> (true).Length - (GetComponent<BoxCollider> () != null ? 1 : 0);
	}
	public virtual GameObject getArrowMenuMover (int i) {
		// Same set as getArrowsCount with the card's own collider filtered out, so i runs from 0
		// to getArrowsCount() - 1; ElementAt throws outside that range.
		return GetComponentsInChildren<BoxCollider> (true).Where (c => c.gameObject != gameObject).ElementAt (i).gameObject;
	}
	
	public virtual IEnumerator moveUp () {
		((MoveMenu)bg.GetComponent (typeof(MoveMenu))).isMoveMode = false;
		var i = 0;
		while (i < sl.transform.childCount) {
			((BoxCollider)sl.transform.GetChild (i).GetComponent (typeof(BoxCollider))).enabled = false;
			// Slot names must parse as integers or int.Parse throws. Slots numbered above 4 also
			// have child buttons, picked out by sortingOrder 3.
			if (int.Parse (sl.transform.GetChild (i).name) > 4) {
				for (var j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
					if (((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sortingOrder == 
						3) {
						((BoxCollider)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(BoxCollider))).enabled = false;
					}
				}
			}
			i++;
		}
		float startTime = Time.time;
		while (transform.position.y < Target.y) {
			// t reaches 1 after 0.5 seconds, and SmoothStep clamps it, so y lands exactly on
			// Target.y and the loop ends.
			float t = (Time.time - startTime) / (0.5f);
			transform.position = new Vector3 (transform.position.x, Mathf.SmoothStep (startPos.y, Target.y, t), transform.position.z);
			yield return null;
		}
		((BoxCollider)GetComponent (typeof(BoxCollider))).enabled = true;
		transform.position = Target;
		isExiter = true;
	}
	public virtual void OnMouseDown () {
		if (isExiter) {
			StartCoroutine (moveDown ());
		}
	}
	public virtual IEnumerator moveDown () {
		((BoxCollider)GetComponent (typeof(BoxCollider))).enabled = false;
		float startTime = Time.time;
		while (transform.position.y > startPos.y) {
			// Same 0.5-second SmoothStep as moveUp, running from Target.y down to startPos.y.
			float t = (Time.time - startTime) / (0.5f);
			transform.position = new Vector3 (transform.position.x, Mathf.SmoothStep (Target.y, startPos.y, t), transform.position.z);
			yield return null;
		}
		((BoxCollider)arm.GetComponent (typeof(BoxCollider))).enabled = false;
		transform.position = startPos;
		helpCard.GetComponent<GUITexture> ().enabled = true;
		((helpcard)helpCard.GetComponent (typeof(helpcard))).isHelp = true;
		rev.isReview = true;
		con.isContact = true;
		((MoveMenu)bg.GetComponent (typeof(MoveMenu))).isMoveMode = true;

		//Slots update
		string slotSaved = null;
		var i = 0;
		while (i < sl.transform.childCount) {
			// Saved state is read per slot from a key made of the slot's name plus "SlotSaved", so
			// slot "5" reads "5SlotSaved". Unsaved slots keep the colliders that moveUp disabled.
			slotSaved = RuntimeServices.op_Addition (sl.transform.GetChild (i).name, "SlotSaved");
			if (PlayerPrefsX.GetBool (slotSaved)) {
				((BoxCollider)sl.transform.GetChild (i).GetComponent (typeof(BoxCollider))).enabled = true;
				if (int.Parse (sl.transform.GetChild (i).name) > 4) {
					for (var j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
						if (((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sortingOrder == 
							3) {
							((BoxCollider)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(BoxCollider))).enabled = true;
						}
					}
				}
			}
			i++;
		}
		for (i = 0; i < dot.transform.childCount; i++) {
			// Every dot except the one named "w" gets its collider back.
			if (dot.transform.GetChild (i).name != "w") {
				((BoxCollider)dot.transform.GetChild (i).GetComponent (typeof(BoxCollider))).enabled = true;
			}
		}
		isExiter = false;
		yield break;
	}
	public virtual void Main () {}
}
