/*
 * A component with nothing but an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class MoveScene : MonoBehaviour {

	public virtual void Main (){}
}
