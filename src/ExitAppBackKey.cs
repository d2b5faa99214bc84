/*
 * Component with empty Update and Main, so it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class ExitAppBackKey : MonoBehaviour {

    public ExitAppBackKey() {
	}

	public virtual void Update () {
		
	}

    public virtual void Main() {
    }
}
