/*
 * Plays a splash sequence: the GUITexture is scaled to the screen aspect, a logo from Resources
 * replaces it after two seconds at unit scale, and two seconds later the Menu level loads.
 */
using UnityEngine;
using System.Collections;

	[System.Serializable]
	public class RemoveSplash : MonoBehaviour
	{
		public Texture2D bloxLogo;

		IEnumerator Start () {
			int width = Screen.width;
			int height = Screen.height;

			float aspectRatio = (float)width / (float)height;

			bloxLogo = (Texture2D) Resources.Load("Blox_Screen/Widescreen_Loading_Screen_Blox3D", typeof(Texture2D));

			// Height is multiplied by width/height so the image keeps its shape, e.g. 1920x1080
			// gives a y scale of about 1.24.
			transform.localScale = new Vector3(0.7f, 0.7f* aspectRatio, 1);

			yield return new WaitForSeconds (2);
			((GUITexture)GetComponent(typeof(GUITexture))).texture = bloxLogo;
			transform.localScale = new Vector3(1, 1, 1);
			

			yield return new WaitForSeconds (2);
			Application.LoadLevel("Menu");
}
	}
