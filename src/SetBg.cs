/*
 * Turns a GUITexture into a background button. Start derives bgIndex from the object's name. A
 * left click inside the texture, unless GlobalVariables.noSaveWindow is set, raises the flurryInt
 * counter for that index and then asks the parent's changeBg component to apply the index.
 */
using System;
using UnityEngine;

[Serializable]
public class SetBg : MonoBehaviour
{
    private int bgIndex;
    private flurryInt flurryObj;
    private GlobalVariables global;

    public virtual void Start()
    {
        this.flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
        this.global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
        string str = this.name.Substring(2);
        // Everything after the first two characters of the name must parse as an integer, so a
        // name like "bg3" gives bgIndex = 3; int.Parse throws otherwise.
        bgIndex = int.Parse(str);
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
            {
                // While noSaveWindow is true, clicks neither count nor change the background.
                if (!this.global.noSaveWindow)
                {
                    // The parent must carry changeBg, and the counter is raised before setBg runs.
                    sendMessage();
                    ((changeBg)this.transform.parent.GetComponent(typeof(changeBg))).setBg(this.bgIndex);
                }
            }
        }
    }

    public virtual void sendMessage()
    {
        // Indexes 0 to 5 each raise one counter; for example, a button named bg4 raises
        // fogButtonNo. Any other index counts nothing.
        if (bgIndex == 0)
            this.flurryObj.dayButtonNo = this.flurryObj.dayButtonNo + 1;
        else if (bgIndex == 1)
            this.flurryObj.eveningButtonNo = this.flurryObj.eveningButtonNo + 1;
        else if (bgIndex == 2)
            this.flurryObj.nightButtonNo = this.flurryObj.nightButtonNo + 1;
        else if (bgIndex == 3)
            this.flurryObj.bwButtonNo = this.flurryObj.bwButtonNo + 1;
        else if (bgIndex == 4)
            this.flurryObj.fogButtonNo = this.flurryObj.fogButtonNo + 1;
        else if (bgIndex == 5)
            this.flurryObj.rainButtonNo = this.flurryObj.rainButtonNo + 1;
    }
}
