using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// After a one second idle delay, eases this object back to (0, -0.5, 0) and flags the move in the
/// global state.
/// </summary>
[Serializable]
public class MoveToOrigin : MonoBehaviour
{
	private Vector3 targetPos;

	private float speed;

	private float t;

	private GlobalVariables global;

	public MoveToOrigin() : base()
	{
		targetPos = new Vector3(0, -0.5f, 0);
		speed = 5f;
	}

	public virtual void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	/// <summary>
	/// Stop comes first so a new countdown does not overlap a Go that is already running; t holds
	/// the start of the newest countdown, which alone moves. The move is skipped if a side was
	/// touched during the wait.
	/// </summary>
	public virtual IEnumerator StartTicking()
	{
		Stop();
		float start = t = Time.time;
		while (Time.time - start < 1)
		{
			yield return null;
		}
		if (t == start && !global.sideTouched)
			Move();
	}

	public virtual void Move()
	{
		// Go is started by its string name so that Stop can cancel it with StopCoroutine("Go").
		StartCoroutine("Go");
	}

	public virtual void Stop()
	{
		StopCoroutine("Go");
	}

	public virtual IEnumerator Go()
	{
		// The offset is recorded before moving, so it holds the full displacement from the start
		// position.
		global.animObjOffset = this.transform.position - targetPos;
		while (Vector3.Distance(this.transform.position, targetPos) > 0.05f)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}
		this.transform.position = targetPos;
		global.isAnimatedObjMove = true;
	}

	public virtual void Main()
	{
	}
}
