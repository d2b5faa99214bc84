// Stand-in for the app store's purchase window (a billing service, not rebuilt here). The host puts it
// on the unlock panel beside OnBuyPanelDisabler: a tap that the panel takes asks it to buy; its window
// stays up for about a second of game time, and it always answers unpaid: nothing is bought and "IAP"
// is never set. As its window closes it hands back to the panel's Reset, which frees the windows.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppStore : MonoBehaviour
{
	/// <summary>What the store said, in order (the host prints it).</summary>
	public static readonly List<string> Said = new List<string>();
	bool open;

	public virtual void Update()
	{
		if (!open && Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && !PlayerPrefsX.GetBool("NoPanel"))
			StartCoroutine(Buy());
	}

	IEnumerator Buy()
	{
		open = true;
		Said.Add("asked to buy");
		yield return new WaitForSeconds(1);
		open = false;
		Said.Add("answered unpaid");
		SendMessage("Reset");
	}
}
