using UnityEngine;

[System.Serializable]
public class UvSwitcher : MonoBehaviour
{
	private Vector2[] uvs;
	private Vector2 offset;
	private Mesh mesh;
	public void Start () {
	}

	public void Update () {
	}

	public void switchUV()
	{
			//get mesh and uv
			mesh =  ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
			uvs = mesh.uv; 
		
			//name
			string name = this.name;
			
			//set offset
			if(name == "Cube")
			{
				offset.x = 0; offset.y = 2.0f;
			}
			
			//change uv
			for(int i = 0; i < uvs.Length; ++i )
			{
				// Squeezes the uv into one cell of a 3x3 grid; offset (0,2) gives the top-left
				// cell.
				uvs[i].x = uvs[i].x / 3 + offset.x / 3;
				uvs[i].y = uvs[i].y / 3 + offset.y / 3;
			}
			
			//reset mesh
			mesh.uv = uvs;
	}

	public void switchUV2(Vector2 val)
	{
			//get mesh and uv
			mesh =  ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
			uvs = mesh.uv; 
		
			//change uv
			for(int i = 0; i < uvs.Length; ++i )
			{
				// Every vertex gets the same uv2 value.
				uvs[i] = val;
				
			}
			
			//reset mesh
			mesh.uv2 = uvs;
	}
}
