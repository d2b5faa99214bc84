/*
 * Drives a door Animator's "Rot" state. openDoor enters it from "Start" through isStartRot, or
 * replays it forward once it has run back below zero. Update reverses it from time 1 once it
 * passes 2, and isEnter turns true past 1 and false below 0.
 */
using UnityEngine;

public class DoorControl : MonoBehaviour
{
	private Animator animator;
	private bool isUpd;
	public bool isEnter;
	
	public DoorControl()
	{
	}
	
	public void Start()
	{
	}
	
	public void Update()
	{
		this.animator = (Animator)base.GetComponent("Animator");
		// Normalized time above 1 means the state has played past its end.
		if (this.animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.Rot"))
		{
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
				this.isEnter = true;
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0f)
				this.isEnter = false;
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 2f)
			{
				// Speed -1 from time 1 plays the rotation backward toward 0.
				this.animator.speed = -1f;
				this.animator.Play(Animator.StringToHash("Base Layer.Rot"), -1, 1f);
			}
		}
	}
	 
	public void openDoor()
	{
		this.animator = (Animator)base.GetComponent("Animator");
		// Cleared on each call so the transition flag is set only while in "Start".
		this.animator.SetBool("isStartRot", false);
		AnimatorStateInfo animatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
		if (animatorStateInfo.nameHash == Animator.StringToHash("Base Layer.Start"))
			this.animator.SetBool("isStartRot", true);
		if (animatorStateInfo.nameHash == Animator.StringToHash("Base Layer.Rot"))
		{
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0f)
			{
				this.animator.speed = 1f;
				this.animator.Play(Animator.StringToHash("Base Layer.Rot"), -1, 0f);
			}
		}
	}
}
