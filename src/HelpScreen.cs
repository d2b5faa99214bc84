/*
 * Slides the help screen in from where it was spawned, waits for any click, slides it back out and
 * hands control back to the help button. Start sizes the screen and runs Move toward the centre.
 * Update starts the exit Move only after the entry slide has finished.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class HelpScreen : MonoBehaviour {

	private HelpButton help;
	/// <summary>
	/// Screen-centre position in the GUITexture's normalized coordinates; z sets its draw layer.
	/// </summary>
	private Vector3 targetPos = new Vector3 (0.5f, 0.5f, 2);
	private Vector3 startPos;
	private float speed = 7.5f;
	private bool dismiss;
	private bool inPosition;
	private float aspectRatio;
	
	public virtual void Start () {
		aspectRatio = ((GUITexture)GetComponent ("GUITexture").GetComponent<GUITexture> ()).GetScreenRect ().height / ((GUITexture)GetComponent ("GUITexture").GetComponent<GUITexture> ()).GetScreenRect ().width;
		Vector3 scaleFactor = transform.localScale;
		// Each scale axis comes from the ratio of wanted to current pixel size, aiming at 30% of
		// screen width and 80% of height.
		scaleFactor.x = 0.3f * Screen.width / ((GUITexture)GetComponent ("GUITexture").GetComponent<GUITexture> ()).GetScreenRect ().width;
		scaleFactor.y = 0.8f * Screen.height / ((GUITexture)GetComponent ("GUITexture").GetComponent<GUITexture> ()).GetScreenRect ().height;
		transform.localScale = scaleFactor;
		startPos = transform.position;
		help = (HelpButton) GameObject.FindGameObjectWithTag ("HelpButton").GetComponent (typeof(HelpButton));
		StartCoroutine (Move (targetPos, false));
	}
	public virtual IEnumerator Move (Vector3 targetPos, bool destroy) {
		if (destroy) {
			// On exit it keeps moving until the texture's top edge drops below the bottom of the
			// screen, so the loop ends only if startPos lies that far down.
			while (((GUITexture)GetComponent (typeof(GUITexture))).GetComponent<GUITexture> ().GetScreenRect ().yMax / Screen.height >= 
				0) {
				// Lerp by speed × deltaTime covers a fixed share of the remaining gap each frame,
				// e.g. 7.5 × 1/60 = 0.125 at 60 fps. The motion eases out and never lands exactly,
				// hence the 0.01 threshold and the snap after the loop.
				transform.position = Vector3.Lerp (transform.position, targetPos, speed * Time.deltaTime);
				yield return null;
			}
		} else {
			while (Vector3.Distance (transform.position, targetPos) > 0.01f) {
				transform.position = Vector3.Lerp (transform.position, targetPos, speed * Time.deltaTime);
				yield return null;
			}
		}
		transform.position = targetPos;
		if (destroy) {
			help.ReEnableButtons ();
			Destroy (gameObject);
		} else {
			inPosition = true;
		}
		yield break;
	}
	
	public virtual void Update () {
		// inPosition blocks dismissal during the entry slide, and dismiss blocks a second exit.
		if (Input.GetMouseButtonDown (0) && inPosition && dismiss != true) {
			dismiss = true;
			StartCoroutine (Move (startPos, true));
		}
	}
	public virtual void Main () {}
}
