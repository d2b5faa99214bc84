/*
 * While the mouse is held on this GUITexture, the main camera's orthographic size moves by dir
 * every frame, clamped to 2–20.
 */
using UnityEngine;

[System.Serializable]
public class ZoomButton : MonoBehaviour
{
	private Camera cam;
	public double dir = 0.005f;
	public void Start () { 
		cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
	}

	public void Update () {
		if( Input.GetMouseButton(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
			// A negative dir shrinks the view size, zooming in.
			cam.orthographicSize = Mathf.Clamp((float)(cam.orthographicSize + dir), 2, 20);
		}
	}
}
