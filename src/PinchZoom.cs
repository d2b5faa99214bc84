/*
 * Each frame this component reads two- and three-finger touches and uses two-finger pinches to
 * zoom an orthographic camera, passing each new size to a background component. Start must run
 * first: it finds the camera, background and global objects by tag or name, and Update then reads
 * them. Gestures are ignored while the shared global tutorialOn or sideTouched flag is set. When a
 * two- or three-finger gesture ends with all fingers lifting in the same frame, Update sets the
 * shared isAnimatedObjMove flag. moveCam is a separate coroutine that eases the camera sideways
 * over half a second.
 */
using System.Collections;
using UnityEngine;
using System;

[Serializable]
public class PinchZoom : MonoBehaviour
{
	
	private RaycastHit hit0;
	private RaycastHit hit1;

    private int speed = 15;
	
	private Camera cam ;

	private float minPinchSpeed = 5.0f;
	private float panSpeed = 5.0f;
	private float varianceInDistances = 5.0f;
	private float touchDelta = 0.0f;
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);
	private float speedTouch0 = 0.0f;
	private float speedTouch1 = 0.0f;
	private double size;
	private float minSize;
	private float maxSize = 20.0f;
	private double dir = 0.05f;
	
	private RotateBuild globalMove;
	private GlobalVariables global;
	private ZoomBG bg;

	public virtual void  Start (){
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		bg = GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent<ZoomBG>();
		globalMove = GameObject.Find("GlobalVariables").GetComponent<RotateBuild>();
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
		// On the iPhone player panning is ten times slower than on other platforms.
		if (Application.platform==RuntimePlatform.IPhonePlayer) panSpeed = 0.5f; 
		else panSpeed = 5.0f;
	}
	
	/// <summary>
	/// Only the strings Android, WinPhone and Metro change anything: variance drops to 1.25 and
	/// speed becomes 20 or 10. Any other value keeps the defaults of 5.0 and 15.
	/// </summary>
	public virtual void  SetVariance ( String platform  ){
		if (platform=="Android" || platform=="WinPhone" || platform=="Metro"){
			varianceInDistances = 1.25f;
			if (platform=="Android") speed = 20;
			else if (platform=="WinPhone" || platform=="Metro") speed = 10;
		}
	}
	
	public virtual void  SetMaxSize ( int pSize  ){
		maxSize = pSize;
	}
	
	public virtual void  Update (){

        if (Input.touchCount==2)
			if (Input.GetTouch(0).phase==TouchPhase.Moved)
				if (Input.GetTouch(1).phase==TouchPhase.Moved)
					if (global.tutorialOn==false && global.sideTouched==false ){
						
						
						Ray ray1 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
						Ray ray2 = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
		
							// Pixel distances are divided by Screen.dpi to get inches. The
							// previous separation is rebuilt by subtracting each finger's
							// deltaPosition, so touchDelta is positive when the fingers spread.
							// Example at 200 dpi: fingers 200 px apart after moving from 180 px
							// apart give 1.0 − 0.9 = 0.1.
							curDist = (Input.GetTouch(0).position - Input.GetTouch(1).position)/Screen.dpi; 
							prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition))/Screen.dpi; 
							touchDelta = curDist.magnitude - prevDist.magnitude;
							speedTouch0 = (Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime);
							speedTouch1 = (Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime);

							// An angle above 100 degrees means the fingers moved in roughly
							// opposite directions, as in a pinch. A parallel two-finger drag stays
							// below this and does not zoom.
							float angle = Vector3.Angle(Input.GetTouch(0).deltaPosition, Input.GetTouch(1).deltaPosition);
							Debug.Log("TOUCH DISTANCES:" + touchDelta + " " + Input.GetTouch(0).deltaPosition + " " + Input.GetTouch(1).deltaPosition + " " + angle);
							
							float screenDiag = Mathf.Sqrt(Screen.width/Screen.dpi * Screen.width/Screen.dpi + Screen.height/Screen.dpi * Screen.height/Screen.dpi);
							// This is the combined finger travel as a fraction of screen width,
							// times 50. Example: each finger moves 10 px on a 1000 px wide screen,
							// so 20/1000*50 = 1.0 unit of orthographic size.
							float relSpeed = (Input.GetTouch(0).deltaPosition.magnitude + Input.GetTouch(1).deltaPosition.magnitude) / Screen.width * 50;
							

							if ( touchDelta > 0 && speedTouch0>minPinchSpeed && speedTouch1>minPinchSpeed && angle>100) { // ZOOM IN
								// A smaller orthographic size zooms in. The size is kept between 2
								// and maxSize, which is 20 unless SetMaxSize changes it.
								cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - relSpeed,2.0f, maxSize);	
								bg.Zoom(cam.orthographicSize);
							} 
							if ( touchDelta < 0 && speedTouch0>minPinchSpeed && speedTouch1>minPinchSpeed && angle>100) { // ZOOM OUT
								cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + relSpeed,2.0f, maxSize);	
								bg.Zoom(cam.orthographicSize);
							} 
					}
		if (Input.touchCount==2)
			if (Input.GetTouch(0).phase==TouchPhase.Ended)
				if (Input.GetTouch(1).phase==TouchPhase.Ended)
					if (global.tutorialOn==false && global.sideTouched==false && global.isAnimatedObjMove==false)
						global.isAnimatedObjMove = true;

		if (Input.touchCount==3)
			if (Input.GetTouch(0).phase==TouchPhase.Moved)
				if (Input.GetTouch(1).phase==TouchPhase.Moved)
					if (Input.GetTouch(2).phase==TouchPhase.Moved)
					if (global.tutorialOn==false && global.sideTouched==false ){
			
						// The offset is first measured in inches. If both axes are under 0.1 inch,
						// it is recomputed as twice the fraction of screen width and scaled by the
						// current orthographic size.
						Vector2 panOffset = Input.GetTouch(0).deltaPosition/Screen.dpi;
						if( Mathf.Abs(panOffset.x) < 0.1f && Mathf.Abs(panOffset.y) < 0.1f ){
							panOffset = (Input.GetTouch(0).deltaPosition /Screen.width)*2;
							Debug.Log("PANNING OFFSET :" + (Input.GetTouch(0).deltaPosition /Screen.width).x + " " + (Input.GetTouch(0).deltaPosition /Screen.width).y );
							Debug.Log("PANNING MOVE :" + panOffset.x + " " + panOffset.y );
							panOffset = panOffset * cam.orthographicSize;
						}
						
					}
		
		if (Input.touchCount==3)
			if (Input.GetTouch(0).phase==TouchPhase.Ended)
				if (Input.GetTouch(1).phase==TouchPhase.Ended)
					if (Input.GetTouch(2).phase==TouchPhase.Ended)
					if (global.tutorialOn==false && global.sideTouched==false && global.isAnimatedObjMove==false)
						global.isAnimatedObjMove = true;
	
	
	}
	
	/// <summary>
	/// For 0.5 seconds, each frame smoothsteps the offset toward the remaining target, which starts
	/// at 5% of pos. It then subtracts the step from that remainder and moves the camera the
	/// opposite way in its own local space. Example: pos.x = 10 gives a total target of 0.5 on x.
	/// </summary>
	public virtual IEnumerator  moveCam ( Vector3 pos  ){
		float startTime = Time.time;
		float endTime = 0.5f;
		Vector2 posOff = Vector2.zero;
		
		float maxXOff = pos.x * 0.05f;
		float maxYOff = pos.y * 0.05f;
		
		// t is 0 on the first pass, and SmoothStep with t = 0 returns its start value, so the
		// first frame does not move the camera.
		float t = (Time.time - startTime) / endTime;
		
		while (t < 1.0f) {	
			
			posOff.x = Mathf.SmoothStep (posOff.x, maxXOff, t); 
			posOff.y = Mathf.SmoothStep (posOff.y, maxYOff, t); 					
				
			maxXOff -=  posOff.x;
			maxYOff -=  posOff.y;
			
			cam.transform.Translate(-new Vector3(posOff.x,posOff.y,0), Space.Self);
			
			t = (Time.time - startTime) / endTime;
			yield return 0;
		}
	}

	
}
