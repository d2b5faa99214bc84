/*
 * With ClearPlayerPref set, Awake wipes all PlayerPrefs. Start then raises UsedSlots to at least
 * 9, fixes the autosave slot at 8, and flags that slot as saved with its tutorial done.
 */
using UnityEngine;

[System.Serializable]
public class AutoSaveCountSetup : MonoBehaviour {
	public bool ClearPlayerPref = false;
	
	public virtual void Awake(){
		if (ClearPlayerPref)
			PlayerPrefs.DeleteAll();
	}
	
	public virtual void Start () {
		if (PlayerPrefs.HasKey("UsedSlots")) {
			if (PlayerPrefs.GetInt("UsedSlots") < 9) {
			PlayerPrefs.SetInt("UsedSlots", 9);
			}
		}
		else {
			PlayerPrefs.SetInt("UsedSlots", 9);
		}
		PlayerPrefs.SetInt("Autosave Slot", 8);
		// The keys come out as "8TutorialDone" and "8SlotSaved".
		string slotNo	= PlayerPrefs.GetInt("Autosave Slot") + "TutorialDone";				// store Tutorial info
		string slotSav	= PlayerPrefs.GetInt("Autosave Slot") + "SlotSaved";
		PlayerPrefsX.SetBool(slotNo, true);
		PlayerPrefsX.SetBool(slotSav, true);
		print("Autosave setup");
	}
	
	
	public virtual void Main (){}
}
