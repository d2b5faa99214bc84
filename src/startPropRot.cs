/*
 * Moves an Animator among Start, Rot, Run and Idle by setting transition bools. changeState maps
 * 0, 1 and 2 to Rot, Run and Idle. Each change method reads the current base-layer state and sets
 * only the bool leading from it to the target. changeToRun clears all six bools in every case,
 * while changeToRot and changeToIdle clear them only when a transition applies. startRot acts only
 * in the Start state.
 */
using UnityEngine;

[System.Serializable]
public class startPropRot : MonoBehaviour
{
	private Animator animator;
	public bool isSt = false;
	public void Start () {
	}

	public void Update () {
	}

	public void startRot(){
		//get animator
		animator = (Animator)GetComponent("Animator");
		// Compares hashes of full state paths; only the Start state of layer 0 sets isStartRot.
		if (animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.Start")) animator.SetBool("isStartRot",true);
	}

	public void changeState(int state){
		// Any other value of state does nothing.
		if(state == 0) changeToRot();
		else if( state == 1) changeToRun();
		else if( state == 2) changeToIdle();

	}
	public void changeToRun(){
		// Fetches the Animator on each call, so no earlier startRot call is needed.
		animator = (Animator)GetComponent("Animator");
		AnimatorStateInfo currAnimState = animator.GetCurrentAnimatorStateInfo (0);
		
		// Clearing all six leaves at most one transition bool true; isStartRot is not touched.
		animator.SetBool("isRotRun",false);
		animator.SetBool("isRunRot",false);
		animator.SetBool("isRotIdle",false);
		animator.SetBool("isIdleRot",false);
		animator.SetBool("isRunIdle",false);
		animator.SetBool("isIdleRun",false);
		

		// From Rot sets isRotRun, from Idle sets isIdleRun; from Run or Start only the clearing
		// happens.
		if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Rot")) animator.SetBool("isRotRun",true);
		else if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Idle")) animator.SetBool("isIdleRun",true);

	}

	public void changeToRot(){
		animator = (Animator)GetComponent("Animator");
		AnimatorStateInfo currAnimState = animator.GetCurrentAnimatorStateInfo (0);
		
		// From Run sets isRunRot, from Idle sets isIdleRot; in any other state the bools keep
		// their values.
		if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Run")) 
		{
			animator.SetBool("isRotRun",false);
			animator.SetBool("isRunRot",false);
			animator.SetBool("isRotIdle",false);
			animator.SetBool("isIdleRot",false);
			animator.SetBool("isRunIdle",false);
			animator.SetBool("isIdleRun",false);
			
			animator.SetBool("isRunRot",true);
		}
		
		else if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Idle"))
		{
			animator.SetBool("isRotRun",false);
			animator.SetBool("isRunRot",false);
			animator.SetBool("isRotIdle",false);
			animator.SetBool("isIdleRot",false);
			animator.SetBool("isRunIdle",false);
			animator.SetBool("isIdleRun",false);
			
			animator.SetBool("isIdleRot",true);
		}

	}

	public void changeToIdle(){
		animator = (Animator)GetComponent("Animator");
		AnimatorStateInfo currAnimState = animator.GetCurrentAnimatorStateInfo (0);
		
		// From Rot sets isRotIdle, from Run sets isRunIdle; elsewhere nothing changes.
		if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Rot")) 
		{
			animator.SetBool("isRotRun",false);
			animator.SetBool("isRunRot",false);
			animator.SetBool("isRotIdle",false);
			animator.SetBool("isIdleRot",false);
			animator.SetBool("isRunIdle",false);
			animator.SetBool("isIdleRun",false);
			
			animator.SetBool("isRotIdle",true);
		}
		
		else if(currAnimState.nameHash == Animator.StringToHash("Base Layer.Run"))
		{
			animator.SetBool("isRotRun",false);
			animator.SetBool("isRunRot",false);
			animator.SetBool("isRotIdle",false);
			animator.SetBool("isIdleRot",false);
			animator.SetBool("isRunIdle",false);
			animator.SetBool("isIdleRun",false);
			
			animator.SetBool("isRunIdle",true);
		}

	}
}
