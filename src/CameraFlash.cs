using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class CameraFlash : MonoBehaviour
{
	public GameObject flashTex;
	private GUITexture trollImage;
	private float startAlpha;

	public void Start()
	{
		// The copy is what gets faded and hidden, so the prefab asset in flashTex is never
		// changed.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(flashTex, flashTex.transform.position, Quaternion.identity);
		gameObject.name = "FlashTex";
		trollImage = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		trollImage.enabled = false;
		// Captured once so every flash starts from the same opacity and not from the faded value.
		this.startAlpha = this.trollImage.color.a;
	}

	public IEnumerator Flash()
	{
		trollImage.enabled = true;

		// Fades one alpha unit per second, so a flash starting at 0.5 lasts about half a second.
		while (trollImage.color.a > 0)
		{
			float fadedAlpha = trollImage.color.a - 1 * Time.deltaTime;
			var fadingColor = trollImage.color;
			fadingColor.a = fadedAlpha;
			Color fadedColor = fadingColor;
			trollImage.color = fadedColor;

			yield return null;
		}

		// Restores the starting alpha before hiding so the next Flash call is visible again.
		float resetAlpha = startAlpha;
		var resetColor = trollImage.color;
		resetColor.a = resetAlpha;
		Color restoredColor = resetColor;
		trollImage.color = restoredColor;

		trollImage.enabled = false;
	}
}
