/*
 * Runs a swipe gate in front of two outside pages. activateGate picks one of four gate sprites at
 * random, shows it and arms the gate. Update then watches two-finger touches, and when one ends,
 * reDir checks the swipe with SwipePasses. A pass hides the gate, unlocks the flags on the help,
 * review and contact scripts and opens the page chosen by the last activateGate argument; a miss
 * leaves the gate armed for another try.
 */
using System;
using UnityEngine;

[Serializable]
public class ParentalGateActivate : MonoBehaviour
{
	public bool isTouchy;

	private bool isFinished;

	private Vector3 startPosition;

	private Vector3 finishPosition;

	private string gateName;

	/// <summary>
	/// A value of 0 selects the first page in reDir; any other value selects the second.
	/// </summary>
	private int redirector;

	private GameObject arm;

	private SendToReview rev;

	private helpcard help;

	private SendToContact con;

	private GameObject gates;

	public virtual void Start()
	{
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		con = (SendToContact)GameObject.FindGameObjectWithTag("contact").GetComponent(typeof(SendToContact));
		help = (helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard));
		rev = (SendToReview)GameObject.FindGameObjectWithTag("review").GetComponent(typeof(SendToReview));
		gates = GameObject.FindGameObjectWithTag("gates");
		rscale();
	}

	public virtual void rscale()
	{
		Vector3 newScale = Vector3.one;
		Vector3 wp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		int i = 0;
		while (i < gates.transform.childCount)
		{
			// Makes each gate's world width 1.2 times the screen's top-right world x. For example,
			// with that x at 5 and a sprite 4 wide at scale 1, the scale becomes 1.5 on both x and
			// y.
			newScale.x = 1.2f * wp.x / ((SpriteRenderer)gates.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).GetComponent<Renderer>().bounds.size.x;
			newScale.y = newScale.x;
			gates.transform.GetChild(i).transform.localScale = newScale;
			i++;
		}
	}

	public virtual void Update()
	{
		if (isTouchy)
		{
			// Touches are read only while exactly two are down, and both positions come from
			// Input.mousePosition rather than from the touch itself.
			if (Input.touchCount == 2)
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						if (touch.phase == TouchPhase.Began)
						{
							startPosition = Input.mousePosition;
						}
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						finishPosition = Input.mousePosition;
						isFinished = true;
					}
				}
			}
			if (isFinished)
			{
				isFinished = false;
				reDir();
			}
		}
	}

	/// <summary>
	/// True when a two-finger swipe from startPosition to finishPosition passes the named gate.
	/// The build scene's ParentalControlManager judges its swipes here too.
	/// </summary>
	public static bool SwipePasses(string gate, Vector3 startPosition, Vector3 finishPosition)
	{
		bool passed = false;
		if ("0g" == gate)
		{
			// Gate 0g passes on a downward swipe longer than 40% of the screen height: at a height
			// of 1000, a swipe from y 800 to 300 passes, but 800 to 500 does not. Gates 1g and 2g
			// apply the same test leftward and rightward against the width, 3g applies it upward,
			// and any other name fails.
			if (!(finishPosition.y >= startPosition.y) && !(Mathf.Abs(startPosition.y - finishPosition.y) <= 0.4f * Screen.height))
			{
				passed = true;
			}
		}
		else if ("1g" == gate)
		{
			if (!(finishPosition.x >= startPosition.x) && !(Mathf.Abs(startPosition.x - finishPosition.x) <= 0.4f * Screen.width))
			{
				passed = true;
			}
		}
		else if ("2g" == gate)
		{
			if (!(finishPosition.x <= startPosition.x) && !(Mathf.Abs(startPosition.x - finishPosition.x) <= 0.4f * Screen.width))
			{
				passed = true;
			}
		}
		else if ("3g" == gate)
		{
			if (!(finishPosition.y <= startPosition.y) && !(Mathf.Abs(startPosition.y - finishPosition.y) <= 0.4f * Screen.height))
			{
				passed = true;
			}
		}
		return passed;
	}

	public virtual void reDir()
	{
		bool passed = SwipePasses(gateName, startPosition, finishPosition);
		if (passed)
		{
			GameObject myGate = GameObject.Find(gateName);
			((SpriteRenderer)myGate.GetComponent(typeof(SpriteRenderer))).GetComponent<Renderer>().enabled = false;
			((BoxCollider)myGate.transform.GetChild(0).GetComponent(typeof(BoxCollider))).enabled = false;
			((BoxCollider)arm.GetComponent(typeof(BoxCollider))).enabled = false;
			help.isHep = true;
			rev.isRev = true;
			con.isCon = true;
			isTouchy = false;
			// Clearing isTouchy stops Update from judging more swipes until activateGate runs
			// again.
			if (redirector == 0)
			{
				Application.OpenURL("http://www.examplestudio.example/contact");
			}
			else
			{
				Application.OpenURL("market://details?id=com.examplestudio.exampleapp");
			}
		}
		else
		{
			Debug.Log("didnt work");
		}
	}

	public virtual void activateGate(int page)
	{
		// The upper bound is exclusive for ints, so the index is 0 to 3 and one name is always
		// set.
		int gateIndex = UnityEngine.Random.Range(0, 4);
		redirector = page;
		if (gateIndex == 0)
		{
			gateName = "0g";
		}
		else if (gateIndex == 1)
		{
			gateName = "1g";
		}
		else if (gateIndex == 2)
		{
			gateName = "2g";
		}
		else if (gateIndex == 3)
		{
			gateName = "3g";
		}
		GameObject myGate = GameObject.Find(gateName);
		((SpriteRenderer)myGate.GetComponent(typeof(SpriteRenderer))).GetComponent<Renderer>().enabled = true;
		// The close object is built only on a gate's first use and stays as child 0, which reDir
		// later disables; later uses just re-enable its collider.
		if (myGate.transform.childCount < 1)
		{
			GameObject gobj = new GameObject();
			gobj.name = "CloseGate";
			gobj.AddComponent(typeof(BoxCollider));
			gobj.AddComponent(typeof(closeGate));
			float gSize = 0.2f;
			Vector3 colliderSize = ((BoxCollider)gobj.GetComponent(typeof(BoxCollider))).size;
			colliderSize.z = gSize;
			((BoxCollider)gobj.GetComponent(typeof(BoxCollider))).size = colliderSize;
			float centerZ = -1;
			Vector3 colliderCenter = ((BoxCollider)gobj.GetComponent(typeof(BoxCollider))).center;
			colliderCenter.z = centerZ;
			((BoxCollider)gobj.GetComponent(typeof(BoxCollider))).center = colliderCenter;
			gobj.transform.position = ((SpriteRenderer)myGate.GetComponent(typeof(SpriteRenderer))).GetComponent<Renderer>().bounds.max;
			// The corner is pulled toward the world origin, by 15% on x and 20% on y: a corner at
			// (3, 2) ends at (2.55, 1.6).
			float posX = gobj.transform.position.x - 0.15f * gobj.transform.position.x;
			Vector3 gatePos = gobj.transform.position;
			gatePos.x = posX;
			gobj.transform.position = gatePos;
			float posY = gobj.transform.position.y - 0.2f * gobj.transform.position.y;
			gatePos = gobj.transform.position;
			gatePos.y = posY;
			gobj.transform.position = gatePos;
			gobj.transform.parent = myGate.transform;
		}
		else
		{
			((BoxCollider)myGate.transform.GetChild(0).GetComponent(typeof(BoxCollider))).enabled = true;
		}
		isTouchy = true;
	}

	public virtual void Main()
	{
	}
}
