/*
 * Handles a left click inside this object's GUITexture: while isContact and isCon are both true,
 * it enables the gateArmor BoxCollider, clears the help and review flags and its own isCon, then
 * calls activateGate(0).
 */
using System;
using UnityEngine;

[Serializable]
public class SendToContact : MonoBehaviour
{
    public bool isContact = true;
    public bool isCon = true;

    private ParentalGateActivate pGate;
    private GameObject arm;
    private SendToReview rev;
    private helpcard help;

    public virtual void Start()
    {
        // Start looks up each partner by tag once, so an object must exist for every tag, or
        // GetComponent throws here.
        this.pGate = (ParentalGateActivate)GameObject.FindGameObjectWithTag("menuglobal").GetComponent(typeof(ParentalGateActivate));
        this.arm = GameObject.FindGameObjectWithTag("gateArmor");
        this.rev = (SendToReview)GameObject.FindGameObjectWithTag("review").GetComponent(typeof(SendToReview));
        this.help = (helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard));
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
            {
                if (isContact)
                {
                    if (isCon)
                    {
                        ((BoxCollider)this.arm.GetComponent(typeof(BoxCollider))).enabled = true;
                        this.help.isHep = false;
                        this.rev.isRev = false;
                        // Clearing isCon makes later clicks do nothing until it is set true again;
                        // SendToReview also clears it when its own button fires.
                        this.isCon = false;
                        pGate.activateGate(0);
                    }
                }
            }
        }
    }
}
