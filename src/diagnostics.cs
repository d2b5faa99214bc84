using UnityEngine;

[System.Serializable]
public class diagnostics : MonoBehaviour {
	
	public int cubeNo = 0;
	public int fbxNo = 0;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Main (){}
}
