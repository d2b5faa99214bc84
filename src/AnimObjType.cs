using UnityEngine;
[System.Serializable]
public class AnimObjType : MonoBehaviour {
	
	public Mesh birdMeshL;
	public Mesh birdMeshR;
	public GameObject bird;

	public int animObjType;

	public virtual void Awake() {
		animObjType = 0;
	}

	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {

	}
	
	public virtual void Main (){}
}
