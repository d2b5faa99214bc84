/*
 * Shows the current save slot's thumbnail on the "LoadButton" GUI texture. UpdateTexture reads a
 * base64 image stored under "<slot> Grid Image"; with none it shows the New_Build resource and
 * ends the save. Otherwise it decodes the image; the first time it is shown at once, later ones go
 * to SaveButton.CreatedTexture.
 */
using UnityEngine;
using System;

public class DisplayThumbnail : MonoBehaviour 
{


	GUITexture tex;
	int slot = 1;
	SaveAndLoadBuild saveLoad;
	Texture2D newTexture;
	bool onStart = true;
	void Start()
	{
		saveLoad = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));

		tex = (GUITexture)GameObject.FindGameObjectWithTag("LoadButton").GetComponent(typeof(GUITexture));
		UpdateTexture();
	}
	public void UpdateTexture()
	{
		slot = saveLoad.GetCurrentSlot();
		string imageString = PlayerPrefs.GetString(slot+" Grid Image");
		// An unset key returns an empty string, meaning this slot has no saved thumbnail.
		if(imageString == string.Empty)
		{
			print("Loading from Resources " + slot);
			tex.texture =  (Texture2D) Resources.Load("New_Build",typeof(Texture2D));
			// No thumbnail flies to the load button, so the save ends here.
			GetComponent<SaveButton>().SaveComplete();
		}
		else
		{
			byte[] b64_bytes = Convert.FromBase64String(imageString);
			// LoadImage replaces this size with the decoded image's own dimensions.
			newTexture= new Texture2D(Screen.width/2,Screen.height/2);
			newTexture.LoadImage(b64_bytes);
			if(onStart)
			{
				ShowTexture();
				onStart = false;
			}
			else
				MoveTexture();
		}

	}
	public void MoveTexture()
	{
		  StartCoroutine(GetComponent<SaveButton>().CreatedTexture(newTexture));

	}
	public void ShowTexture()
	{
		tex.texture = newTexture; //load the image here
		GetComponent<SaveButton>().SaveComplete();
	}
	
}
