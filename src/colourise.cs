using UnityEngine;

[System.Serializable]
public class colourise : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
		Mesh mesh  = (Mesh) GetComponent<MeshFilter>().mesh;
		Vector2[] uvMap = mesh.uv;
		for(int i=0;i<uvMap.Length;i++){
			uvMap[i] = new Vector2(0.5f,0.5f);
		}
		mesh.uv2 = uvMap;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Main (){}
}
