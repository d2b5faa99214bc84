/*
 * Drives a scripted on-screen hand through a fixed tutorial: it moves along 31 precomputed points
 * and performs a step at certain points. Awake builds the point list from screen rectangles of UI
 * icons and from the position of one block. StartSequence starts the chain. After that, MoveTo and
 * TakeAction call each other through coroutines, and StartNextAction adds a pause at the "lift"
 * points. The field index is shared by all three and selects both the next target and the action
 * to run. StopSequences and the final branch of TakeAction put the blocks, icons, colour picker
 * and tutorial back to their starting state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveFinger : MonoBehaviour {
	
	/// <summary>
	/// Filled in Awake with exactly 31 points, mostly in groups of three: hover, press, hover.
	/// TakeAction's bound of 31 and its hard-coded index cases depend on this order and count.
	/// </summary>
	List<Vector3> waypoints = new List<Vector3>();
	/// <summary>
	/// Starts at 0. Only TakeAction and StartNextAction advance it, and nothing in this class sets
	/// it back.
	/// </summary>
	int index;
	
	/// <summary>
	/// Used as a Lerp factor per second. It is multiplied by 2.8 at icon hover points and divided
	/// by 2.8 when leaving them, so it goes 3.5 → 9.8 → 3.5.
	/// </summary>
	float moveSpeed = 3.5f;
	GlobalVariables global;
	ManagePlatform switchGlow;
	GameObject[] cubes;
	BlockType blcks;
	GameObject picker;
	Camera handCam;
	GameObject colourBox;
	GameObject plane;
	GameObject tree;
	GameObject people;
	GameObject cube;
	GameObject gear;

	public virtual void Awake() {
		handCam = GameObject.FindGameObjectWithTag ("HandCamera").GetComponent<Camera> ();
		global = GameObject.Find ("GlobalVariables").GetComponent<GlobalVariables>();
		switchGlow = GameObject.Find ("GlobalVariables").GetComponent<ManagePlatform>();
		blcks = GameObject.Find("Blks").GetComponent<BlockType>();
		picker = GameObject.FindGameObjectWithTag ("picker");
		colourBox = GameObject.Find("colBox");
		plane = GameObject.FindGameObjectWithTag ("Model2");
		tree = GameObject.FindGameObjectWithTag ("Model24");
		people = GameObject.FindGameObjectWithTag ("Model16");
		cube = GameObject.FindGameObjectWithTag ("Model1");
		gear = GameObject.FindGameObjectWithTag ("Model13");

		// Hover point over the colour box, 60% across and 20% up its pixel rectangle, then raised
		// by 7.5% of the screen height. For example, a rect of (100,50,80,80) on a 600px-high
		// screen gives (148,66+45=111). The press point drops back to y=66.
		Rect r = colourBox.GetComponent<GUITexture>().GetScreenRect(handCam);
		float xPos = r.x + (r.width * 0.6f);
		float yPos = r.y + (r.height * 0.20f);
		yPos = yPos + 0.075f * (Screen.height);
		// A z of 10 places each UI-derived point 10 world units in front of the hand camera.
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos - (0.075f * Screen.height),10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));

		// The icon triplets for the plane, cube and gear icons aim at each icon's centre, not the
		// 60%/20% spot used for the colour box.
		r = plane.GetComponent<GUITexture>().GetScreenRect(handCam);
		xPos = r.x + (r.width * 0.5f);
		yPos = r.y + (r.height * 0.5f);
		yPos = yPos + 0.075f * (Screen.height);
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos   - (0.075f * Screen.height),10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));

		GameObject[] cubes = GameObject.FindGameObjectsWithTag ("Cube");
		// Requires at least three objects tagged Cube when Awake runs. Otherwise this indexing
		// throws.
		Vector3 pos = cubes[2].transform.position;

		// Offsets accumulate on the single pos value. Relative to the block at (0,0,0), the hover
		// points come out as (-0.5,3,0), left (-1.5,3,0), right (1,3,-1.5), back (0,3,-0.5),
		// leftside (-2,3,0) and rightside (1,3,-2). Each press point is 3 units lower.
		pos.x = pos.x-0.5f;
		pos.y = pos.y + 3.0f;
		waypoints.Add(pos); //up and rotate
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		pos.x=pos.x-1;
		waypoints.Add(pos);//left
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		pos.x = pos.x + 2.5f;
		pos.z = pos.z-1.5f;
		waypoints.Add(pos); //right
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		pos.x=pos.x-1;
		pos.z = pos.z+1;
		waypoints.Add(pos);//move back
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		r = cube.GetComponent<GUITexture>().GetScreenRect(handCam);
		xPos = r.x + (r.width * 0.5f);
		yPos = r.y + (r.height * 0.5f);
		yPos = yPos + 0.075f * (Screen.height);
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos   - (0.075f * Screen.height),10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));

		pos.x=pos.x-2;
		pos.z = pos.z+0.5f;
		waypoints.Add(pos);//leftside
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		r = gear.GetComponent<GUITexture>().GetScreenRect(handCam);
		xPos = r.x + (r.width * 0.5f);
		yPos = r.y + (r.height * 0.5f);
		yPos = yPos + 0.075f * (Screen.height);
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos   - (0.075f * Screen.height),10)));
		waypoints.Add(handCam.ScreenToWorldPoint(new Vector3(xPos,yPos,10)));

		pos.x = pos.x+3.0f;
		pos.z = pos.z-2;
		waypoints.Add(pos);//rightside
		pos.y = pos.y-3.0f;
		waypoints.Add(pos);
		pos.y = pos.y+3.0f;
		waypoints.Add(pos);

		// Index 30 repeats the previous point. No action is tied to it, so reaching it advances
		// index to 31 and triggers the final reset in TakeAction.
		waypoints.Add(pos);		
	}

	/// <summary>
	/// Mirrors the final branch of TakeAction: it destroys the blocks, highlights only the Model1
	/// icon, selects the cube type with red, and moves the picker. It also turns the glow off,
	/// which that branch does not.
	/// </summary>
	public virtual void StopSequences(){
		// StartSequence, MoveTo and StartNextAction all run on this hand, so this stops them all.
		StopAllCoroutines();
		
		GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");
		foreach (GameObject b in blocks) {
			Destroy(b);
		}

		GameObject icons = GameObject.FindGameObjectWithTag ("uiIcon");
		// Clears every icon's texture and background, then re-enables only the child tagged
		// Model1. A scene without a uiIcon object makes this throw.
		for (int i = 0; i < icons.transform.childCount; i++) {
			icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOff();
			icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
			
			if(icons.transform.GetChild(i).tag == "Model1"){
				icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOn();
				icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(true);
				
			}
			
		}

		blcks.blockModelType = (int)BLOCK_TYPE.CUBE;
		blcks.setColor (new Color(0.929f,0.118f,0.141f,1.0f));
		blcks.setColor(new Vector2(0.1f,0.8f));
		//change colour picker to red
		Vector3 ppos = picker.transform.position;
		ppos.x = 0.7393f;
		picker.transform.position = ppos;
		ppos = picker.transform.position;
		ppos.y = 0.1228f;
		picker.transform.position = ppos;

		switchGlow.glowState (false);

		GameObject.Find ("GlobalVariables").GetComponent<Tutorial> ().StopTutorial ();
	}
	
	//////
	///// FIRST SEQUENCE
	////
	public virtual IEnumerator StartSequence(){
		
		// After the half-second wait, FaceTouch is disabled on the blocks that exist at that
		// moment.
		yield return new WaitForSeconds (0.5f);
		
		cubes = GameObject.FindGameObjectsWithTag ("Cube");
		foreach (GameObject c in cubes) {
			c.GetComponent<FaceTouch>().enabled = false;
		}	
		
		// Starts at whatever value index holds. On a first run that is waypoint 0, the colour box
		// hover.
		StartCoroutine(MoveTo(waypoints[index]));
	}
	
	/// <summary>
	/// Each frame it covers a fraction moveSpeed*deltaTime of the remaining distance. At 60 fps and
	/// speed 3.5, that is about 5.8% per frame. Once within 0.2 units it snaps to the target and
	/// hands control to TakeAction.
	/// </summary>
	public virtual IEnumerator MoveTo(Vector3 targetPos){
		while (Vector3.Distance (transform.position, targetPos) > 0.2f) {
			
			transform.position = Vector3.Lerp(transform.position, targetPos, moveSpeed * Time.deltaTime);
			yield return null;
		}
		
		transform.position = targetPos;
		
		TakeAction();
	}
	/// <summary>
	/// Runs the step for the point just reached. Lift points (2, 5, 8, 11, 14, 17, 20, 23, 26, 29)
	/// return early and leave advancing to StartNextAction after a pause. Every other index,
	/// including those with no case, falls through to index++ and an immediate move.
	/// </summary>
	public virtual void TakeAction(){
		if (index == 0) {
			// Points 0, 3, 18 and 24 are hovers over a UI control. Speeding up here makes the
			// short press and lift near-instant until the matching division.
			moveSpeed*= 2.8f;}//activate first GUI
		
		else if (index == 1) {
			// Selects the new colour through both setColor overloads. The picker and glow are then
			// placed at the same (0.86296, 0.1228) spot.
			blcks.setColor (new Color(0.38f,0.133f,0.463f,0.5f));
			blcks.setColor(new Vector2(0.548f,0.77f));
			//change colour picker here
			Vector3 ppos = picker.transform.position;
			ppos.x = 0.86296f;
			picker.transform.position = ppos;
			ppos = picker.transform.position;
			ppos.y = 0.1228f;
			picker.transform.position = ppos;
			
			switchGlow.glowPos(new Vector3(0.86296f,0.1228f,10));
			switchGlow.glowState(true);
		}//move to change colour
		
		else if (index == 2) {
			moveSpeed/= 2.8f;

			StartCoroutine(StartNextAction());
			return;
		}//switch done //move to change model
		
		else if (index == 3) {
			moveSpeed*= 2.8f;}//activate second GUI

		else if (index == 4) {
			// Highlights only the icon tagged Model2, puts the glow on it, and switches the block
			// type to PLANE, as a real tap on that icon would.
			GameObject icons = GameObject.FindGameObjectWithTag ("uiIcon");
			for (int i = 0; i < icons.transform.childCount; i++) {
				icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOff();
				icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
				
				if(icons.transform.GetChild(i).tag == "Model2"){
					icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOn();
					icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(true);
					switchGlow.glowPos(new Vector3(icons.transform.GetChild(i).transform.position.x, icons.transform.GetChild(i).transform.position.y, 10));
					switchGlow.glowState(true);

				}

			}
			blcks.blockModelType = (int)BLOCK_TYPE.PLANE;
			
		}
		
		//pick given model
		else if (index == 5) {
			moveSpeed/= 2.8f;
			StartCoroutine(StartNextAction());
			return;
		}//switch done //move to first cube
		
		//paint in the model
		else if (index == 7) {
			// Press point on a block side. Each such case sets sideTouched and then passes a side
			// number to TutorialAddTap on a block chosen by its position in the
			// FindGameObjectsWithTag result.
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			blocks[2].GetComponent<ColorUVMap>().TutorialAddTap(2);
		}//move to rotate cube
		//rotate cube
		else if (index == 8) {
			StartCoroutine(StartNextAction());
			return;
		}//move to 2nd cube
		
		//paint in the model
		else if (index == 10) {
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			// Uses the last element, so at least one Cube must exist here.
			blocks [n-1].GetComponent<ColorUVMap>().TutorialAddTap(2);
		}// move to rotate cube
		//rotate cube
		else if (index == 11) {
			StartCoroutine(StartNextAction());
			return;
		}//move to 3rd cube
		
		//paint in the model
		else if (index == 13) {
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			blocks [4].GetComponent<ColorUVMap>().TutorialAddTap(3);
		}// move to rotate cube
		//rotate cube
		else if (index == 14) {
			StartCoroutine(StartNextAction());
			return;
		}
		//paint in the model
		else if (index == 16) {
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			blocks [2].GetComponent<ColorUVMap>().TutorialAddTap(3);
		}// move to rotate cube
		
		//ok, next
		else if (index == 17) {
			StartCoroutine(StartNextAction());
			return;
		}
		
		//to third gui - model picker
		else if (index == 18) {
			moveSpeed*= 2.8f;}//activate modelpicker
		
		else if (index == 19) {
			GameObject icons = GameObject.FindGameObjectWithTag ("uiIcon");
			for (int i = 0; i < icons.transform.childCount; i++) {
				icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOff();
				icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
				
				if(icons.transform.GetChild(i).tag == "Model1"){
					icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOn();
					icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(true);
					switchGlow.glowPos(new Vector3(icons.transform.GetChild(i).transform.position.x, icons.transform.GetChild(i).transform.position.y, 10));
					switchGlow.glowState(true);
				}
			}
			blcks.blockModelType = (int)BLOCK_TYPE.CUBE;
		}//move to cube

		else if (index == 20) {
			moveSpeed/= 2.8f;
				StartCoroutine(StartNextAction());

				return;
		}//switch done //move to cube
		
		//paint in the model
		else if (index == 22) {
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			// Requires at least eight objects tagged Cube at this point. Index 28 requires at
			// least nine.
			blocks [7].GetComponent<ColorUVMap>().TutorialAddTap(0);
		}// move to rotate cube
		//rotate cube
		else if (index == 23) {
			StartCoroutine(StartNextAction());
			return;
		}//move to last cube
		
		else if (index == 24) {
			moveSpeed*= 2.8f;}//activate modelpicker
		
		else if (index == 25) {
			GameObject icons = GameObject.FindGameObjectWithTag ("uiIcon");
			for (int i = 0; i < icons.transform.childCount; i++) {
				icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOff();
				icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
				
				if(icons.transform.GetChild(i).tag == "Model13"){
					icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOn();
					icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(true);
					switchGlow.glowPos(new Vector3(icons.transform.GetChild(i).transform.position.x, icons.transform.GetChild(i).transform.position.y, 10));
					switchGlow.glowState(true);
				}
				
			}
			blcks.blockModelType = (int)BLOCK_TYPE.GEAR; //switch to gear
		}
		
		else if (index == 26) {
			moveSpeed/= 2.8f;
			StartCoroutine(StartNextAction());
			return;
		}
		
		else if (index == 28) {
			global.sideTouched = true;	
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Cube");	
			int n = blocks.Length;
			blocks [8].GetComponent<ColorUVMap>().TutorialAddTap(0);
		}// move to rotate cube
		//rotate cube
		else if (index == 29) {
			StartCoroutine(StartNextAction());
			return;
		}

		// Example: after point 30, index becomes 31, which fails the bound below, and the tutorial
		// is reset and stopped.
		index++;
		// 31 matches the number of points added in Awake.
		if (index < 31) {
			StartCoroutine(MoveTo(waypoints[index]));}
		
		//if last surface done
		else {
			// Destroy takes effect at the end of the frame, so any later Find calls in this frame
			// still see these blocks.
			cubes = GameObject.FindGameObjectsWithTag ("Cube");
			foreach (GameObject c in cubes) {
				
				Destroy(c);
			}	
			GameObject icons = GameObject.FindGameObjectWithTag ("uiIcon");
			for (int i = 0; i < icons.transform.childCount; i++) {
				icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOff();
				icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
				
				if(icons.transform.GetChild(i).tag == "Model1"){
					icons.transform.GetChild(i).GetComponent<LoadGUITexture>().SetTextureOn();
					icons.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(true);
					
				}
				
			}
			blcks.blockModelType = (int)BLOCK_TYPE.CUBE;
			blcks.setColor (new Color(0.929f,0.118f,0.141f,1.0f));
			blcks.setColor(new Vector2(0.1f,0.8f));
			//change colour picker to red
			Vector3 ppos = picker.transform.position;
			ppos.x = 0.7393f;
			picker.transform.position = ppos;
			ppos = picker.transform.position;
			ppos.y = 0.1228f;
			picker.transform.position = ppos;
			GameObject.Find ("GlobalVariables").GetComponent<Tutorial> ().StopTutorial ();
		}
	}
	
	public virtual IEnumerator StartNextAction(){
		
		// Index 29 is the last lift. It waits 4 seconds instead of 1.2 before the move to the
		// final point.
		if (index == 29)
			yield return new WaitForSeconds (4.0f);
		else
			yield return new WaitForSeconds (1.2f);	
		
		index++;
		// Clears any glow set at the press point before the hand moves on.
		switchGlow.glowState (false);

		StartCoroutine(MoveTo(waypoints[index]));
	}
	
}
