/*
 * Destroys its game object after time seconds, 0.5 by default unless set in the inspector.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterTime : MonoBehaviour

{
	public float time; 
	
	public DestroyAfterTime()
	{
		time = 0.5f;
	}
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
