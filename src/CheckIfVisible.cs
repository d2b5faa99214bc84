/*
 * Tests whether the renderer's world bounding box lies fully within the main camera's viewport,
 * and asks GlobalVariables to raise its maximum camera size when it does not.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckIfVisible : MonoBehaviour
{
	private Camera cam;
	private Vector3[] boundPoints = new Vector3[8];
	private Vector3[] viewPos = new Vector3[8];
	private GlobalVariables global;

	public void Start()
	{
		cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public bool isInsideCamera()
	{
		// Min and max are two opposite corners; the lines below mix their coordinates into the
		// other six.
		boundPoints[0] = GetComponent<Renderer>().bounds.min;
		boundPoints[1] = GetComponent<Renderer>().bounds.max;
		boundPoints[2] = new Vector3(boundPoints[0].x, boundPoints[0].y, boundPoints[1].z);
		boundPoints[3] = new Vector3(boundPoints[0].x, boundPoints[1].y, boundPoints[0].z);
		boundPoints[4] = new Vector3(boundPoints[1].x, boundPoints[0].y, boundPoints[0].z);
		boundPoints[5] = new Vector3(boundPoints[0].x, boundPoints[1].y, boundPoints[1].z);
		boundPoints[6] = new Vector3(boundPoints[1].x, boundPoints[0].y, boundPoints[1].z);
		boundPoints[7] = new Vector3(boundPoints[1].x, boundPoints[1].y, boundPoints[0].z);
		for (int i = 0; i < 8; i++)
		{
			viewPos[i] = cam.WorldToViewportPoint(boundPoints[i]);
			Vector3 v = viewPos[i];
			// Only x and y are checked, so depth is ignored; the first corner outside 0 to 1, such
			// as x of 1.02, ends the loop.
			if (v.x < 0 || v.x > 1f || v.y < 0 || v.y > 1f)
			{
				this.global.IncreaseMaxCamSize();
				return false;
			}
		} return true;
	}
}
