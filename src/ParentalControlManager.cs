using System;
using UnityEngine;

/// <summary>
/// Parental gate of the build scene: a share request opens it; a two-finger swipe in the shown
/// direction over 40% of the screen passes it and calls sendToInterrupt; a one-finger tap cancels it
/// on its release, so the buttons that check OpenedParentalControl on the press stay blocked.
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

	private bool tapBegan;

	public virtual void OpenParentalControl()
	{
		shareClicked = true;
		OpenedParentalControl = true;
		tapBegan = false;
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
		else if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
			tapBegan = true;
		// Only a tap pressed while the gate is open cancels it: the release of the share press
		// that opened it does not.
		else if (tapBegan && Input.GetMouseButtonUp(0))
			CloseParentalControl();
	}
}
