/*
 * Works like SendToContact but calls activateGate(1): a left click inside this GUITexture, while
 * isReview and isRev hold, enables the gateArmor BoxCollider, clears the help flag, its own isRev
 * and the contact button's isCon, then calls activateGate.
 */
using System;
using UnityEngine;

[Serializable]
public class SendToReview : MonoBehaviour
{
    public bool isReview = true;
    public bool isRev = true;

    private ParentalGateActivate pGate;
    private GameObject arm;
    private SendToContact con;
    private helpcard help;

    public virtual void Start()
    {
        this.pGate = (ParentalGateActivate)GameObject.FindGameObjectWithTag("menuglobal").GetComponent(typeof(ParentalGateActivate));
        this.arm = GameObject.FindGameObjectWithTag("gateArmor");
        // Needs an object tagged contact that carries SendToContact, because its isCon is cleared
        // on click.
        this.con = (SendToContact)GameObject.FindGameObjectWithTag("contact").GetComponent(typeof(SendToContact));
        this.help = (helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard));
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
            {
                if (isReview)
                {
                    if (isRev)
                    {
                        ((BoxCollider)this.arm.GetComponent(typeof(BoxCollider))).enabled = true;
                        this.help.isHep = false;
                        // Clearing both isRev and isCon stops both buttons from responding after
                        // either one fires, until the flags are set true again.
                        this.isRev = false;
                        this.con.isCon = false;
                        pGate.activateGate(1);
                    }
                }
            }
        }
    }
}
