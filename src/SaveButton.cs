/*
 * Runs a clickable GUI button that starts a game save, unless playback mode is on or a save is
 * already running. A click shows a texture, spins the loading icon and starts the save coroutine,
 * then refreshes the thumbnail after one second. CreatedTexture stops the spinner and moves the
 * snapshot texture, and SaveComplete hides the texture and clears the busy flag. Start must run
 * first, because it looks up every reference the other methods use.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SaveButton : MonoBehaviour
{
	private SaveAndLoadBuild save;
	private PlaybackMode playback;
	/// <summary>
	/// Stays true from the click until SaveComplete, so further clicks are ignored.
	/// </summary>
	private bool saveInProgress;
	private MoveSavedTexture moveTexture;
	private GameObject loadIcon;

	public virtual void Start()
	{
		save = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
		playback = (PlaybackMode)GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		moveTexture = (MoveSavedTexture)transform.Find("SaveTexture").gameObject.GetComponent(typeof(MoveSavedTexture));
		loadIcon = GameObject.FindGameObjectWithTag("LoadingIcon");
	}
	public virtual IEnumerator SaveAndShowLoadingIcon()
	{
		((LoadGUITexture)gameObject.GetComponent(typeof(LoadGUITexture))).SetTextureOn();
		((RotatableGuiItem)loadIcon.GetComponent(typeof(RotatableGuiItem))).enabled = true;
		// The save is not awaited; the thumbnail refresh follows a fixed one-second delay, however
		// long saving takes.
		StartCoroutine(save.SaveGame());
		yield return new WaitForSeconds(1.0f);
		((DisplayThumbnail)gameObject.GetComponent(typeof(DisplayThumbnail))).UpdateTexture();
	}
	public virtual IEnumerator CreatedTexture(Texture2D snapTex)
	{
		((RotatableGuiItem)loadIcon.GetComponent(typeof(RotatableGuiItem))).enabled = false;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(moveTexture.SetTextureAndMove(snapTex));
	}
	public virtual void SaveComplete()
	{
		((LoadGUITexture)gameObject.GetComponent(typeof(LoadGUITexture))).SetTextureOff();
		saveInProgress = false;
	}
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0) && gameObject.GetComponent<GUITexture>().HitTest(Input.mousePosition) && !playback.playbackOn && !saveInProgress)
		{
			// Set before starting the coroutine so no later click can start a second save.
			saveInProgress = true;
			StartCoroutine(SaveAndShowLoadingIcon());
		}
	}
}
