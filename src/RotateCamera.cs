using UnityEngine;

/// <summary>
/// Mouse orbit.
/// Must be attached to the camera.  While the right mouse button is held, the camera orbits
/// around the target gameobject.
/// </summary>
[AddComponentMenu("Camera-Control/Mouse Orbit")]
[System.Serializable]
public class RotateCamera : MonoBehaviour {

	public Transform target;
	public float distance = 5.0f;

	public float xSpeed = 125.0f;
	private float yPos = 3.0f;
	private float x = 0.0f;
	public bool rightclicked;

	// Use this for initialization
	void Start () {
		var angles  = transform.eulerAngles;
		x = angles.y;
		
	}
	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonDown(1)){
		rightclicked=true;
        }

		if(Input.GetMouseButtonUp(1)){
			rightclicked=false;
		}
	}

	public void UpdateTarget(){
		target = GameObject.FindGameObjectWithTag ("Build").transform;
	}

	public void MoveUp(){

	}


	/// <summary>
	/// Runs after every Update, so rightclicked already reflects this frame's button changes.
	/// </summary>
	void LateUpdate () {
        
		if (target) {

		if (rightclicked == true) {
			// Each unit of Mouse X adds 125 * 5 * 0.02 = 12.5 degrees.
			x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
			print ("x is: " + x);
            Quaternion rotation = Quaternion.Euler(30,x, 0);
			// The orbit is around the world origin at height yPos. The target only has to be
			// non-null.
			Vector3 position = rotation * new Vector3(0.5f, yPos, -2 - distance);
			position.y = yPos;
			transform.rotation = rotation;
			transform.position = position;
            
			
		}
		}

		}
}
