/*
 * Rotates the Build and Bird objects about their y axes as the mouse is dragged horizontally, or
 * pans the camera with the middle button (Fire3). Each drag is tracked from button down to button
 * up, and every release sets global.isAnimatedObjMove back to true. Rotation is blocked while
 * sideTouched or a tutorial is active. moveCam eases the camera by a small offset over half a
 * second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RotateBuild : MonoBehaviour
{
	private Camera cam;
	private Transform target;
	private Transform bird;
	private float distance = 5.0f;

	private float xSpeed = 2.0f;
	private float yRotation;
	private float ang;
	public bool isNotZooming = true;

	private Vector3 lastPosition;
	private float mouseDistance;
	private bool trackMouse;
	private RaycastHit hit;
	private bool isPan = false;

	GlobalVariables global;
	GameObject ground;

	// Use this for initialization
	void Start () {
		cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		target = GameObject.FindGameObjectWithTag("Build").transform;
		bird = GameObject.FindGameObjectWithTag("Bird").transform;
		global = (GlobalVariables)GameObject.Find ("GlobalVariables").GetComponent (typeof(GlobalVariables));
		ground = GameObject.FindGameObjectWithTag ("ground");
		

		// On iPhone the speed is 20, and on every other platform it is 100.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			xSpeed = 20;
		}
		else{
			xSpeed = 100;
		}
	}

	public void SetYRotation(int pVal)
	{
		yRotation = pVal;
	}

	public void UpdateRotationAfterPlayback()
	{
		// After playback changes the build's rotation, this resyncs the stored angle with the
		// actual one.
		yRotation = target.transform.eulerAngles.y;
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetButtonDown("Fire1")){
			trackMouse = true;
			lastPosition = Input.mousePosition;
		}
		
		if(Input.GetButtonUp("Fire1")){
			trackMouse = false;
			mouseDistance = 0;
			if(!global.isAnimatedObjMove)
				global.isAnimatedObjMove = true;

		}

		if(Input.GetButtonDown("Fire3")){
			trackMouse = true;
			lastPosition = Input.mousePosition;
			isPan=true;			
		}
		
		if(Input.GetButtonUp("Fire3")){
			trackMouse = false;
			mouseDistance = 0;
			isPan=false;			
			if(!global.isAnimatedObjMove)
				global.isAnimatedObjMove = true;

		}

		if (trackMouse) {
			Vector3 newPos = Input.mousePosition;
			// mouseDistance adds up absolute horizontal movement over the drag, so rotation starts
			// only after more than one pixel of travel.
			mouseDistance += Mathf.Abs(newPos.x - lastPosition.x);
			float diff = newPos.x - lastPosition.x;
			// A drag across the full screen width turns the build one full turn. For example, 100
			// px on a 1000 px wide screen gives -36 degrees.
			ang = -360 *(diff / Screen.width);

			if(mouseDistance > 1 && Input.touchCount <= 1 && !global.sideTouched && !global.tutorialOn && !isPan)
			{
				Ray newRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				// If the ray hits a collider within 1000 units, tracking stops for the rest of
				// this drag, so a drag over an object does not rotate the build.
				if(!Physics.Raycast(newRay, out hit, 1000)) {
				yRotation += -1 * Input.GetAxis ("Mouse X") * xSpeed * distance * 0.02f;
				target.Rotate(0, ang, 0);
				bird.Rotate(0, ang, 0);
				}
				else
					trackMouse = false;
			}

			if(!global.sideTouched && !global.tutorialOn && isPan){ //PAN
				Vector3 diff1 = newPos - lastPosition;
				// The pan scales with zoom. Moving 100 px on a 1000 px wide screen with an
				// orthographic size of 5 moves the camera 100/1000*2*5 = 1 unit.
				diff1 = diff1/Screen.width *2;
				diff1 *= cam.orthographicSize;

				cam.transform.Translate(-new Vector3(diff1.x, diff1.y, 0), Space.Self);

			}
			
			// Updating lastPosition each frame makes every step use only that frame's delta.
			lastPosition = newPos;
		}
	}

	/// <summary>
	/// The target is 5% of pos on each axis. Each frame SmoothStep moves posOff toward the
	/// remaining amount, and that step is subtracted from what remains. Tracking t over 0.5 seconds
	/// ends the loop.
	/// </summary>
	public IEnumerator moveCam(Vector3 pos){

		var startTime = Time.time;
		Vector2 posOff= Vector2.zero;
		 
		var maxXOff = pos.x * 0.05f;
		var maxYOff = pos.y * 0.05f;
		
		var t = (Time.time - startTime) / 0.5f;
		while(t<1){
			posOff.x = Mathf.SmoothStep(posOff.x, maxXOff, t);
			posOff.y = Mathf.SmoothStep(posOff.y, maxYOff, t);
			
			maxXOff -= posOff.x;
			maxYOff -= posOff.y;

            
            cam.transform.Translate(-new Vector3(posOff.x, posOff.y, 0), Space.Self);

			t = (Time.time - startTime) / 0.5f;
			yield return null;
		}
	}

}
