/*
 * Sets the object's x and y scale from 5 down to 1 as percent goes from 0 to 20, clamped outside
 * that range.
 */
using UnityEngine;

[System.Serializable]
public class ZoomBG : MonoBehaviour
{
	private bool adjustScale;
	private int dir = -1;
	private float maxSize = 5.0f;
	private float minSize = 1.0f;
	public void Start () {

	}
	public void Zoom( float percent )
	{
		// Example: percent 10 gives 5 - 4 × 0.5 = 3; percent 30 gives -1, clamped to 1.
		float result = maxSize - (maxSize - minSize) * ( percent / 20 );
		float adjustSize = Mathf.Clamp(result, minSize, maxSize);
		Vector3 scale = transform.localScale;
		scale.x = scale.y = adjustSize;
		transform.localScale = scale;
	}
	public void StopZoom()
	{
		adjustScale = false;
	}
}
