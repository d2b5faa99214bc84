/*
 * Remaps a mesh's UVs onto one tile of a 4-by-4 texture atlas, picked by an index that is set
 * directly or drawn at random.
 */
using UnityEngine;

[System.Serializable]
public class SwitchPatterns : MonoBehaviour
{
	private Vector2[] uvs;
	private Mesh mesh;

	private bool isFirst;
	private MeshFilter mf;
	private int index;

	public void Awake()
	{
		isFirst = true;

		// Without a MeshFilter the mesh stays unset, and switchTex would then fail.
		mf = (MeshFilter)GetComponent(typeof(MeshFilter)); 
		
		if(mf != null)
		{
			mesh = mf.mesh;
			uvs = mesh.uv;
		}

	}

	public void Update()
	{

	}

	public void randInd()
	{
		// The integer overload returns 0 through 5, so only the first six tiles can be drawn.
		index = (int)Mathf.Floor(Random.Range(0, 6));
		
	}
	public void setIndex(int i){ index = i; }
	public int getIndex() {return index;}

	public void switchTex()
	{
			//get mesh and uv
			mesh = mf.mesh;
			// This reads the current UVs, so a second call maps inside the tile that the first
			// call chose.
			uvs = mesh.uv; 
		
			//change uv
			float rem = 1.0f / 4.0f;
			// Example: index 5 gives column 1 and row 1, so u spans 0.25–0.5 and v spans 0.5–0.75,
			// with rows counted down from the top.
			int a = index % 4;
			int b = index / 4;
			float at = a;
			float bt = b;
			
			float t = 1 - bt * rem;
			float bottom = t - rem;
			float l = at * rem;
			float r = l + rem;
			
			//uv mapping
			for(int i = 0; i < uvs.Length; ++i )
			{
				uvs[i].x = uvs[i].x  * (r - l) + l;
				uvs[i].y = uvs[i].y  * (t - bottom) + bottom;
			}
			
			//reset mesh
			mesh.uv = uvs;
	}
}
