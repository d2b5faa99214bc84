/*
 * Turns a tap on this GUI texture into a share request to the recorder manager. It also registers
 * EnterNatCorderShareMode with the parental control manager, so a passed gate starts recording and
 * a share playback. Start must run before either path, since it looks up all four scene objects by
 * name.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class NatCoderShareButton : MonoBehaviour
{
	public bool NatCorderShareOn;

	private GlobalVariables global;

	private NatcorderManager NatCorder;

	private PlaybackMode playBackMode;

	private ParentalControlManager parentalControl;

	public virtual void Start()
	{
		parentalControl = (ParentalControlManager)GameObject.Find("ParentalControlManager").GetComponent(typeof(ParentalControlManager));
		playBackMode = (PlaybackMode)GameObject.Find("Playback Mode").GetComponent(typeof(PlaybackMode));
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		NatCorder = (NatcorderManager)GameObject.Find("NatCorderManager").GetComponent(typeof(NatcorderManager));
		// The parental gate calls back into EnterNatCorderShareMode through this delegate, which
		// starts recording and a share playback.
		parentalControl.sendToInterrupt = new ParentalControlManager.interruptDelegate(this.EnterNatCorderShareMode);
	}

	public virtual void EnterNatCorderShareMode()
	{
		NatCorder.StartRecording();
		playBackMode.SharePlay();
	}

	public virtual void ClickedNatCorderShareButton()
	{
		NatCorder.OnShareButtonPressed();
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Refreshed from the recorder on every press, so a finished recording frees the button
			// again. A press is ignored while recording, with two or more touches, during the
			// tutorial, before the scene has loaded, or while a side touch or the parental gate is
			// active.
			NatCorderShareOn = NatCorder.recording;
			if (GetComponent<GUITexture>().HitTest(Input.mousePosition) && Input.touchCount < 2 && !global.sideTouched && !global.tutorialOn && !global.noPlay && global.isSceneLoaded && !parentalControl.OpenedParentalControl && !NatCorderShareOn)
			{
				NatCorderShareOn = true;
				ClickedNatCorderShareButton();
			}
		}
	}

	public virtual void Main()
	{
	}

	public NatCoderShareButton() : base()
	{
	}
}
