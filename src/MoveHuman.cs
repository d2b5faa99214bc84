/*
 * Drives one wandering figure over a grid of blocks by moving the parent of this object. Update
 * polls two flags. After a half-second wait it keeps running checkIfAlive, which records the tiles
 * under and ahead of the figure and calls loseTile once either is gone. Whenever isCalculating is
 * false and global.isAnimatedObjMove is set, Update also starts a planStep coroutine. planStep
 * picks a direction, classifies the block it finds as floor, stair or door, checks height and
 * clearance, and then either starts moveTo or clears isCalculating so the next frame tries again.
 * Points that must follow the build, such as the start point and stair ends, are kept in the
 * build's local space.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public partial class MoveHuman : MonoBehaviour {
	
	/// <summary>
	/// Eight horizontal probe directions around the figure, paired by index with rayDist; planStep
	/// draws one at random when the figure is not on stairs.
	/// </summary>
	private Vector3[] rayTable;
	private float[] rayDist;
	private GameObject build;
	private GameObject targetTile;
	/// <summary>
	/// Stage of planStep's state machine: 0 finds a target, 1 checks it is walkable floor, 2 works
	/// out where to stand on it, 3 checks clearance and starts the move. Each failed plan sets it
	/// back to 0.
	/// </summary>
	private int wayPointCalc = 0;
	/// <summary>
	/// Update starts planStep only when this is false, and sets it true first so the same frame
	/// does not start a second plan; checkIfAlive leaves it true until ground is found.
	/// </summary>
	private bool isCalculating = true;
	/// <summary>
	/// resetPos sets this again so that a fresh waiting coroutine records the start position anew.
	/// </summary>
	private bool isWait = true;
	/// <summary>
	/// Update calls checkIfAlive only while this is set, and checkIfAlive sets it again at its end,
	/// so once waiting enables it the check runs on every frame where global.isAnimatedObjMove is
	/// set.
	/// </summary>
	private bool isAliveCheck = false;
	private bool isFirstCheck= true;
	private GameObject explosion;
	/// <summary>
	/// Start point in the build's local space, so resetPos can put the figure back even if the
	/// build has moved or turned since.
	/// </summary>
	private Vector3 storeStartPos;

	private GameObject currentBlock, nextBlock;
	/// <summary>
	/// tiles[0] is the block under the figure and tiles[1] the block it is heading for; a failed
	/// plan copies tiles[0] into tiles[1].
	/// </summary>
	private GameObject[] tiles;
	/// <summary>
	/// isOnStairs is the live state that planStep changes; isSavedOnStairs comes from setData and
	/// makes planStep walk the saved stair run instead of planning.
	/// </summary>
	private bool isOnStairs = false;
	private bool isSavedOnStairs;
	private bool isOnStairsNonDoor = false;
	/// <summary>
	/// Ends of the current stair run in build space. On stairs, a failed plan restarts moveTo with
	/// the nearer end first and the farther end second.
	/// </summary>
	private Vector3 stairHighPoint;
	private Vector3 stairLowPoint;
	/// <summary>
	/// Build-space heading that planStep reuses as the probe direction while on stairs, in place of
	/// a random table entry.
	/// </summary>
	private Vector3 storeHumanDirection;
	/// <summary>
	/// Passed to moveTo as the second point when the figure steps from stairs into a door or arch.
	/// </summary>
	private Vector3 storeStairLastPlace;
	private GlobalVariables global;
	private SoundManager soundMan;

	/// <summary>
	/// oldPosition is taken at the start of each planStep and newPosition every frame; Update
	/// compares their X and Z to tell whether the figure is walking.
	/// </summary>
	private Vector3 oldPosition;
	private Vector3 newPosition;
	private int updateNo = 0;

	private flurryInt flurryObj;
	private bool isReseting;
	private bool isDeleting;


	/// <summary>
	/// Looks up the shared objects by tag or name and sets every flag to its starting value, so the
	/// figure first waits for its timed check. Setting oldPosition equal to newPosition makes the
	/// first Update report standing, unless soundMan.tigerNo is above zero.
	/// </summary>
	public virtual void Start () 
	{	
		flurryObj=(flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		build = GameObject.FindGameObjectWithTag("Build");
		isOnStairsNonDoor=false;
		updateNo=0;
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		tiles = new GameObject[2];
		explosion = GameObject.FindGameObjectWithTag("Explosion");
		build = GameObject.FindGameObjectWithTag("Build");
		wayPointCalc = 0;
		isWait = true;
		isCalculating = true;
		isAliveCheck = false;
		isFirstCheck = true;
		isOnStairs = false;
		rayTable = new Vector3[8];
		rayDist = new float[8];
		// The diagonal entries have length about 0.707 and are paired with the cast distance
		// 0.9998; the axis entries have length 1 and are paired with 0.71.
		rayTable[0] = new Vector3(-0.5f, 0, -0.5f);
		rayTable[1] = new Vector3(-1, 0, 0);
		rayTable[2] = new Vector3(-0.5f, 0, 0.5f);
		rayTable[3] = new Vector3(0, 0, 1);
		rayTable[4] = new Vector3(0.5f, 0, 0.5f);
		rayTable[5] = new Vector3(1, 0, 0);
		rayTable[6] = new Vector3(0.5f, 0, -0.5f);
		rayTable[7] = new Vector3(0, 0, -1);
		rayDist[0] = 0.9998f;
		rayDist[1] = 0.71f;
		rayDist[2] = 0.9998f;
		rayDist[3] = 0.71f;
		rayDist[4] = 0.9998f;
		rayDist[5] = 0.71f;
		rayDist[6] = 0.9998f;
		rayDist[7] = 0.71f;
		oldPosition = transform.parent.transform.localPosition;
		newPosition = transform.parent.transform.localPosition;
	}
	public virtual void Update () 
	{	
		newPosition = transform.parent.transform.localPosition;

		if(global.isAnimatedObjMove)stop();


		// Animation state is 1 whenever soundMan.tigerNo is above zero. Otherwise it is 0 if the
		// parent moved at least 0.001 in X or Z since the last planStep started, and 2 if not. For
		// example, a move from x 2.000 to 2.004 gives 0.
		if (soundMan.tigerNo>0)GetComponent<startPropRot>().changeState(1);
		else if (Mathf.Abs(oldPosition.x - newPosition.x)>=.001f || Mathf.Abs(oldPosition.z - newPosition.z)>=.001f) GetComponent<startPropRot>().changeState(0);
		else  GetComponent<startPropRot>().changeState(2);
		
		// waiting clears isWait at once, so only one waiting coroutine starts for each wait.
		if (isWait) StartCoroutine(waiting ());
		// Plans and alive checks run only while global.isAnimatedObjMove is set; otherwise all
		// flags stay as they are.
		if (global.isAnimatedObjMove){ 
			if (!isCalculating){	
				isCalculating = true;
				StartCoroutine(planStep ());
			}
			if (isAliveCheck){
				isAliveCheck = false;
				checkIfAlive ();}
		}
	}
	public virtual void setPos (Vector3 pos){
		
	}
	/// <summary>
	/// Any nonzero onStairs counts as being on stairs, which matches getStairs returning 1 or 0.
	/// storeStartPos is set to the low point here, but waiting overwrites it with the current
	/// position if it finishes later.
	/// </summary>
	public virtual void setData (int onStairs, Vector3 highPoint, Vector3 lowPoint){
		if (onStairs==0) isSavedOnStairs = false;
		else isSavedOnStairs=true;
		stairLowPoint = lowPoint;
		stairHighPoint = highPoint;
		storeStartPos = stairLowPoint;
		
	}
	public virtual int getStairs (){
		if (isOnStairs) return 1;
		else return 0;
	}
	public virtual Vector3 getHighPoint (){
		return stairHighPoint;
	}
	public virtual Vector3 getLowPoint (){
		
		return stairLowPoint;
	}
	
	/// <summary>
	/// After half a second, records the parent's position in build space as the reset point, then
	/// turns on the per-frame alive checks.
	/// </summary>
	public virtual IEnumerator waiting () {	
		isWait = false;
		yield return new WaitForSeconds(0.5f);
		storeStartPos = build.transform.InverseTransformPoint(transform.parent.transform.position);
		
		isAliveCheck = true;
		
	}
	/// <summary>
	/// Puts the parent back at the recorded start and returns the flags to their Start values, so
	/// the wait and first-check sequence runs again. isReseting makes the next checkIfAlive clear
	/// isCalculating even if no ground was found.
	/// </summary>
	public virtual  void resetPos (){
		isReseting = true;
		transform.parent.transform.position = build.transform.TransformPoint(storeStartPos);
		wayPointCalc = 0;
		isAliveCheck = false;
		isCalculating = true;
		isFirstCheck= true;
		isWait = true;
		
	}
	public virtual  void checkIfAlive (){
		RaycastHit hit = new RaycastHit();
		float minDist = 1000000;
		Vector3 footPos = transform.position;
		
		// The foot point lies 0.35 below the transform; planStep uses the same offset for every
		// height comparison.
		footPos.y -= 0.35f;
		// Only the first check after Start or a reset seeds tiles. Later calls just test whether
		// those tiles still exist.
		if (isFirstCheck){
			isFirstCheck = false;
			if (isSavedOnStairs){
				// A 0.36 downward ray from the transform reaches just past the foot point.
				if (Physics.Raycast (transform.position, new Vector3(0,-1,0), out hit, 0.36f)) {
					tiles[0] = hit.collider.gameObject;
					tiles[1] = hit.collider.gameObject;
				}
				else{
					// When the ray misses, the stair is found by scanning every Cube-tagged object
					// named Singlespike whose collider bounds hold the foot point, keeping the one
					// whose position is nearest.
					GameObject[] gameObjects  = GameObject.FindGameObjectsWithTag("Cube");
					for (int k =0;k<gameObjects.Length;k++)
						if (gameObjects[k].GetComponent<MeshCollider>().bounds.Contains(footPos) && gameObjects[k].name == "Singlespike" && Vector3.Distance(gameObjects[k].transform.position, footPos) < minDist){
							tiles[0] = gameObjects[k];
							tiles[1] = gameObjects[k];
							minDist = Vector3.Distance(gameObjects[k].transform.position, footPos);
						}
				}
				
				// On stairs the move loop is released even if no stair was found, so a null in tiles
				// leads straight to removal below.
				isCalculating = false;
			}
			else{
				if (Physics.Raycast (transform.position, new Vector3(0,-1,0), out hit, 0.36f)) {
					tiles[0] = hit.collider.gameObject;
					tiles[1] = hit.collider.gameObject;
					// Seeding tiles only after a tile is found leaves isCalculating true otherwise, so
					// no move is started until a later check finds ground.
					isCalculating = false;
				}
				
			}
		}
		// A destroyed GameObject compares equal to null in Unity, so this also catches tiles
		// removed after tiles was filled.
		if (tiles[0] == null || tiles[1] == null){
			Debug.Log("Destroying");
			loseTile();
		}
		
		if (isReseting){
			isReseting = false;
			isCalculating = false;
		}
		
		// Setting the flag again makes Update call this on the next frame too.
		isAliveCheck = true;
	}
	/// <summary>
	/// Runs the stages in wayPointCalc order within one call, and each stage that advances falls
	/// through to the next. A failure either returns to stage 0 with isCalculating false, so Update
	/// tries again next frame, or on stairs restarts moveTo along the stair run. The coroutine
	/// yields only while it waits for a door.
	/// </summary>
	public virtual IEnumerator planStep () {
		Vector3 center = new Vector3();
		Vector3 center1 = new Vector3();
		Vector3 center2 = new Vector3();
		updateNo = updateNo+1;
		oldPosition = transform.parent.transform.localPosition;
		
		RaycastHit hit = new RaycastHit();
		int index = 0;
		Vector3 rayStartPoint = new Vector3(0,0,0);
		Vector3 rayDir = new Vector3(0,0,0);
		float rayDistn = 0;
		Vector3 pointA = new Vector3();
		Vector3 pointB = new Vector3();
		pointA = transform.position;
		pointA.y -= 0.35f;
		// A saved stair state skips planning and walks the stored stair run, passing the nearer
		// end first.
		if (isSavedOnStairs){
			isOnStairs = true;
			targetTile = tiles[0];
			if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
				StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
			else
				StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
		}
		else {
			if (wayPointCalc == 0){
				if (isOnStairs){
					RaycastHit[] hits = null;
					bool isHitStairs = false;
					// How the stair under the figure is found depends on height. Within 0.4 of the
					// low end, a 0.6 ray is cast upward from 0.355 below the transform. Within 0.4
					// of the high end, a 0.6 ray is cast downward. Between them, the
					// collider-bounds scan is used. The first hit named Singlespike is kept.
					if (Mathf.Abs(build.transform.InverseTransformPoint(transform.position).y - stairLowPoint.y) <0.4f)	{
						hits = Physics.RaycastAll(new Vector3(transform.position.x,transform.position.y - 0.355f,transform.position.z), new Vector3(0,1,0), 0.6f);
					}else
						if (Mathf.Abs(build.transform.InverseTransformPoint(transform.position).y - stairHighPoint.y) <0.4f){
						hits = Physics.RaycastAll(transform.position, new Vector3(0,-1,0), 0.6f);
					}
					else {
						float minDist=1000000;
						Vector3 pointOnStairs = transform.position;
						pointOnStairs.y -= 0.35f;
						GameObject[] gameObjects  = GameObject.FindGameObjectsWithTag("Cube");
						for (int k =0;k<gameObjects.Length;k++)
							if (gameObjects[k].GetComponent<MeshCollider>().bounds.Contains(pointOnStairs) && gameObjects[k].name == "Singlespike" &&  minDist >Vector3.Distance(gameObjects[k].transform.position, pointOnStairs)){
								tiles[0] = gameObjects[k];
								minDist = Vector3.Distance(gameObjects[k].transform.position, pointOnStairs);
							}
					}
					if (hits !=null)
						for (int k =0;k< hits.Length;k++)
							if (hits[k].collider.name == "Singlespike"){
								tiles[0] = hits[k].collider.gameObject;
								isHitStairs = true;
								break;
							}
					
				}
				else if (Physics.Raycast (transform.position, new Vector3(0,-1,0), out hit, 0.36f))
					tiles[0] = hit.collider.gameObject;
				
				
				// On stairs the stored heading is used with a 0.51 cast. Elsewhere Random.Range on
				// the ints 0 and 8 gives an index from 0 to 7 into the table.
				if (isOnStairs){
					rayDir = build.transform.TransformDirection(storeHumanDirection);
					rayDistn = 0.51f;
				}
				else {
					index = (int)Mathf.Floor(UnityEngine.Random.Range(0,8));
					rayDir = rayTable[index];
					rayDistn = rayDist[index];
				}
				
				
				rayStartPoint = transform.position;
				// A body-height hit on a stair, door or arch skips the floor check and goes
				// straight to stage 2.
				if (Physics.Raycast (rayStartPoint, rayDir,out hit, rayDistn))
					if (hit.collider.name == "Singlespike" || hit.collider.name == "Door" || hit.collider.name == "Arch"){	
						targetTile = hit.collider.gameObject;
						tiles[1] = targetTile;
						wayPointCalc = 2;
					}
				if (wayPointCalc == 0){
					// The second ray starts 0.45 lower to find a floor block; hitting another
					// figure there counts as blocked.
					rayStartPoint.y -=.45f;
					if (Physics.Raycast (rayStartPoint, rayDir, out hit, rayDistn)){
						if (hit.collider.name != "aHuman" && hit.collider.name != "aTiger" && hit.collider.name != "aDog") {
							targetTile = hit.collider.gameObject;
							tiles[1] = targetTile;
							wayPointCalc = 1;
						}
						else {
							if (isOnStairs){
								
								if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
									StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
								else
									StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
							}
							else isCalculating = false;
						}
					}
					else {
						if (isOnStairs){
							// On stairs there is one more try from 0.02 lower, 0.47 below the
							// transform.
							rayStartPoint.y -= 0.02f;
							
							if (Physics.Raycast (rayStartPoint, rayDir, out hit, rayDistn)){
								targetTile = hit.collider.gameObject;
								tiles[1] = targetTile;
								wayPointCalc = 1;
							} 
							else {
								if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
									StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
								else
									StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
							}
						}
						else isCalculating = false;
					}
				}
				
			}
			
			if (wayPointCalc == 1){
				// Only blocks named Plane, Cube, Singlespike or fGrass count as walkable floor.
				if (!(targetTile.name == "Plane" || targetTile.name == "Cube" || targetTile.name == "Singlespike" || targetTile.name == "fGrass")){
					if (isOnStairs){
						if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
							StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
						}
						else {
							StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
						}
					}
					else {
						tiles[1] = tiles[0];
						wayPointCalc = 0;
						isCalculating = false;
					}
				}
				else {
					wayPointCalc = 2;
				}
			}
			
			if (wayPointCalc == 2){
				center = new Vector3();
				center1 = new Vector3();
				center2 = new Vector3();
				Mesh targetMesh = null;
				int climbDir;
				Vector3 humanDirection = new Vector3();
				UnityScript.Lang.Array verts = new UnityScript.Lang.Array();
				if (targetTile.name == "Door" || targetTile.name == "Arch"){
					// Looking at the target at the figure's own height keeps the turn horizontal.
					// humanDirection is that facing in build space and is matched below against
					// the stair's axis.
					transform.LookAt (new Vector3(targetTile.transform.position.x,transform.position.y,targetTile.transform.position.z));
					humanDirection = (build.transform.InverseTransformDirection(transform.forward)).normalized;
					// A door or arch is only passable when it stands upright, its local X rotation
					// 270 give or take the rounding it reads back with.
					if (Mathf.Abs(targetTile.transform.localEulerAngles.x - 270) < 0.1f){
						center = build.transform.InverseTransformPoint(targetTile.transform.position);
						wayPointCalc = 3;
					}
					else if (isOnStairs) {
						if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
							StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
						else
							StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
					}
					else {
						tiles[1] = tiles[0];
						wayPointCalc = 0;
						isCalculating = false;
					}
				}
				else if (targetTile.name == "Singlespike"){
					transform.LookAt (new Vector3(targetTile.transform.position.x,transform.position.y,targetTile.transform.position.z));
					humanDirection = (build.transform.InverseTransformDirection(transform.forward)).normalized;
					Vector3 stairsDirection = targetTile.transform.localEulerAngles;
					if (targetTile.transform.localEulerAngles == Vector3.zero)
						stairsDirection  = new Vector3(270, 180, 0);
					// Upward faces of the Stairs child mesh are found by turning each normal into
					// build space and comparing it with straight up; Unity's Vector3 equality
					// allows a tiny tolerance.
					targetMesh = ((MeshFilter) targetTile.transform.Find("Stairs").gameObject.GetComponent(typeof(MeshFilter))).mesh;
					float max = 0;
					float min = 0;
					Vector3 p = new Vector3();
					Vector3 p1 = new Vector3();
					Vector3 p2 = new Vector3();
					
					bool isNoGo = false;
					for (int i=0;i<targetMesh.normals.Length;i++)
						if (build.transform.InverseTransformDirection(targetTile.transform.Find("Stairs").transform.TransformDirection(targetMesh.normals[i]))==new Vector3(0,1,0))
							verts.Add(targetMesh.vertices[i]);
					for (int i=0;i<verts.length;i++){
						p = (Vector3)verts[i];
						p = build.transform.InverseTransformPoint(targetTile.transform.Find("Stairs").transform.TransformPoint(p));
						if (i==0){
							max = p.y;
							min = p.y;
						}
						else{
							if (p.y > max)max = p.y;
							if (p.y < min)min = p.y;
						}
					}
					for (int i=0;i<verts.length;i++){
						p = (Vector3)verts[i];
						p = build.transform.InverseTransformPoint(targetTile.transform.Find("Stairs").transform.TransformPoint(p));	
						if (Mathf.Abs(p.y - max) < 0.0001f)p1+=p;
						if (Mathf.Abs(p.y - min) < 0.0001f)p2+=p;
					}
					// Each sum is scaled by 0.25, so p1 and p2 are averages only when exactly four
					// vertices share the top height and the bottom height. p1 is the top end, and
					// p2 is the bottom end lowered by 0.16666667.
					p1*=0.25f;
					p2*=0.25f;
					p2.y -= 0.16666667f;
					// A larger X spread than Z spread means the stair runs along X. The figure
					// must face within 0.04 of uphill or downhill, and the end it enters from must
					// lie within 0.1 of its foot point. center2 is always that entry end and
					// center1 the far end. For example, with p1.x > p2.x, facing +X walks up, so
					// p2 must be at foot height.
					if (Mathf.Abs(p1.x - p2.x) > Mathf.Abs(p1.z - p2.z)){
						if (p1.x > p2.x){
							Debug.Log(Mathf.Abs(humanDirection.x - 1));
							Debug.Log(Mathf.Abs(humanDirection.y - 0));
							Debug.Log(Mathf.Abs(humanDirection.z - 0));
							if (Mathf.Abs(humanDirection.x - 1) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 0) < 0.04f){
								// The expression is p2.y minus the foot height, because the + 0.35
								// undoes the foot offset.
								if (Mathf.Abs(p2.y - build.transform.InverseTransformPoint(transform.position).y +0.35f) < 0.1f){
									center1 = p1;
									center2 = p2;
									wayPointCalc = 3;	
								}
								else 
									isNoGo = true;
							}
							else if (Mathf.Abs(humanDirection.x + 1) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 0) < 0.04f){
								if (Mathf.Abs(p1.y - build.transform.InverseTransformPoint(transform.position).y +0.35f) < 0.1f){
									center2 = p1;
									center1 = p2;
									wayPointCalc = 3;										
								}
								else 
									isNoGo = true;
							}
							else 
								isNoGo = true;
						}
						
						else {
							if (Mathf.Abs(humanDirection.x - 1) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 0) < 0.04f){
								if (Mathf.Abs(p1.y - build.transform.InverseTransformPoint(transform.position).y +0.35f) < 0.1f){
									center2 = p1;
									center1 = p2;
									wayPointCalc = 3;	
								}
								else 
									isNoGo = true;
								
							}
							else if (Mathf.Abs(humanDirection.x + 1) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 0) < 0.04f){
								if (Mathf.Abs(p2.y - build.transform.InverseTransformPoint(transform.position).y +0.35f) < 0.1f){
									center1 = p1;
									center2 = p2;
									wayPointCalc = 3;
								}
								else 
									isNoGo = true;
							}
							else 
								isNoGo = true;
						}
					}
					else {
						if (p1.z > p2.z){
							
							if (Mathf.Abs(humanDirection.x - 0) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 1) < 0.04f){
								if (Mathf.Abs(p2.y - build.transform.InverseTransformPoint (transform.position).y +0.35f) < 0.1f){
									center1 = p1;
									center2 = p2;
									wayPointCalc = 3;	
								}
								else 
									isNoGo = true;								
							}
							else if (Mathf.Abs(humanDirection.x + 0) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z + 1) < 0.04f){
								if (Mathf.Abs(p1.y - build.transform.InverseTransformPoint (transform.position).y +0.35f) < 0.1f){
									center2 = p1;
									center1 = p2;
									wayPointCalc = 3;							
								}
								else 
									isNoGo = true;
							}
							else 
								isNoGo = true;
						}
						else {
							if (Mathf.Abs(humanDirection.x  - 0) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z - 1) < 0.04f){
								if (Mathf.Abs(p1.y - build.transform.InverseTransformPoint (transform.position).y +0.35f) < 0.1f){
									center2 = p1;
									center1 = p2;
									wayPointCalc = 3;
								}
								else 
									isNoGo = true;
							}
							else if (Mathf.Abs(humanDirection.x - 0) < 0.04f && Mathf.Abs(humanDirection.y - 0) < 0.04f && Mathf.Abs(humanDirection.z + 1) < 0.04f){
								if (Mathf.Abs(p2.y - build.transform.InverseTransformPoint (transform.position).y +0.35f) < 0.1f){
									center1 = p1;
									center2 = p2;
									wayPointCalc = 3;
								}
								else 
									isNoGo = true;
							}
							else 
								isNoGo = true;
						}
					}
					// A stair that matches no facing or height leads to the usual failure path.
					if (isNoGo){
						if (isOnStairs){
							if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
								StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
							else
								StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
						}
						else {
							tiles[1] = tiles[0];
							wayPointCalc = 0;
							isCalculating = false;
						}
					}
					
					
				}
				else {
					// For a floor block, the upward-facing vertices come from the block's own mesh
					// and the first four are read, so its top face needs at least four vertices.
					targetMesh = ((MeshFilter) targetTile.gameObject.GetComponent(typeof(MeshFilter))).mesh;
					for (int i=0;i<targetMesh.normals.Length;i++)
						if (build.transform.InverseTransformDirection(targetTile.transform.TransformDirection(targetMesh.normals[i]))==new Vector3(0,1,0))
							verts.Add(targetMesh.vertices[i]);
					Vector3 point1 = (Vector3)verts[0],point2 = (Vector3)verts[1], point3=(Vector3)verts[2],point4=(Vector3)verts[3];
					// The face centre is the midpoint of the pair 1.414 apart. For example,
					// corners (0,0,0), (1,0,0), (0,0,1) and (1,0,1) give distances 1, 1 and 1.414,
					// so center is (0.5,0,0.5) in the block's mesh space.
					float dist1 = Vector3.Magnitude(point1-point2), dist2 = Vector3.Magnitude(point1-point3), dist3 = Vector3.Magnitude(point1-point4);
					
					
					if (Mathf.Abs(dist1 - 1.414f)<.01f ) center = (point1+point2)*0.5f;
					if (Mathf.Abs(dist2 - 1.414f)<.01f) center = (point1+point3)*0.5f;
					if (Mathf.Abs(dist3 - 1.414f)<.01f )
						center = (point1+point4)*0.5f;
					// A corner distance under 0.3 rejects the block.
					if (dist1 <.3f || dist2 <.3f || dist3 <.3f){
						if (isOnStairs){
							if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
								
								StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
							}
							else{
								
								StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
							}
						}
						else {
							
							tiles[1] = tiles[0];
							wayPointCalc = 0;
							isCalculating = false;
						}
					}
					else {
						// The face centre, turned into build space, must lie within 0.21 of the
						// foot height for the plan to go on.
						if (Mathf.Abs(build.transform.InverseTransformPoint(targetTile.transform.TransformPoint(center)).y - build.transform.InverseTransformPoint(transform.position).y + 0.35f) < 0.21f){
							wayPointCalc = 3;
						}
						else{
							if (isOnStairs){
								if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
									
									StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
								}
								else{
									
									StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
								}
							}
							else {
								
								tiles[1] = tiles[0];
								wayPointCalc = 0;
								isCalculating = false;
							}
						}
					}
				}
			}
			
			if (wayPointCalc == 3){
				Vector3 rayCastPoint = new Vector3();
				float castDist = 0.4f;
				Vector3 optPos = new Vector3();
				int climbV;
				
				// The last argument to moveTo tells the kind of move: 0 for floor, 1 for a stair
				// run, -1 for a door or arch entered from the floor, and -2 for one entered from
				// stairs, with storeStairLastPlace as the second point.
				if (targetTile.name == "Door"||targetTile.name == "Arch"){
					if (isOnStairs){
						optPos = storeStairLastPlace;
						climbV=-2;
						
					}
					else {
						optPos = Vector3.zero;
						climbV=-1;
						
					}
					isOnStairs = false;
					if (targetTile.name == "Door"){
						targetTile.transform.Find("DoorSet").gameObject.GetComponent<DoorControl>().openDoor();
						// Waits one frame at a time until the door reports that the figure may
						// enter. This is why planStep is a coroutine.
						while (!targetTile.transform.Find("DoorSet").gameObject.GetComponent<DoorControl>().isEnter)
							yield return null;
					}
					StartCoroutine (moveTo (center, optPos, climbV));
				}
				else if (targetTile.name == "Singlespike"){
					// A 0.6 upward ray from the midpoint of the stair detects anything standing on
					// it; any hit blocks the step.
					rayCastPoint = build.transform.TransformPoint((center1 + center2)*0.5f);
					castDist = 0.6f;
					if (Physics.Raycast (rayCastPoint, new Vector3(0,1,0), castDist)){
						if (isOnStairs){
							if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
								
								StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
							}
							else{
								StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
							}
							
						}
						else {
							tiles[1] = tiles[0];
							wayPointCalc = 0;
							isCalculating = false;
						}
						
					}
					else {
						pointB = build.transform.TransformPoint(center2);
						pointA = transform.position;
						pointA.y -= 0.35f;
						// The entry end must lie within 0.03 of the foot point, which is tighter
						// than stage 2's 0.1. Only then is isOnStairs set and moveTo given center2
						// and then center1.
						if (Mathf.Abs(pointA.y - pointB.y ) < 0.03f ){
							
							isOnStairs = true;
							StartCoroutine (moveTo (center2, center1, 1));	
						}
						else {
							if (isOnStairs){
								if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
									StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
								}
								else{
									StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
								}
								
							}
							else {
								tiles[1] = tiles[0];
								wayPointCalc = 0;
								isCalculating = false;
							}
						}
					}
				}
				else {
					// A 0.4 upward ray from 0.05 below the face centre detects anything on the
					// block; any hit blocks the step.
					rayCastPoint = targetTile.transform.TransformPoint(center);
					rayCastPoint.y -= .05f;
					castDist = 0.4f;
					if (Physics.Raycast (rayCastPoint, new Vector3(0,1,0), castDist)){
						if (isOnStairs){
							if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
								
								StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
							}
							else{
								
								StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
							}
							
						}
						else {
							tiles[1] = tiles[0];
							wayPointCalc = 0;
							isCalculating = false;
						}
						
					}
					else {
						pointB = targetTile.transform.TransformPoint(center);
						pointA = transform.position;
						pointA.y -= 0.35f;
						// Only a block whose top lies within 0.03 of the foot point is stepped
						// onto, which narrows stage 2's 0.21 allowance. The centre goes to moveTo
						// in build space with mode 0.
						if (Mathf.Abs(pointA.y - pointB.y ) < 0.03f ){
							
							isOnStairs = false;
							StartCoroutine (moveTo (build.transform.InverseTransformPoint(targetTile.transform.TransformPoint(center)), Vector3.zero, 0));	
						}
						else {
							if (isOnStairs){
								if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position))>Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position))){
									StartCoroutine ( moveTo(stairLowPoint, stairHighPoint, 1));
								}
								else{
									StartCoroutine ( moveTo(stairHighPoint, stairLowPoint, 1));
								}
								
							}
							else {
								tiles[1] = tiles[0];
								wayPointCalc = 0;
								isCalculating = false;
							}
						}
					}
				}
				
			}
			
			
			
		}
	}
	public virtual  void stop (){

	}

	public virtual void Main () {
		
	}
}
