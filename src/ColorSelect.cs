/*
 * Turns a tap on a colour-swatch texture into a block colour. Start caches the shared objects,
 * lists 24 swatch centres in normalised texture space as three rows of eight, and places the
 * picker at the location saved in BlockType. On a press, OnGUI snaps the touch to the nearest
 * swatch, passes its halved colour and its location to BlockType and moves the picker there; on
 * the matching release it reports the swatch code to the flurryInt object. isTouched links each
 * press to its release.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorSelect : MonoBehaviour
{
	private BlockType blcks;
	private GameObject picker;
	private Vector2[] colourLocations;
	private flurryInt flurryObj;
	private int swatchRow;
	private int swatchColumn;
	private bool isTouched;
	private GlobalVariables global;
	private PlaybackMode playback;
	private Vector2 pickerLoc = new Vector2(0.405f, 0.112f);

	public void Start()
	{
		pickerLoc.x = 0.74f;
		pickerLoc.y = 0.1228f;
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		isTouched = false;
		flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		colourLocations = new Vector2[24];
		// Index i maps to row i / 8 and column i % 8; row 0 has the largest y because texture
		// coordinates start at the bottom left.
		colourLocations[0] = new Vector2((float)0.09, (float)0.77);
		colourLocations[1] = new Vector2((float)0.207, (float)0.77);
		colourLocations[2] = new Vector2((float)0.321, (float)0.77);
		colourLocations[3] = new Vector2((float)0.435, (float)0.77);
		colourLocations[4] = new Vector2((float)0.548, (float)0.77);
		colourLocations[5] = new Vector2((float)0.666, (float)0.77);
		colourLocations[6] = new Vector2((float)0.779, (float)0.77);
		colourLocations[7] = new Vector2((float)0.897, (float)0.77);
		colourLocations[8] = new Vector2((float)0.09, (float)0.504);
		colourLocations[9] = new Vector2((float)0.207, (float)0.504);
		colourLocations[10] = new Vector2((float)0.321, (float)0.504);
		colourLocations[11] = new Vector2((float)0.435, (float)0.504);
		colourLocations[12] = new Vector2((float)0.548, (float)0.504);
		colourLocations[13] = new Vector2((float)0.666, (float)0.504);
		colourLocations[14] = new Vector2((float)0.779, (float)0.504);
		colourLocations[15] = new Vector2((float)0.897, (float)0.504);
		colourLocations[16] = new Vector2((float)0.09, (float)0.248);
		colourLocations[17] = new Vector2((float)0.207, (float)0.248);
		colourLocations[18] = new Vector2((float)0.321, (float)0.248);
		colourLocations[19] = new Vector2((float)0.435, (float)0.248);
		colourLocations[20] = new Vector2((float)0.548, (float)0.248);
		colourLocations[21] = new Vector2((float)0.666, (float)0.248);
		colourLocations[22] = new Vector2((float)0.779, (float)0.248);
		colourLocations[23] = new Vector2((float)0.897, (float)0.248);
		blcks = (BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType));
		picker = GameObject.FindGameObjectWithTag("picker");
		// x and y are copied one at a time from BlockType's saved location, keeping the picker's
		// z.
		float startX = blcks.pickerLoc.x;
		Vector3 startPosX = picker.transform.position;
		startPosX.x = startX;
		picker.transform.position = startPosX;
		float startY = blcks.pickerLoc.y;
		Vector3 startPosY = picker.transform.position;
		startPosY.y = startY;
		picker.transform.position = startPosY;
		playback = (PlaybackMode)GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
	}

	public void Update()
	{
	}

	public void OnGUI()
	{
		Rect R = ((GUITexture)GetComponent(typeof(GUITexture))).GetScreenRect();
		Texture2D T = (Texture2D)((GUITexture)GetComponent(typeof(GUITexture))).texture;
		int posX = default(int);
		int posY = default(int);
		float xx = default(float);
		float yy = default(float);
		Color col = default(Color);
		Vector2 Pos = default(Vector2);
		Vector2 closest = Vector2.zero;
		// Starts far above any possible distance, so the first swatch always becomes the first
		// candidate.
		float closestDist = (float)1000000.0;
		string textureNumStr = null;
		if (Input.GetMouseButtonDown(0) && ((GUITexture)GetComponent(typeof(GUITexture))).HitTest(Input.mousePosition) && !global.tutorialOn && !this.playback.playbackOn)
		{
			isTouched = true;
			// Maps the touch into texture pixels: with R.xMin 100, width 400, a 512-wide texture
			// and mouse x 300, posX is 256 and xx becomes 0.5.
			posX = (int)((Input.mousePosition.x - R.xMin) / R.width * T.width);
			posY = (int)((Input.mousePosition.y - R.yMin) / R.height * T.height);
			xx = (float)posX;
			xx /= T.width;
			yy = (float)posY;
			yy /= T.height;
			Pos = new Vector2(xx, yy);
			for (int i = 0; i < colourLocations.Length; i++)
			{
				// Replacing only on a strictly smaller distance keeps the lower index on ties.
				if (!(Vector2.Distance(Pos, colourLocations[i]) >= closestDist))
				{
					closestDist = Vector2.Distance(Pos, colourLocations[i]);
					closest = colourLocations[i];
					// For i of 13, row is 1 and column is 6, reported later as 6b.
					swatchRow = i / 8;
					swatchColumn = i % 8 + 1;
				}
			}
			// The colour is read at the swatch centre rather than the touch point, then scaled by
			// 0.5 in all four channels including alpha; GetPixel needs a readable texture.
			col = T.GetPixel((int)(closest.x * T.width), (int)(closest.y * T.height));
			col *= (float)0.5;
			this.blcks.setColor(col);
			this.blcks.setColor(closest);
			// Converts the swatch centre to a screen fraction: with R.xMin 100, width 400, x 0.435
			// and a 1000-pixel screen, the picker goes to 0.274.
			float picXpos = (R.xMin + closest.x * R.width) / Screen.width;
			Vector3 pickerPosX = picker.transform.position;
			pickerPosX.x = picXpos;
			picker.transform.position = pickerPosX;
			float picYpos = (R.yMin + closest.y * R.height) / Screen.height;
			Vector3 pickerPosY = picker.transform.position;
			pickerPosY.y = picYpos;
			picker.transform.position = pickerPosY;
		}
		// A release counts only after a press accepted above; a release outside the texture leaves
		// isTouched set for the next one.
		if (Input.GetMouseButtonUp(0) && ((GUITexture)GetComponent(typeof(GUITexture))).HitTest(Input.mousePosition) && !global.tutorialOn && this.isTouched)
		{
			isTouched = false;
			switch (swatchRow)
			{
				case 0:
					{
						textureNumStr = swatchColumn.ToString() + "a";
						flurryObj.incCol(textureNumStr);
						break;
					}
				case 1:
					{
						textureNumStr = swatchColumn.ToString() + "b";
						flurryObj.incCol(textureNumStr);
						break;
					}
				case 2:
					{
						textureNumStr = swatchColumn.ToString() + "c";
						flurryObj.incCol(textureNumStr);
						break;
					}
				// swatchRow only takes 0 to 2 with 24 swatches, so this branch is never reached.
				default:
					{
						break;
					}
			}
		}
	}
}
