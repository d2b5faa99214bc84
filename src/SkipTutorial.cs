/*
 * A left click inside this object's GUITexture calls Stop on the Tutorial component of the object
 * named GlobalVariables, which Start finds once.
 */
using System;
using UnityEngine;

[Serializable]
public class SkipTutorial : MonoBehaviour
{
    private GameObject global;

    public virtual void Start()
    {
        this.global = GameObject.Find("GlobalVariables");
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (this.GetComponent<GUITexture>().HitTest(Input.mousePosition))
            {
                ((Tutorial)this.global.GetComponent(typeof(Tutorial))).Stop();
            }
        }
    }
}
