/*
 * Holds shared UI and editing state in public fields. Awake finds three button components by tag
 * for the two coroutines that disable and re-enable them. Update clears six input-block flags
 * after a quiet period, and the camera limit is pushed to both zoom components.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript;


#pragma warning disable 109, 1591

[Serializable]
public class GlobalVariables : MonoBehaviour 
{
	public GlobalVariables () {
		isAnimatedObjMove = true;
		currentColor = "Red";
		maxCamSize = 20;
		offS = Vector3.zero;
	}
	
	 /// <summary>
	 /// Objects tagged NewButton, PlaybackMode and HelpButton must exist when Awake runs.
	 /// </summary>
	 public virtual void Awake () {
		animObjOffset = Vector3.zero;
		isTiger = false;
		QualitySettings.SetQualityLevel(3, true);
		rb = ((RestartBuild)(GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild))));
		pm = ((PlaybackMode)(GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode))));
		hb = ((HelpButton)(GameObject.FindGameObjectWithTag("HelpButton").GetComponent(typeof(HelpButton))));
		spawnBlock = true;
	}
	 /// <summary>
	 /// Any change to newCouter restarts a 0.5 s window; a change at t = 10.0 keeps the flags until
	 /// the first frame after t = 10.5.
	 /// </summary>
	 public virtual void Update () {
		if (newCouter != oldCouter)
		{
			delay = Time.time;
		}
		oldCouter = newCouter;
		if (!((Time.time - delay) <= 0.5f))
		{
			noDel = false;
			noPlay = false;
			noColSel = false;
			noHelp = false;
			noSave = false;
			noMenu = false;
		}
	}
	 public virtual void SetMaxCamSize () {
		((RightClickZoom)(GetComponent(typeof(RightClickZoom)))).SetMaxSize(((int)(maxCamSize)));
		((PinchZoom)(GetComponent(typeof(PinchZoom)))).SetMaxSize(((int)(maxCamSize)));
	}
	 /// <summary>
	 /// Raises the limit only while it is below 19.5, so from the initial 20 it never changes; the
	 /// limit is always reapplied, truncated to int.
	 /// </summary>
	 public virtual void IncreaseMaxCamSize () {
		if (!(maxCamSize >= 19.5f))
		{
			maxCamSize+= 1;
		}
		SetMaxCamSize();
	}
	 public virtual void SetCurrentColor ( string pColor ) {
		currentColor = pColor;
	}
	 public virtual string GetCurrentColor () {
		return currentColor;
	}
	 public virtual IEnumerator DisableUIButtons () {
		yield return null;
		rb.enabled = false;
		pm.enabled = false;
		hb.enabled = false;
	}
	 /// <summary>
	 /// Help and restart come back at once and playback one second later; both methods run only
	 /// when started as coroutines, and disabling waits one frame first.
	 /// </summary>
	 public virtual IEnumerator EnableUIButtons () {
		rb.enabled = true;
		hb.enabled = true;
		yield return new WaitForSeconds(1);
		pm.enabled = true;
	}
	 public virtual void Main () {}
	public bool sideTouched;
	public bool gridOn;
	public bool spawnBlock;
	public bool animObjSpawn;
	public bool tutorialOn;
	public bool finishedTutorial;
	public bool noWindow;
	public bool noDel;
	public bool noPlay;
	public bool noColSel;
	public bool noHelp;
	public bool noHelpWindow;
	public bool noSave;
	public bool noSaveWindow;
	public bool noMenu;
	public bool noMenuWindow;
	public bool isSceneLoaded;
	public bool isdeleting;
	public bool isAnimatedObjMove;
	public bool isLoadingUi;
	public UnityEngine.Vector3 animObjOffset;
	public int oldCouter;
	public int newCouter;
	private float delay;
	private string currentColor;
	public float maxCamSize;
	public UnityEngine.Vector3 offS;
	
	private RestartBuild rb;
	private PlaybackMode pm;
	private HelpButton hb;
	
	public bool isTiger;
	public int tigerNumber;
}
