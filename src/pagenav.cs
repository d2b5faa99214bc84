/*
 * On a click, enables the collider on the object tagged armor and starts MoveMenu.snapTo on the
 * menu background, passing this object's name as the target.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class pagenav : MonoBehaviour
{
	private MoveMenu navToPage;

	private GameObject arm;

	public virtual void Start()
	{
		navToPage = (MoveMenu)GameObject.FindGameObjectWithTag("MenuBg").GetComponent(typeof(MoveMenu));
		arm = GameObject.FindGameObjectWithTag("armor");
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		((BoxCollider)arm.GetComponent(typeof(BoxCollider))).enabled = true;
		StartCoroutine(navToPage.snapTo(this.transform.name));
	}

	public virtual void Main()
	{
	}

	public pagenav() : base()
	{
	}
}
