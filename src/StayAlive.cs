/*
 * Keeps the first GameObject carrying this component alive across scene loads and destroys every
 * later copy on Awake.
 */
using UnityEngine;

[System.Serializable]
public class StayAlive : MonoBehaviour
{
	[System.NonSerialized]
	private static bool isExist = false; 

	public void Awake()
	{
		if (!isExist)
		{
			DontDestroyOnLoad(transform.gameObject);
			isExist = true;
		}
		else
		{
			Destroy(this.gameObject);
		}

	}
	public void Start () {

	}

	public void Update () {
	}
}
