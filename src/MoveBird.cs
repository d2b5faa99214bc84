/*
 * Moves an object in straight legs toward random points at its own height. The child named
 * "Target" under the parent marks the current goal, at integer x and z from -10 to 9. Each Update
 * advances 0.04 toward that goal. Once the distance parameter passes 20, a new leg starts from the
 * current position.
 */
using UnityEngine;
using System;

[Serializable]
public class MoveBird : MonoBehaviour {
	private Vector3[] point;
	private Vector3 startPos;
	private Vector3 endPos;
	private int startIndex;
	private float para;
	private GameObject target;
	// Use this for initialization
	public virtual void Start (){
		target = transform.parent.transform.Find("Target").gameObject;
		point = new Vector3[4];

		point[0] = this.transform.position;
		point[1] = point[0];point[1].x = -point[0].x;
		point[2] = point[1];point[2].z = -point[1].z;
		point[3] = point[2];point[3].x = -point[2].x;
		startIndex = 0;
		para = 0;
		startPos = this.transform.position;
		endPos = startPos;
		endPos.x = UnityEngine.Random.Range(-10,10);
		endPos.z = UnityEngine.Random.Range(-10,10);
		target.transform.position = endPos;
	}

	// Update is called once per frame
	public virtual void Update (){
		updatePosition();
	}

	public virtual void updatePosition (){
		if(para > 20f){
			Debug.Log("changing");

			startPos = this.transform.position;
			endPos.x = UnityEngine.Random.Range(-10,10);
			endPos.z = UnityEngine.Random.Range(-10,10);
			target.transform.position = endPos;
			para = 0;
		}else{
			para+=0.04f;
			// The step runs along a normalized direction, so each leg is about 20 units long
			// whatever the goal's distance, and the object can pass the goal.
			this.transform.position = startPos +para*(target.transform.position-startPos).normalized;
			this.transform.LookAt(endPos);
		}
	}
}
