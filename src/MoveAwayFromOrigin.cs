/*
 * Flies an object along a given direction until it leaves the main camera's view, then destroys
 * it. StartMoving stores the direction and starts Move. Move translates the object in world space
 * each frame while IsRenderedFrom finds its renderer bounds inside the camera frustum.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class MoveAwayFromOrigin : MonoBehaviour {
	private Vector3 origin;
	private float moveSpeed;
	private float rotationSpeed;
	private Vector3 direction;
	private Camera cam;
	public MoveAwayFromOrigin (){
		origin = new Vector3 (0f, -.5f, 0f);
		moveSpeed = .55f;
		rotationSpeed = 6f;
	}

	public virtual void Start (){
		cam = (Camera)GameObject.FindGameObjectWithTag ("MainCamera").GetComponent (typeof(Camera));
	}

	public virtual void StartMoving (Vector3 pDirection){
		direction = pDirection;
		StartCoroutine (Move ());
	}
	
	public static bool IsRenderedFrom (Renderer renderer, Camera camera){
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (camera);
		return GeometryUtility.TestPlanesAABB (planes, renderer.bounds);
	}

	public virtual IEnumerator Move (){
		float radius = cam.pixelWidth/2;
		Vector3 extent = cam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0));
		Vector3 randomPos = transform.position + UnityEngine.Random.onUnitSphere * radius;
	
		// Speed comes from the world z that ScreenToWorldPoint returns for the screen's top
		// corner. For example, extent.z of -371 gives (-361 + 371) * 2 = 20 units per second.
		float speed = (-361f - extent.z)*2f;
		Debug.Log (speed);
		rotationSpeed = UnityEngine.Random.Range (3f, 8f);
		Vector3 pos = new Vector3 ();
		while (IsRenderedFrom(GetComponent<Renderer>(), cam)) {
			transform.Translate (direction * speed * Time.deltaTime, Space.World);
			yield return null;
		}
		Destroy (gameObject);
	}
}
