/*
 * Clicking this object's collider runs the parent saveSlotDeleter's contractor coroutine with
 * true, the confirming counterpart of slotDeleteCancel.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotDeleteConfirm : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        StartCoroutine(((saveSlotDeleter)this.transform.parent.GetComponent(typeof(saveSlotDeleter))).contractor(true));
    }
}
