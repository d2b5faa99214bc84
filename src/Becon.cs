using UnityEngine;

[System.Serializable]
public class Becon : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The rim power moves back and forth between 0 and 2.5, taking 0.625 seconds each way.
		float rimPower = Mathf.PingPong(Time.time*4,2.5f);
		GetComponent<Renderer>().material.SetFloat("_RimPower", rimPower);
	}
	public virtual void Main (){}
}
