/*
 * Runs the delete-all step behind a confirm button: a click on this object's GUI texture sets the
 * global deleting flags, moves the confirm panel out and starts Explode. Explode waits briefly,
 * finds the centre of the combined renderer bounds of every "Cube" object and sends each cube
 * moving away from it. A second later it asks RestartBuild to spawn a "normal" build, then clears
 * the window flags, the "NoPanel" preference and the deleting flag. StopExplosion removes all
 * cubes and "animObj" objects and spawns a "back" build instead.
 */
using UnityEngine;
using System.Collections;

public class ConfirmDestroy : MonoBehaviour
{
	private GameObject confirm;
	private GlobalVariables global;
	private bool check;
	private GameObject rb;

	// Use this for initialization
	void Start()
	{
		confirm = GameObject.FindGameObjectWithTag("ConfirmDestroy");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		rb = GameObject.FindGameObjectWithTag("NewButton");
	}

	public IEnumerator StopExplosion()
	{

		StopCoroutine(Explode());
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		foreach (GameObject cube in cubes)
		{
			Destroy(cube);
		}
		GameObject[] animObs = GameObject.FindGameObjectsWithTag("animObj");
		foreach (GameObject animOb in animObs)
		{
			Destroy(animOb);
		}
		// Destroy takes effect at the end of the frame, so this short wait lets the old objects go
		// before the new build spawns.
		yield return new WaitForSeconds(0.1f);
		((RestartBuild)GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild))).SpawnNew("back");

	}
	public IEnumerator Explode()
	{

		yield return new WaitForSeconds(0.25f);


		Debug.Log("exploding");
		Vector3 origin = new Vector3(0, -0.5f, 0);
		Vector3 direction;
		// Both corners start at zero, so the box always contains the world origin: cubes spanning
		// x 2 to 4 give max 4, min 0 and a centre x of 2.
		Vector3 maxxyz = Vector3.zero;
		Vector3 minxyz = Vector3.zero;
		int index = 1;
		Vector3 understudy;
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");

		foreach (GameObject x in cubes)
		{
			if (x.GetComponent<Renderer>().bounds.max.x > maxxyz.x)
				maxxyz.x = x.GetComponent<Renderer>().bounds.max.x;
			if (x.GetComponent<Renderer>().bounds.max.y > maxxyz.y)
				maxxyz.y = x.GetComponent<Renderer>().bounds.max.y;
			if (x.GetComponent<Renderer>().bounds.max.z > maxxyz.z)
				maxxyz.z = x.GetComponent<Renderer>().bounds.max.z;
			if (x.GetComponent<Renderer>().bounds.min.x < minxyz.x)
				minxyz.x = x.GetComponent<Renderer>().bounds.min.x;
			if (x.GetComponent<Renderer>().bounds.min.y < minxyz.y)
				minxyz.y = x.GetComponent<Renderer>().bounds.min.y;
			if (x.GetComponent<Renderer>().bounds.min.z < minxyz.z)
				minxyz.z = x.GetComponent<Renderer>().bounds.min.z;

		}

		// Midpoint of the box; every cube's outward direction is measured from here.
		origin = (maxxyz + minxyz) / 2;
		understudy = origin;

		foreach (GameObject cube in cubes)
		{
			direction = cube.transform.position - origin;
			// A cube sitting exactly on the centre would get a zero direction and not move, so it
			// is measured from a point 0.5 lower and goes upward; the offset builds up for each
			// such cube.
			if (direction == Vector3.zero)
			{
				understudy.y = understudy.y - 0.5f;
				direction = cube.transform.position - understudy;
			}
			direction.Normalize();
			((MoveAwayFromOrigin)cube.GetComponent(typeof(MoveAwayFromOrigin))).StartMoving(direction);

		}

		yield return new WaitForSeconds(1);
		Debug.Log("exploding2");
		((RestartBuild)GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild))).SpawnNew("normal");
		if (global.isAnimatedObjMove == false)
			global.isAnimatedObjMove = true;
		global.noWindow = false;
		global.noHelpWindow = false;
		global.noMenuWindow = false;
		global.noSaveWindow = false;
		PlayerPrefsX.SetBool("NoPanel", false);
		global.isdeleting = false;
		((LoadGUITexture)rb.GetComponent(typeof(LoadGUITexture))).SetTextureOff();

	}
	void Update()
	{

		// Reacts only to a left click that lands on this object's own GUI texture.
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition))
		{
			global.noWindow = true;
			global.isdeleting = true;
			((MoveConfirm)confirm.GetComponent(typeof(MoveConfirm))).MoveOut();
			StartCoroutine(Explode());
		}
	}
}
