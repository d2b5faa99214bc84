/*
 * Each rain-splash box resets its rotation and takes area sizes from the RainsplashManager on its
 * parent. It then builds ground-level bounds, assigns the manager's shared mesh and disables
 * itself. Unity's visibility callbacks then turn it on only while a camera sees it.
 */
using UnityEngine;
using System;

[Serializable]
public class RainsplashBox : MonoBehaviour
{
	private MeshFilter mf;
	private Bounds bounds;
	private RainsplashManager manager;
	public virtual void  Start (){
		transform.localRotation = Quaternion.identity;
		manager = transform.parent.GetComponent<RainsplashManager>();
		// The bounds are centred at y = 0, and their height is whichever is larger of areaSize and
		// areaHeight.
		bounds = new Bounds(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(manager.areaSize, Mathf.Max(manager.areaSize, manager.areaHeight), manager.areaSize));
		mf = GetComponent<MeshFilter>();
		mf.sharedMesh = manager.GetPreGennedMesh();
		enabled = false;
	}
	
	public virtual void  OnBecameVisible (){
		enabled = true;
	}
	
	public virtual void  OnBecameInvisible (){
		enabled = false;
	}
	
	public virtual void  OnDrawGizmos (){
		if (transform.parent){
			manager = transform.parent.GetComponent<RainsplashManager>();
			Gizmos.color = new Color(0.5f, 0.5f, 0.65f, 0.5f);
			// The wire box is raised half its height along transform.up, so its bottom sits at the
			// object's position.
			if (manager) Gizmos.DrawWireCube(transform.position + transform.up * manager.areaHeight * 0.5f, new Vector3(manager.areaSize, manager.areaHeight, manager.areaSize));
		}
	}


}
