/*
 * Drives a boat across the water tiles of the Build object one tile at a time and removes it when
 * its tile disappears. Update runs three flag-driven jobs: a one-second delay that records the
 * start position, an alive check every frame, and planning whenever isCalculating is false.
 * planStep moves wayPointCalc through its stages and drops back to stage 0 on any failed test.
 * moveTo slides the parent object to the chosen tile and then reopens planning.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System;

[Serializable]
public class MoveBoat : MonoBehaviour {
	private Vector3[] rayTable;
	private float[] rayDist;

	private int wayPointCalc;//0-initial;1-ray is true;2-plane orientation found;3-free path found
	/// <summary>
	/// Stays true for the whole of a moveTo, so no step is planned mid-move.
	/// </summary>
	private bool isCalculating;
	private bool isWait;
	private bool isAliveCheck;

	private GameObject build;
	private GameObject targetTile;
	private GameObject explosion;
	private Vector3 storeStartPos;
	private bool isFirstCheck;

	private GameObject currentBlock;
	private GameObject nextBlock;
	private GameObject[] tiles;

	private flurryInt flurryObj;
	/// <summary>
	/// Makes sure boatNo is decremented only once, even if both checkIfAlive and moveTo reach the
	/// destroy path.
	/// </summary>
	private bool isDeleting;

	// Use this for initialization
	public virtual void Start (){
		flurryObj = (flurryInt) GameObject.FindGameObjectWithTag("flurry").GetComponent("flurryInt");
		tiles = new GameObject[2];
		explosion = GameObject.FindGameObjectWithTag("Explosion");
		build = GameObject.FindGameObjectWithTag("Build");
		wayPointCalc = 0;
		isWait = true;
		isCalculating = true;
		isAliveCheck = false;
		isFirstCheck = true;


		// Eight horizontal probe directions that alternate diagonal and axis-aligned. rayDist
		// holds the matching lengths: 0.717 for diagonals, whose vectors are about 0.707 long, and
		// 0.51 for the unit axis vectors.
		rayTable = new Vector3[8];
		rayDist = new float[8];
		rayTable[0] = new Vector3(-0.5f,0,-0.5f);
		rayTable[1] = new Vector3(-1f,0,0);
		rayTable[2] = new Vector3(-0.5f,0,0.5f);
		rayTable[3] = new Vector3(0,0,1);
		rayTable[4] = new Vector3(0.5f,0,0.5f);
		rayTable[5] = new Vector3(1,0,0);
		rayTable[6] = new Vector3(0.5f,0,-0.5f);
		rayTable[7] = new Vector3(0,0,-1);
		rayDist[0] = 0.717f;
		rayDist[1] = 0.51f;
		rayDist[2] = 0.717f;
		rayDist[3] = 0.51f;
		rayDist[4] = 0.717f;
		rayDist[5] = 0.51f;
		rayDist[6] = 0.717f;
		rayDist[7] = 0.51f;
	}

	// Update is called once per frame
	public virtual void Update (){
		// waiting clears isWait on its first run, so the coroutine starts once per reset rather
		// than every frame.
		if(isWait){
			StartCoroutine(waiting());
		}
		if(!isCalculating){
			isCalculating = true;
			planStep();
		}
		if(isAliveCheck){
			isAliveCheck = false;
			checkIfAlive();
		}
	}

	public virtual IEnumerator waiting (){
		isWait = false;
		yield return new WaitForSeconds(1f);
		// The start position is kept in Build's local space, so resetPos restores it even if Build
		// has since moved or rotated.
		storeStartPos = this.build.transform.InverseTransformPoint(transform.parent.transform.position);
		isAliveCheck = true;
	}

	public virtual void resetPos (){
		transform.parent.transform.position = this.build.transform.TransformPoint(storeStartPos);
		wayPointCalc = 0;
		isAliveCheck = false;
		isCalculating = true;
		isFirstCheck = true;
		isWait = true;
	}

	public virtual void checkIfAlive (){

		RaycastHit hit = new RaycastHit();
		// The first downward hit fills both slots of tiles, so the boat counts as alive until a move
		// is planned.
		if(isFirstCheck){
			isFirstCheck = false;
			// If this ray finds no tile within 0.13 below the boat, tiles stays null and the check
			// below destroys the boat at once.
			if(Physics.Raycast(this.transform.position,new Vector3(0,-1,0),out hit,0.13f)){
				tiles[0] = hit.collider.gameObject;
				tiles[1] = hit.collider.gameObject;
				isCalculating=false;
			}
		}

		// A null in tiles means the tile under the boat, or the tile it is heading to, was destroyed.
		// The boat then explodes and is removed.
		if(this.tiles[0] == null ||this.tiles[1] == null){
			//do explosion
			Vector3 pointInCam = Camera.main.WorldToViewportPoint(transform.position);

			// The explosion plays only when the boat is inside the viewport, 0 to 1 on both axes;
			// the boat is removed either way.
			if(pointInCam.x >=0&&pointInCam.x <=1&&pointInCam.y >=0&&pointInCam.y <=1){
				explosion.transform.position = this.transform.position;
				((ParticleSystem)explosion.GetComponent("ParticleSystem")).Play();
			}
			if(!isDeleting){
				isDeleting = true;
				flurryObj.boatNo = flurryObj.boatNo - 1;
			}
			Destroy(this.transform.parent.gameObject);
		}else{


			Debug.Log("I am alive");
		}
		// Re-arms the check, so it runs every frame while the boat lives.
		isAliveCheck = true;
	}

	public virtual void planStep (){		
		Debug.Log("Starting to move");
		RaycastHit hit = new RaycastHit();
		int num = 0;
		Vector3 currentpos = Vector3.zero;
		Vector3 targetPos = Vector3.zero;
		// Stage 0 probes one random direction from 0.23 below the boat. A miss keeps the stage at
		// 0, and the next Update retries.
		if(this.wayPointCalc == 0){
			if(Physics.Raycast(this.transform.position,new Vector3(0,-1,0),out hit,0.13f)){
				tiles[0] = hit.collider.gameObject;
			}
			num = (int)Mathf.Floor(UnityEngine.Random.Range(0,8));
			currentpos = this.transform.position;
			currentpos.y -= 0.23f;
			Debug.Log(currentpos);
			if(Physics.Raycast(currentpos,rayTable[num],out hit,rayDist[num])){
				targetTile = hit.collider.gameObject;
				// Because the target is held in tiles[1], destroying it also triggers
				// checkIfAlive. Each rejection below resets tiles[1] to the current tile.
				tiles[1] = targetTile;
				this.wayPointCalc = 1;
			}else{
				isCalculating = false;
			}
			


		}

		if(this.wayPointCalc == 1){
			Debug.Log("checking if tile is a plane or cube");
			if(targetTile.name != "fWater"){
				Debug.Log("Cannot move to that block");
				tiles[1] = tiles[0];
				wayPointCalc = 0;
				isCalculating = false;

			}else{
				wayPointCalc = 2;
			}
		}

		if(this.wayPointCalc == 2){
			Debug.Log("Checking if the orientation is right if it is a plane");
			Mesh mesh = ((MeshFilter)targetTile.GetComponent("MeshFilter")).mesh;
			UnityScript.Lang.Array vertArray = new UnityScript.Lang.Array();
			
			// Keeps vertices whose normal, expressed in Build's space, points straight up. At
			// least four of them are needed below.
			for(int i=0;i<mesh.normals.Length;i++){
				if(build.transform.InverseTransformDirection(targetTile.transform.TransformDirection(mesh.normals[i]) )== new Vector3(0,1,0)){
					vertArray.Add(mesh.vertices[i]);
				}
			}
			Vector3 pos0 =(Vector3)vertArray[0];
			Vector3 pos1 =(Vector3)vertArray[1];
			Vector3 pos2 =(Vector3)vertArray[2];
			Vector3 pos3 =(Vector3)vertArray[3];
			targetPos = new Vector3(0, 0, 0);
			
			// Corners 1.414 apart lie on a diagonal, so their midpoint is the face centre. For
			// example, pos0 (-0.5,0,-0.5) and pos3 (0.5,0,0.5) give targetPos (0,0,0).
			if(Mathf.Abs(Vector3.Magnitude(pos0-pos1)-1.414f)<0.01f)
				targetPos = (pos0+pos1)*0.5f;
			
			if(Mathf.Abs(Vector3.Magnitude(pos0-pos2)-1.414f)<0.01f)
				targetPos = (pos0+pos2)*0.5f;
			
			if(Mathf.Abs(Vector3.Magnitude(pos0-pos3)-1.414f)<0.01f)
				targetPos = (pos0+pos3)*0.5f;

			Debug.Log(Vector3.Magnitude(pos0-pos1)+" "+Vector3.Magnitude(pos0-pos2)+" "+Vector3.Magnitude(pos0-pos3));
			// Any pair of top vertices closer than 0.3 counts as a wrongly oriented face, and the
			// step is retried.
			if(Vector3.Magnitude(pos0-pos1) <0.3f || Vector3.Magnitude(pos0-pos2) <0.3f || Vector3.Magnitude(pos0-pos3) <0.3f){
				Debug.Log("The planes orientation is wrong");
				tiles[1] = tiles[0];
				wayPointCalc = 0;
				isCalculating = false;
			}else{
				this.wayPointCalc=3;
			}
		}
		if(this.wayPointCalc == 3){
			Debug.Log("Checking for obstacles above");
			// Casts 0.4 upward from just below the face centre, so anything resting on the tile
			// blocks the move.
			Vector3 checkpos = targetTile.transform.TransformPoint(targetPos);
			checkpos.y -= 0.02f;
			if(Physics.Raycast(checkpos,new Vector3(0,1,0),0.4f)){
				Debug.Log("Top is blocked.Cannot move.");
				tiles[1] = tiles[0];
				wayPointCalc = 0;
				isCalculating = false;

			}else{
				StartCoroutine(moveTo(targetTile.transform.TransformPoint(targetPos)));
			}		
			
			
		}
	}

	/// <summary>
	/// Moves 0.02 per frame in Build's space toward a point 0.5 above the face centre, so a 1-unit
	/// trip takes 50 frames. The move stops early if the target tile is destroyed.
	/// </summary>
	public virtual IEnumerator moveTo (Vector3 pos){
		Vector3 endPos = this.build.transform.InverseTransformPoint(pos);
		endPos.y += 0.5f;
		float param = 0;
		Vector3 startPos = this.build.transform.InverseTransformPoint(transform.parent.transform.position);
		while(param < Vector3.Magnitude(startPos-endPos) && targetTile != null){

			param +=0.02f;
			transform.parent.transform.position = this.build.transform.TransformPoint(startPos +param*(endPos-startPos).normalized);
			transform.parent.transform.right = this.build.transform.TransformDirection(-(endPos-startPos).normalized);
			yield return null;
		}
		if(targetTile == null){
			Vector3 pointInCam = Camera.main.WorldToViewportPoint(transform.position);
			
			if(pointInCam.x >=0&&pointInCam.x <=1&&pointInCam.y >=0&&pointInCam.y <=1){
				explosion.transform.position = this.transform.position;
				((ParticleSystem)explosion.GetComponent("ParticleSystem")).Play();
			}
			if(!isDeleting){
				isDeleting = true;
				flurryObj.boatNo = flurryObj.boatNo - 1;
			}
			Destroy(this.transform.parent.gameObject);
		}else
			transform.parent.transform.position = new Vector3(targetTile.transform.position.x,transform.parent.transform.position.y,targetTile.transform.position.z);
		
		//snap it to centre of the tile
		
		isCalculating = false;
		
		wayPointCalc = 0;
	}
}
