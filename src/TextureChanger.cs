/*
 * Animates a 16-tile sprite sheet on the face formed by vertices 4–7, then casts four short rays
 * from the object's origin across that face to detect neighbours. Each ray that hits a collider
 * not named fWater sets a flag, and the flags become a uv2 offset on the same four vertices. Every
 * other vertex gets (0,0) in both channels. The mesh must have at least eight vertices.
 */
using UnityEngine;

[System.Serializable]
public class TextureChanger : MonoBehaviour
{
	private int index;

	public int uvAnimationTileX = 4; 
	public int uvAnimationTileY = 4;
	public float framesPerSecond = 10;
	public Texture tex;
	private Mesh waterMesh ;
	private Vector2[] waterUV;
	private Vector2[] waterUV2;

	/// <summary>
	/// Holds one flag per probe direction; every frame overwrites all four, and they drive the uv2
	/// offset.
	/// </summary>
	private bool[] isTouches;

	public void Start(){
		isTouches = new bool[4];
		isTouches[0] = false;
		isTouches[1] = false;
		isTouches[2] = false;
		isTouches[3] = false;
			
		waterMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		waterUV = waterMesh.uv; 

		// Reading mesh.uv returns a new array, so waterUV2 is separate from waterUV.
		waterUV2 = waterMesh.uv;
		

		//initialize uv2
		for (int j = 0; j < waterUV.Length; j++) {
			waterUV2[j] = new Vector2(0, 0);
			if(j<4 || j> 7)waterUV2[j] = new Vector2(0, 0);
		}
		waterMesh.uv2 = waterUV2;
	}
	/// <summary>
	/// Each frame first advances the tile, then probes for neighbours and writes the result to uv2.
	/// </summary>
	public void Update () {
		// Calculate index
		index = (int)(Time.time * framesPerSecond);
		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);
		
	    // Size of every tile
		Vector2 size = new Vector2 (1,1);
		size.y = tex.height;
		size.x = tex.width;
	   
	    // split into horizontal and vertical index
	    int uIndex = index % uvAnimationTileX;
	    int vIndex = index / uvAnimationTileX;
	    
		// build offset
	    Vector2 offset = new Vector2 (0, 0);
		// Example: at 2.3 s and 10 frames per second the frame is 23, wrapped to 7, so column 3,
		// row 1, top-left (0.75, 0.75); the tile spans u 0.75–1.0, v 0.5–0.75.
		offset.y = 1.0f - vIndex * 0.25f;
	   	offset.x = uIndex * 0.25f;
		
		//Try to change block

		waterUV[6] = offset; //v1
		// Vertices 6 and 4 take the tile's top-left and top-right corners, and 5 and 7 take
		// bottom-left and bottom-right.
		offset.x = offset.x + 0.25f;
		waterUV[4] = offset;//v0
		offset.x = offset.x - 0.25f;
		offset.y = offset.y - 0.25f;
		waterUV[5] = offset;//v2
		offset.x = offset.x + 0.25f;
		waterUV[7] = offset;//v3
		
		// UV (0,0) on every vertex outside 4–7 means only that face shows the animated tile.
		for (int i = 0; i < waterUV.Length; i++) {
			if(i<4 || i> 7)waterUV[i] = new Vector2(0, 0);
		}

		waterMesh.uv = waterUV;

		//check if touches
		Vector3 pos = transform.position;  //fWater position
		Vector3[] vert = waterMesh.vertices;
		Vector3 dir;
		RaycastHit hit;
		
		
		//index 4, 6
		Vector3 v1 = (transform.TransformPoint(vert[4]) + transform.TransformPoint(vert[6]))/2;
		// World-space edge midpoints, 4–6 against 7–5, give a direction across the face from its
		// centre.
		Vector3 v2 = (transform.TransformPoint(vert[7]) + transform.TransformPoint(vert[5]))/2;
		Vector3 center = (v1 + v2)/2;
		//v1 should be over v2 in oder to orient

		dir = (v1 - center).normalized;
		// The nearest hit within 0.6 units decides: a collider named fWater, like a miss, clears
		// the flag.
		if ( Physics.Raycast(pos, dir , out hit, 0.6f)) { 
			if(hit.collider.name != "fWater" ){
				isTouches[0] = true;
			}else isTouches[0] = false;
		}else isTouches[0] = false;
		
		// The second probe points the opposite way, toward the 7–5 edge.
		v1 = (transform.TransformPoint(vert[7]) + transform.TransformPoint(vert[5]))/2;
		v2 = (transform.TransformPoint(vert[4]) + transform.TransformPoint(vert[6]))/2;
		center = (v1 + v2)/2;

		dir = (v1 - center).normalized;
		if ( Physics.Raycast(pos, dir , out hit, 0.6f)) { 
			if(hit.collider.name != "fWater" ){
				isTouches[1] = true;
			}else isTouches[1] = false;
		}else isTouches[1] = false;
		
		// The third and fourth probes use the 5–6 and 4–7 edge midpoints, the perpendicular pair.
		v1 = (transform.TransformPoint(vert[5]) + transform.TransformPoint(vert[6]))/2;
		v2 = (transform.TransformPoint(vert[7]) + transform.TransformPoint(vert[4]))/2;
		center = (v1 + v2)/2;
		
		dir = (v1 - center).normalized;
		if ( Physics.Raycast(pos, dir , out hit, 0.6f)) { 
			if(hit.collider.name != "fWater" ){
				isTouches[2] = true;
			}else isTouches[2] = false;
		}else isTouches[2] = false;

		v1 = (transform.TransformPoint(vert[4]) + transform.TransformPoint(vert[7]))/2;
		v2 = (transform.TransformPoint(vert[6]) + transform.TransformPoint(vert[5]))/2;
		center = (v1 + v2)/2;
		
		dir = (v1 - center).normalized;
		if ( Physics.Raycast(pos, dir , out hit, 0.6f)) { 
			if(hit.collider.name != "fWater" ){
				isTouches[3] = true;
			}else isTouches[3] = false;
		}else isTouches[3] = false;

		
		//initialize uv2
		Vector2 offset2 = new Vector2(0,0);
		
		// Flags 0 and 1 add 0.1 and 0.2 to v, and flags 2 and 3 add them to u, so each axis reads
		// 0, 0.1, 0.2 or 0.3 for none, first, second or both.
		if(isTouches[0]) offset2.y += 0.1f;
		if(isTouches[1]) offset2.y += 0.2f;
		if(isTouches[2]) offset2.x += 0.1f;
		if(isTouches[3]) offset2.x += 0.2f;
		
		// Vertices 4–7 share one uv2 offset; the rest stay at (0,0).
		for (int j = 0; j < waterUV.Length; j++) {
			waterUV2[j] = offset2;
			if(j<4 || j> 7)waterUV2[j] = new Vector2(0, 0);
		}
		waterMesh.uv2 = waterUV2;
		
	}
}
