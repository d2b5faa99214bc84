/*
 * Plays a sprite-sheet animation by moving the four UVs of this object's mesh onto one tile each
 * frame. Start must run first, because it caches the mesh and its UV array.
 */
using UnityEngine;

[System.Serializable]
public class AnimObjTextureChanger : MonoBehaviour {

	public int uvAnimationTileX = 7;
	public int uvAnimationTileY = 7;
	public float framesPerSecond = 10;

	private int index=0;
	private Mesh              animObjMesh;
	private Vector2[]         animObjUV;
	public int flyDir=0;
	// Use this for initialization
	public virtual void Start () {

		animObjMesh    = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		animObjUV      = animObjMesh.uv;
	}
	
	// Update is called once per frame
	public virtual void Update () {

		index = (int)(Time.time * framesPerSecond);

		// loop
		index = index % 11;

		if(flyDir==0)
		{
			index += 11;
		}

		Vector2 offset = Vector2.zero;

		// Example: at 1.5 s and 10 fps, index is 15, wraps to 4, then becomes 15 when flyDir is 0,
		// so u = 1 and v = 2 on a 7-wide grid.
		int u = index % uvAnimationTileX;
		int v = index / uvAnimationTileX;

		// Size of every tile
		offset.y = 1.0f - v * 0.140625f;
		offset.x = u * 0.140625f;

		// UV 2 gets the tile's top-left corner, 0 top-right, 1 bottom-left and 3 bottom-right.
		animObjUV[2] = offset;
		
		offset.x = offset.x + 0.140625f;
		
		animObjUV[0] = offset;
				
		offset.x = offset.x - 0.140625f;
		offset.y = offset.y - 0.140625f;
				
		animObjUV[1] = offset;

		offset.x = offset.x + 0.140625f;
		
		animObjUV[3] = offset;


		animObjMesh.uv = animObjUV;
	}
	
	public virtual void Main (){}
}
