/*
 * Slides the object between the origin (MoveIn) and y -2.8 (MoveOut). Each frame it lerps 12 ×
 * deltaTime of the remaining gap, then snaps to the target once it is within 0.005.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class MoveConfirm : MonoBehaviour {
	private Vector3 inPos;
	private Vector3 outPos;
	private Vector3 targetPos;
	private float speed;
	public MoveConfirm (){
		inPos = new Vector3 (0f, 0f, 0f);
		outPos = new Vector3 (0f, -2.8f, 0f);
		speed = 12f;
	}

	public virtual void MoveIn (){
		targetPos = inPos;
		StartCoroutine (Move());
	}

	public virtual void MoveOut (){
		targetPos = outPos;
		StartCoroutine (Move());
	}

	public virtual IEnumerator Move (){
		while (Vector3.Distance(transform.position, targetPos) > .005f) {
			transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}
		transform.position = targetPos;
	}
}
