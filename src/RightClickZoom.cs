/*
 * Looks up the shared globals, the main camera and the background zoom at start. SetMaxSize
 * replaces maxSize (default 20) with an integer value, and Update does no work.
 */
using UnityEngine;

[System.Serializable]
public class RightClickZoom : MonoBehaviour {

	private Camera cam;
	private float yDistance;
	private Vector3 lastPosition;
	private float mouseDistance;
	private bool trackMouse;
	private RaycastHit hit;
	private float maxSize = 20f;

	private GlobalVariables global;
	private ZoomBG bg;
	
	void Start () {

		global=(GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		bg = (ZoomBG)GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent(typeof(ZoomBG));

	}

	public void SetMaxSize(int pSize)
	{
		// The int is widened to float, so fractional limits cannot be set through this method.
		maxSize = pSize;
	}
	
	void Update () {

     }
}
