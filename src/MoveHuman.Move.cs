using UnityEngine;
using System;
using System.Collections;

public partial class MoveHuman {

	/// <summary>
	/// Walks the figure's parent in Build space to the point planStep chose, then hands control back.
	/// climb 1 is a stair: first to pos, then on to posOpt, both tread heights, at double pace.
	/// climb 0 is one flat step to a tile top. climb -1 walks into a door or arch from flat ground
	/// and -2 from stairs. There pos is the door's own centre, already at body height, and posOpt
	/// is the stair end the figure got on at, so the figure keeps the stair's heading as it steps off.
	/// Every path that survives ends by clearing isCalculating, so Update plans the next step.
	/// </summary>
	public virtual IEnumerator moveTo (Vector3 pos, Vector3 posOpt, int climb){
		float speed;
		Vector3 faceDir = Vector3.zero;
		Vector3 endPos = pos;
		Animator animator = GetComponent<Animator>();
		
		if (climb > 0){
			speed = 0.04f;
			if (animator != null) animator.speed = 2.0f;
			setStairPoints(pos, posOpt);
		}
		else {
			speed = 0.02f;
			if (animator != null) animator.speed = 1.0f;
		}
		
		// Floor and tread points are where the feet go, so the parent is lifted half a unit onto
		// them. A door or arch centre is the centre of its own cell, already at body height.
		if (climb >= 0)
			endPos.y += 0.5f;
		
		if (climb > 0 && isOnStairsNonDoor && isOnStairs){
			// Already on a stair, the first leg is a short step to the near end: it keeps facing
			// the far end so it does not turn round on the tread.
			faceDir = posOpt;
			faceDir.y += 0.5f;
			faceDir -= build.transform.InverseTransformPoint(transform.parent.transform.position);
		}
		else if (climb == -2){
			// Stepping off the stair into the doorway along the stair's own heading.
			faceDir = pos - posOpt;
		}
		
		yield return StartCoroutine(walkLeg(endPos, speed, faceDir));
		if (targetTile == null){
			loseTile();
			yield break;
		}
		
		if (climb > 0){
			// Second leg, along the stair to its far end. The heading is kept level so planStep's
			// probes from the stair are cast horizontally.
			endPos = posOpt;
			endPos.y += 0.5f;
			Vector3 startPos = build.transform.InverseTransformPoint(transform.parent.transform.position);
			storeHumanDirection = (endPos - new Vector3(startPos.x, endPos.y, startPos.z)).normalized;
			yield return StartCoroutine(walkLeg(endPos, speed, Vector3.zero));
			if (targetTile == null){
				loseTile();
				yield break;
			}
			
			// pos is where this pass got on the stair; a door reached from the far end is entered
			// keeping this heading (planStep passes it back as posOpt with climb -2).
			storeStairLastPlace = pos;
			setStairPoints(pos, posOpt);
			// A stair restored by setData is walked once; after that planStep plans as usual.
			isSavedOnStairs = false;
		}
		
		// True only right after a stair pass, and read by the next pass's facing.
		isOnStairsNonDoor = climb > 0;
		// The arrival point becomes the spot resetPos returns to.
		storeStartPos = endPos;
		wayPointCalc = 0;
		isCalculating = false;
	}
	
	/// <summary>
	/// The stair ends sorted by height, so stairLowPoint.y is never above stairHighPoint.y.
	/// </summary>
	private void setStairPoints (Vector3 pos, Vector3 posOpt){
		if (pos.y > posOpt.y){
			stairHighPoint = pos;
			stairLowPoint = posOpt;
		}
		else {
			stairLowPoint = pos;
			stairHighPoint = posOpt;
		}
	}
	
	/// <summary>
	/// One straight leg in Build space, speed a frame (0.04 more while a tiger is about). It stands
	/// still while animated objects may not move, follows any offset the build was moved by, and
	/// stops at once if the tile it is heading to is gone. faceDir zero faces along the leg.
	/// </summary>
	private IEnumerator walkLeg (Vector3 endPos, float speed, Vector3 faceDir){
		float param = 0;
		Vector3 startPos = build.transform.InverseTransformPoint(transform.parent.transform.position);
		float dist = Vector3.Magnitude(endPos - startPos);
		
		while (param < dist && targetTile != null){
			if (!global.isAnimatedObjMove){
				yield return null;
				continue;
			}
			// From the second planned step on, the offset the level was moved by this frame is
			// taken off both ends in world space, so the path stays fixed on the build. The first
			// running coroutine uses it up.
			if (updateNo > 1){
				startPos = build.transform.InverseTransformPoint(build.transform.TransformPoint(startPos) - global.animObjOffset);
				endPos = build.transform.InverseTransformPoint(build.transform.TransformPoint(endPos) - global.animObjOffset);
			}
			global.animObjOffset = Vector3.zero;
			
			if (soundMan.tigerNo == 0)
				param += speed;
			else
				param += speed + 0.04f;
			// Clamped, so the figure ends exactly on the point: the next step's foot checks allow
			// only 0.03 of height error.
			param = Mathf.Min(param, dist);
			transform.parent.transform.localPosition = startPos + param * (endPos - startPos).normalized;
			
			// The figure turns to its heading but stays upright, also on a stair.
			Vector3 dir = faceDir == Vector3.zero ? endPos - startPos : faceDir;
			dir.y = 0;
			if (dir != Vector3.zero)
				transform.forward = build.transform.TransformDirection(dir.normalized);
			yield return null;
		}
	}
	
	/// <summary>
	/// The figure's tile is gone (checkIfAlive, or the tile it was walking to): it dies.
	/// </summary>
	private void loseTile (){
		Vector3 viewPoint = Camera.main.WorldToViewportPoint(transform.position);
		// The explosion only plays when the figure is inside the camera viewport, meaning both
		// viewport coordinates lie in 0..1.
		if (!(viewPoint.x < 0 || viewPoint.x > 1 || viewPoint.y < 0 || viewPoint.y > 1)){
			explosion.transform.position = transform.position; 
			explosion.GetComponent <ParticleSystem>().Play();
		}
		
		// Guards the counter so humanNo drops only once, since this method can run again
		// before the Destroy takes effect at the end of the frame.
		if (!isDeleting){
			isDeleting=true;
			flurryObj.humanNo= flurryObj.humanNo-1;
		}
		
		Destroy(transform.parent.gameObject);
	}
}
