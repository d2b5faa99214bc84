/*
 * Clicking this object's collider runs the parent saveSlotDeleter's contractor with false, which
 * reaches stopwiggle as isOk.
 */
using System;
using UnityEngine;

[Serializable]
public class slotDeleteCancel : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        StartCoroutine(((saveSlotDeleter)this.transform.parent.GetComponent(typeof(saveSlotDeleter))).contractor(false));
    }
}
