/*
 * Removes an animated bird object when it is clicked and lowers the bird counts kept by
 * SoundManager and flurryInt. While global.animObjSpawn is set, one click destroys this object;
 * otherwise two clicks within 0.2 s are needed, and the explosion particle system then plays here
 * if the object is on screen before the parent is destroyed.
 */
using UnityEngine;

public class DeleteAnimatedObject : MonoBehaviour
{
	private GameObject explosion;
	private bool isDoubleTap;
	private bool isWait;
	private float time;
	private GlobalVariables global;
	private SoundManager soundMan;
	private flurryInt flurryObj;

	// Use this for initialization
	void Start()
	{
		flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		explosion = GameObject.FindGameObjectWithTag("Explosion");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		isDoubleTap = false;
		isWait = false;
		soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnMouseDown()
	{
		if (global.animObjSpawn)
		{
			soundMan.birdNo -= 1;
			flurryObj.birdNo -= 1;
			Destroy(this.gameObject);
		}
		else
		{

			if (!isDoubleTap)
				if (!isWait)
				{
					time = Time.time;
					isWait = true;
				}
				else
				{
					// Click at 3.00 s stores the time; a second at 3.15 s counts as a double tap,
					// one at 3.30 s just clears isWait, so the next click starts over.
					if (Time.time - time < 0.2f)
						isDoubleTap = true;
					isWait = false;
				}


			if (isDoubleTap)
			{
				Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
				if (!(viewPos.x < 0 || viewPos.x > 1 || viewPos.y < 0 || viewPos.y > 1))
				{
					explosion.transform.position = transform.position;
					((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
				}
				soundMan.birdNo -= 1;
				flurryObj.birdNo -= 1;
				// The double-tap path removes the whole parent, not only this object.
				Destroy(this.transform.parent.gameObject);
			}

		}

	}
}
