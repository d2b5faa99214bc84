using UnityEngine;
using System.Collections;

/// <summary>
/// Slides the grid panel horizontally between an on-screen and off-screen viewport position.
/// </summary>
public class MoveGrid : MonoBehaviour {

	Vector3 targetPos;
	float speed = 3.0f;
	bool inView;
	GlobalVariables global;
	GameObject loadIcon;

	// Use this for initialization
	void Start () {
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
		loadIcon = GameObject.FindGameObjectWithTag("LoadingIcon");
	}
	

	public virtual void MoveIntoView(){
		inView = true;
		targetPos = new Vector3(0.5f,0.933f,1);
		StartCoroutine(Move());
	}

	public virtual void MoveOutOfView(){
		inView = false;
		// Going out also re-enables the UI buttons right away, without waiting for the slide to
		// finish.
		targetPos = new Vector3(-0.5f,0.933f,1);
		StartCoroutine(Move());
		StartCoroutine(global.EnableUIButtons());
	}
	public virtual IEnumerator Move(){
		loadIcon.GetComponent<RotatableGuiItem>().enabled = false;
		while (Vector3.Distance(transform.position,targetPos) > 0.05f) {			
			// Moves at a constant speed without passing the target and snaps once within 0.05;
			// starting Move again without stopping the old one runs both at once, toward the same
			// target.
			transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}
		
		transform.position = targetPos;
	}
	public virtual void Update(){
		if (inView) {
			// Any click outside the panel's texture closes it.
			if (Input.GetMouseButtonDown(0))
				if(!GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
					MoveOutOfView();
				}
		}
	}
}
