using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Vertex key used by FaceTouch.OnMouseDown to check that the two triangles of a tapped face
/// share a corner. Only the static getC is used, so this is not a component.
/// </summary>
[Serializable]
public class EaseSwing
{
	// Keys are taken on a grid of 1/1000 of a unit: far finer than the smallest distance between
	// two corners of a piece (the flat helper cube is 0.09 high), far coarser than float noise.
	private const float precision = 1000f;

	/// <summary>
	/// Returns a key for the world-space point c (a boxed Vector3, as held by a UnityScript
	/// Array): its coordinates rounded to the nearest 0.001. Coincident vertices give equal
	/// strings, so callers compare the results with == and != by value. The rounded values are
	/// whole numbers, so -0 and 0 give the same key.
	/// </summary>
	public static string getC(object c)
	{
		Vector3 p = (Vector3)c;
		long x = (long)Math.Round((double)p.x * precision);
		long y = (long)Math.Round((double)p.y * precision);
		long z = (long)Math.Round((double)p.z * precision);
		return x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture) + "," + z.ToString(CultureInfo.InvariantCulture);
	}
}
