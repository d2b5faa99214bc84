using UnityEngine;
using System;

[Serializable]
public class MenuSlotModel2 : MonoBehaviour {
	// Use this for initialization
	public virtual void Start (){
	
	}
	
	// Update is called once per frame
	public virtual void Update (){
	
	}
	
	/// <summary>
	/// Selects slot 3 and opens the build scene.
	/// </summary>
	public virtual void OnMouseUp (){
		PlayerPrefs.SetInt ("Current Slot", 3);
		Application.LoadLevel("test");		
	}
}
