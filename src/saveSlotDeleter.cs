/*
 * Animates a panel made of sprite children. Start measures the full scale and hides the panel at
 * scale zero. expander shows the sprites, grows the panel, and enables the colliders of the
 * sortingOrder 1 children at the end. contractor reverses this, then re-shows the slot named by
 * setCaller and calls stopwiggle on that slot's sortingOrder 3 child, so setCaller must run before
 * contractor.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class saveSlotDeleter : MonoBehaviour
{
    private float minimum;
    private float maximum = 2f;
    private float startTime;
    private float duration = 0.5f;
    private string caller;
    private GameObject sl;

    public virtual void Start()
    {
        this.sl = GameObject.FindGameObjectWithTag("MenuSlots");
        // maximum is bounds.x divided by the width of the first child with sortingOrder 0; for
        // example, bounds.x = 5 and a child 2.5 wide give 2. It is measured before the scale is
        // zeroed, because renderer bounds shrink with scale.
        Vector3 bounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (((SpriteRenderer)this.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).sortingOrder == 0)
            {
                this.maximum = bounds.x / transform.GetChild(i).GetComponent<Renderer>().bounds.size.x;
                break;
            }
        }
        this.transform.localScale = new Vector3(0, 0, 0);
    }

    public virtual void Update()
    {
    }

    public virtual void setCaller(string sname)
    {
        this.caller = sname;
    }

    public virtual IEnumerator expander()
    {
        int i;
        for (i = 0; i < gameObject.transform.childCount; i++)
        {
            ((SpriteRenderer)this.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).enabled = true;
        }
        startTime = Time.time;
        // SmoothStep clamps t to 0..1, so after duration (0.5 s) the scale equals maximum exactly
        // and the loop ends. At t = 0.5 with maximum 2, the scale is 1.
        while (this.transform.localScale.x < this.maximum)
        {
            float t = (Time.time - startTime) / duration;
            this.transform.localScale = new Vector3(Mathf.SmoothStep(minimum, maximum, t), Mathf.SmoothStep(minimum, maximum, t), 0);
            yield return null;
        }
        // The colliders turn on only after growth finishes, so the children cannot be clicked
        // mid-animation.
        for (i = 0; i < gameObject.transform.childCount; i++)
        {
            if (((SpriteRenderer)this.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).sortingOrder == 1)
            {
                ((BoxCollider)this.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = true;
            }
        }
    }

    public virtual IEnumerator contractor(bool isOk)
    {
        int i;
        // The colliders go off first, so another click cannot start a second contractor while this
        // one runs.
        for (i = 0; i < this.transform.childCount; i++)
        {
            if (((SpriteRenderer)this.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).sortingOrder == 1)
            {
                ((BoxCollider)this.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = false;
            }
        }
        startTime = Time.time;
        // The loop stops below 0.01 rather than at 0, and SmoothStep reaches minimum once t
        // reaches 1.
        while (this.transform.localScale.x > 0.01f)
        {
            float t = (Time.time - startTime) / duration;
            this.transform.localScale = new Vector3(Mathf.SmoothStep(maximum, minimum, t), Mathf.SmoothStep(maximum, minimum, t), 0);
            yield return null;
        }
        for (i = 0; i < this.transform.childCount; i++)
        {
            ((SpriteRenderer)this.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).enabled = false;
        }
        for (i = 0; i < this.sl.transform.childCount; i++)
        {
            // The slot is matched by name against caller, so a null or unmatched caller re-enables
            // nothing.
            if (this.sl.transform.GetChild(i).name == this.caller)
            {
                ((SpriteRenderer)this.sl.transform.GetChild(i).GetComponent(typeof(SpriteRenderer))).enabled = true;
                for (int j = 0; j < this.sl.transform.GetChild(i).transform.childCount; j++)
                {
                    if (((SpriteRenderer)this.sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3)
                    {
                        ((DeleteSlot)this.sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(DeleteSlot))).stopwiggle(isOk);
                    }
                }
            }
        }
    }
}
