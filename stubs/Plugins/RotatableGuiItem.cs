// Stand-in for the community script RotatableGuiItem: the loading spinner. While enabled its angle
// turns with game time.
using UnityEngine;

public class RotatableGuiItem : MonoBehaviour
{
	public float angle;
	public float degreesPerSecond = 180;

	void Update()
	{
		angle = (angle + degreesPerSecond * Time.deltaTime) % 360;
	}
}
