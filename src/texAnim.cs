/*
 * Logs the first four UVs of the object's mesh every frame; the mesh needs at least four vertices.
 */
using UnityEngine;

[System.Serializable]
public class texAnim : MonoBehaviour
{
	public void Start () {

	}

	public void Update () {
		Debug.Log(((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.uv[0]);
		Debug.Log(((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.uv[1]);
		Debug.Log(((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.uv[2]);

		Debug.Log(((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.uv[3]);
	}
}
