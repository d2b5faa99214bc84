// Stand-in for Unity's sample rain script RainsplashManager: the area size and height of the splash
// boxes and the pre-generated splash mesh they share (a flat quad per splash, placed at random).
using UnityEngine;

public class RainsplashManager : MonoBehaviour
{
	public int numberOfParticles = 700;
	public float areaSize = 40.0f;
	public float areaHeight = 15.0f;
	public float fallingSpeed = 23.0f;
	public float flakeWidth = 0.1f;
	public float flakeHeight = 0.1f;
	Mesh mesh;

	public Mesh GetPreGennedMesh()
	{
		if (mesh != null) return mesh;
		var v = new Vector3[numberOfParticles * 4];
		var t = new int[numberOfParticles * 6];
		for (int i = 0; i < numberOfParticles; i++)
		{
			var p = new Vector3(Random.Range(-areaSize, areaSize) * 0.5f, 0, Random.Range(-areaSize, areaSize) * 0.5f);
			v[i * 4] = p; v[i * 4 + 1] = p + new Vector3(flakeWidth, 0, 0); v[i * 4 + 2] = p + new Vector3(0, flakeHeight, 0); v[i * 4 + 3] = p + new Vector3(flakeWidth, flakeHeight, 0);
			int[] q = { 0, 2, 3, 0, 3, 1 };
			for (int k = 0; k < 6; k++) t[i * 6 + k] = i * 4 + q[k];
		}
		mesh = new Mesh { name = "RainsplashMesh", vertices = v, triangles = t };
		return mesh;
	}
}
