/*
 * On mouse release it disables its own collider, the parent's sprite renderer and the gate arm's
 * collider, clears the touch flag on ParentalGateActivate, and sets flags on the help, review and
 * contact components.
 */
using System;
using UnityEngine;

[Serializable]
public class closeGate : MonoBehaviour
{
	private GameObject arm;
	private SendToReview rev;
	private helpcard help;
	private SendToContact con;
	private ParentalGateActivate pGate;

	public void Start()
	{
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		con = (SendToContact)GameObject.FindGameObjectWithTag("contact").GetComponent(typeof(SendToContact));
		help = (helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard));
		rev = (SendToReview)GameObject.FindGameObjectWithTag("review").GetComponent(typeof(SendToReview));
		pGate = (ParentalGateActivate)GameObject.FindGameObjectWithTag("menuglobal").GetComponent(typeof(ParentalGateActivate));
	}

	public void Update()
	{
	}

	public void OnMouseUp()
	{
		pGate.isTouchy = false;
		BoxCollider closeCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		closeCollider.enabled = false;
		// transform.parent must exist and carry a SpriteRenderer.
		SpriteRenderer spr = (SpriteRenderer)transform.parent.gameObject.GetComponent(typeof(SpriteRenderer));
		spr.enabled = false;
		BoxCollider bcol = (BoxCollider)arm.GetComponent(typeof(BoxCollider));
		bcol.enabled = false;
		// Each of these three flags is set to true once the gate's parts are disabled.
		help.isHep = true;
		rev.isRev = true;
		con.isCon = true;
	}
}
