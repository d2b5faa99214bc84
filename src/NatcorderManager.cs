using System;
using UnityEngine;

/// <summary>
/// Records the screen while a share playback runs and hands the clip to the share sheet. The
/// recorder and the share sheet are device plugins (VideoRecorder, ShareSheet).
/// </summary>
[Serializable]
public class NatcorderManager : MonoBehaviour
{
	public bool recording;

	private VideoRecorder recorder;

	private ParentalControlManager parentalControl;

	public virtual void Start()
	{
		parentalControl = (ParentalControlManager)GameObject.Find("ParentalControlManager").GetComponent(typeof(ParentalControlManager));
	}

	/// <summary>A share asks the parent first; the gate starts the recording through its delegate.</summary>
	public virtual void OnShareButtonPressed()
	{
		parentalControl.OpenParentalControl();
	}

	public virtual void StartRecording()
	{
		if (recording)
			return;
		recording = true;
		recorder = new VideoRecorder(Screen.width, Screen.height);
	}

	public virtual void Update()
	{
		if (recording)
			recorder.CommitFrame(Time.time);
	}

	public virtual void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		string clip = recorder.Finish(Application.persistentDataPath);
		recorder = null;
		parentalControl.shareClicked = false;
		ShareSheet.Share(clip);
	}
}
