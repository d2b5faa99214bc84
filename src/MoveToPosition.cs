/*
 * Glides this object to a point set through SetTargetPosition. On arrival it calls the sibling
 * SpawnCube's MoveCamOut and clears the shared sideTouched flag. CheckIfGroundLevel hides the
 * Shadow child when the object is above y 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class MoveToPosition : MonoBehaviour
{
	private Vector3 targetPos;

	private float speed;

	private GlobalVariables global;

	private Transform shadow;

	public virtual void Awake()
	{
		shadow = this.transform.Find("Shadow");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void SetTargetPosition(Vector3 pos)
	{
		targetPos = pos;
		StartCoroutine(Move());
	}

	public virtual IEnumerator Move()
	{
		// Each frame closes speed*deltaTime of the remaining gap, about 28% at 60 fps; Lerp clamps
		// at 1, so a frame longer than 1/17 s lands on the target.
		while (Vector3.Distance(this.transform.position, targetPos) > 0.05f)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}
		this.transform.position = targetPos;
		((SpawnCube)this.GetComponent(typeof(SpawnCube))).MoveCamOut();
		global.sideTouched = false;
	}

	public virtual void CheckIfGroundLevel()
	{
		if (!(this.transform.position.y <= 0))
		{
			shadow.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	public virtual void Main()
	{
	}

	public MoveToPosition() : base()
	{
		speed = 17f;
	}
}
