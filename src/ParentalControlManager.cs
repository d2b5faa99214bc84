using System;
using UnityEngine;

/// <summary>
/// Parental gate of the build scene: a share request opens it; a two-finger swipe in the shown
/// direction over 40% of the screen passes it and calls sendToInterrupt; a tap outside cancels it.
/// </summary>
[Serializable]
public class ParentalControlManager : MonoBehaviour
{
	public delegate void interruptDelegate();

	public interruptDelegate sendToInterrupt;

	/// <summary>True while the gate is shown; it blocks help, playback and save.</summary>
	public bool OpenedParentalControl;

	public bool shareClicked;

	/// <summary>"0g".."3g", the direction asked for, as the menu's gates name them.</summary>
	public string gateName;

	private Vector3 startPosition;

	public virtual void OpenParentalControl()
	{
		shareClicked = true;
		OpenedParentalControl = true;
		gateName = UnityEngine.Random.Range(0, 4) + "g";
	}

	public virtual void CloseParentalControl()
	{
		shareClicked = false;
		OpenedParentalControl = false;
	}

	public virtual void Update()
	{
		if (!OpenedParentalControl)
			return;
		if (Input.touchCount == 2)
		{
			foreach (Touch t in Input.touches)
			{
				if (t.phase == TouchPhase.Began)
					startPosition = Input.mousePosition;
				else if (t.phase == TouchPhase.Ended)
				{
					bool passed = ParentalGateActivate.SwipePasses(gateName, startPosition, Input.mousePosition);
					CloseParentalControl();
					if (passed && sendToInterrupt != null)
						sendToInterrupt();
					return;
				}
			}
		}
		else if (Input.touchCount == 0 && Input.GetMouseButtonUp(0))
			CloseParentalControl();
	}
}
