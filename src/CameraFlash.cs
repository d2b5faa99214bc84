/*
 * Clones flashTex at start and hides its GUITexture; the Flash coroutine shows it, fades its alpha
 * to zero, then restores the saved alpha and hides it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class CameraFlash : MonoBehaviour
{
	public GameObject flashTex;
	private GUITexture flashImage;
	private float startAlpha;

	public void Start()
	{
		GameObject flashCopy = (GameObject)UnityEngine.Object.Instantiate(flashTex, flashTex.transform.position, Quaternion.identity);
		flashCopy.name = "FlashTex";
		flashImage = (GUITexture)flashCopy.GetComponent(typeof(GUITexture));
		flashImage.enabled = false;
		this.startAlpha = this.flashImage.color.a;
	}

	public IEnumerator Flash()
	{
		flashImage.enabled = true;

		while (flashImage.color.a > 0)
		{
			// Alpha falls one unit per second: from 0.5 it is gone in about half a second, and the
			// last step can end slightly below zero.
			float fadedAlpha = flashImage.color.a - 1 * Time.deltaTime;
			var fadingColor = flashImage.color;
			fadingColor.a = fadedAlpha;
			flashImage.color = fadingColor;

			yield return null;
		}

		// Restoring startAlpha lets the next Flash start from the same strength.
		var resetColor = flashImage.color;
		resetColor.a = startAlpha;
		flashImage.color = resetColor;

		flashImage.enabled = false;
	}
}
