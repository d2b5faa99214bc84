using UnityEngine;
using System;

[Serializable]
public class MenuSlotModel3 : MonoBehaviour {
	// Use this for initialization
	public virtual void Start (){
	
	}
	
	// Update is called once per frame
	public virtual void Update (){
	
	}
	
	/// <summary>
	/// Selects slot 4 and opens the build scene.
	/// </summary>
	public virtual void OnMouseUp (){
		PlayerPrefs.SetInt ("Current Slot", 4);
		Application.LoadLevel("test");		
	}
}
