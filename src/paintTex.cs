/*
 * A component with nothing but an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class paintTex : MonoBehaviour {

	public virtual void Main (){}
}
