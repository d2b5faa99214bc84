/*
 * At start, finds the camera tagged renCam and passes it to texurify. That method sets the
 * camera's target texture to the active RenderTexture and returns a new 500x500 texture.
 */
using UnityEngine;
	[System.Serializable]
	public class renderTest : MonoBehaviour
	{
		private Camera c;
		// Use this for initialization
		void Start ()
		{
			c = (Camera) GameObject.FindGameObjectWithTag ("renCam").GetComponent ("Camera");
			Texture2D tex = texurify(c);
		}

		void Update()
		{
	
		}

		public Texture2D texurify (Camera cam)
		{
			var prev = RenderTexture.active;
			cam.targetTexture = RenderTexture.active;
			return new Texture2D(500,500);
		}
	}
