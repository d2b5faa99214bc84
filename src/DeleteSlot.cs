/*
 * Delete control on a menu save slot, which wiggles its parent slot while a delete box asks for
 * confirmation. Mouse down disables the menu background collider and the help, review and contact
 * flags. Mouse up starts the wiggle, disables the colliders of every slot (and, for slots numbered
 * above 4, their sortingOrder 3 children), the autosave button and every dot but "w", then names
 * the calling slot to saveSlotDeleter and runs its expander. stopwiggle undoes this: it restores
 * the rotation and re-enables colliders only on slots whose "SlotSaved" preference is true. When
 * confirmed it first clears this slot's preference, shrinks slots if all are used, and regenerates
 * the menu images.
 */
using UnityEngine;

public class DeleteSlot : MonoBehaviour 
{
	private ManageUiMenu menuGen;
	private bool wiggler;
	private Vector3 rotationHolder;
	private Vector3 duprotationHolder;
	private float startTime;
	private float duration=2;
	private GameObject sl;
	private GameObject dot;
	private saveSlotDeleter dbox;
	private GameObject bg;
	private float t=0;
	private Quaternion storeRotation;
	private SendToReview rev;
	private SendToContact con;
	private helpcard help;
	private GameObject autoSave;
	private GameObject arm;

	// Use this for initialization
	void Start () {
		help=(helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard)) ;
		rev=(SendToReview)GameObject.FindGameObjectWithTag("review").GetComponent(typeof(SendToReview));
		con=(SendToContact)GameObject.FindGameObjectWithTag("contact").GetComponent(typeof(SendToContact));
		menuGen= (ManageUiMenu)GameObject.FindGameObjectWithTag("menuglobal").GetComponent(typeof(ManageUiMenu));
		rotationHolder= transform.parent.transform.rotation.eulerAngles;
		duprotationHolder=rotationHolder;
		sl=GameObject.FindGameObjectWithTag("MenuSlots");
		dot=GameObject.FindGameObjectWithTag("dots");
		dbox=(saveSlotDeleter)GameObject.FindGameObjectWithTag("deleteBox").GetComponent(typeof(saveSlotDeleter));
		bg=GameObject.FindGameObjectWithTag("MenuBg");
		autoSave=GameObject.FindGameObjectWithTag("extraautosave");
		arm=GameObject.FindGameObjectWithTag("armor");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(wiggler)
		{
			// t wraps at 2π; each frame adds up to ±4 degrees of z to the stored angles, so the
			// slot shakes around its rotation.
			t=(t+Time.deltaTime)%(2*Mathf.PI);
			rotationHolder.z+= Mathf.Sin(t*50)*4;
			transform.parent.transform.rotation=Quaternion.Euler(rotationHolder);
		}

	}
	void OnMouseDown()
	{
		((BoxCollider)bg.GetComponent(typeof(BoxCollider))).enabled=false;
		menuGen.isScaling=false;
		help.isHelp=false;
		rev.isReview=false;
		con.isContact=false;

	}
	void OnMouseUp ()
	{
		// The rotation saved here is what stopwiggle puts back.
		startTime=Time.time;
		storeRotation=transform.parent.transform.rotation;
		wiggler=true;
		((BoxCollider)autoSave.GetComponent(typeof(BoxCollider))).enabled=false;
		for(int index=0;index<sl.transform.childCount;index++)
		{
			((BoxCollider)sl.transform.GetChild(index).GetComponent(typeof(BoxCollider))).enabled=false;
			// Slot children must be named by integers, otherwise int.Parse throws.
			if(int.Parse(sl.transform.GetChild(index).name)>4)
			{
				for(int i=0;i<sl.transform.GetChild(index).transform.childCount;i++)
				{
					if(((SpriteRenderer)sl.transform.GetChild(index).GetChild(i).GetComponent(typeof(SpriteRenderer))).sortingOrder==3)
					{
						((BoxCollider)sl.transform.GetChild(index).GetChild(i).GetComponent(typeof(BoxCollider))).enabled=false;
					}
				}
			}
		}
		for(int index=0;index<dot.transform.childCount;index++)
		{
			// The dot named "w" keeps its collider.
			if(dot.transform.GetChild(index).name!="w")
				((BoxCollider)dot.transform.GetChild(index).GetComponent(typeof(BoxCollider))).enabled=false;
		}
		// Passes the slot's name so the delete box knows which slot to act on.
		dbox.setCaller(transform.parent.name);
		StartCoroutine(dbox.expander());
		

	}
	
	public void stopwiggle(bool isOk)
	{
		wiggler=false;
		menuGen.isScaling=false;
		string slotSavedKey;
		transform.parent.transform.rotation=storeRotation;
		if(isOk)
		{
			// For slot "3" the key is "3SlotSaved"; setting it false marks the slot empty.
			slotSavedKey=transform.parent.name+"SlotSaved";
			PlayerPrefsX.SetBool(slotSavedKey,false);
		}
		((BoxCollider)autoSave.GetComponent(typeof(BoxCollider))).enabled=true;
		for(int index=0;index<sl.transform.childCount;index++)
		{
			slotSavedKey=sl.transform.GetChild(index).name+"SlotSaved";
			// Empty slots, including one just deleted, stay unclickable.
			if(PlayerPrefsX.GetBool(slotSavedKey))
			{
				((BoxCollider)sl.transform.GetChild(index).GetComponent(typeof(BoxCollider))).enabled=true;
				if(int.Parse(sl.transform.GetChild(index).name)>4)
				{
					for(int i=0;i<sl.transform.GetChild(index).transform.childCount;i++)
					{
						if(((SpriteRenderer)sl.transform.GetChild(index).GetChild(i).GetComponent(typeof(SpriteRenderer))).sortingOrder==3)
						{
							((BoxCollider)sl.transform.GetChild(index).GetChild(i).GetComponent(typeof(BoxCollider))).enabled=true;
						}
					}

				}
			}

		}
		for(int index=0;index<dot.transform.childCount;index++)
		{
			if(dot.transform.GetChild(index).name!="w")
				((BoxCollider)dot.transform.GetChild(index).GetComponent(typeof(BoxCollider))).enabled=true;
		}

		((BoxCollider)bg.GetComponent(typeof(BoxCollider))).enabled=true;
		Vector3 slot1Scale=new Vector3(1,1,1);
		if(isOk)
		{
			// When every slot is used, each slot whose x-scale differs from slot "1" by more than
			// 0.01 shrinks by 0.1 in x and y: 1.2 becomes 1.1 beside a slot 1 at 1.0.
			if(PlayerPrefs.GetInt("UsedSlots")==PlayerPrefs.GetInt("MaxSlots"))
			{
				for(int index=0;index<sl.transform.childCount;index++)
				{
					// slot1Scale stays (1,1,1) if no slot is named "1".
					if(int.Parse(sl.transform.GetChild(index).name)==1)
					{
						slot1Scale =sl.transform.GetChild(index).transform.localScale; 
						break;
					}
				}
				for(int index=0;index<sl.transform.childCount;index++)
				{

					if(Mathf.Abs(sl.transform.GetChild(index).transform.localScale.x - slot1Scale.x)>0.01f)
					{
						Vector3 scale=sl.transform.GetChild(index).transform.localScale;
						scale.x-=0.1f;
						scale.y-=0.1f;
						sl.transform.GetChild(index).transform.localScale=scale;
					}

				}
			}
			// Rebuilds the menu slot images after the deletion.
			StartCoroutine(menuGen.GenImg());
		}
		help.isHelp=true;
		rev.isReview=true;
		con.isContact=true;
	}
}
