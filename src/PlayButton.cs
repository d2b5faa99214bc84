/*
 * Start records the button's local position, finds the PlaybackMode object and picks a random
 * target point on a circle of radius r around that position. The target's z is fixed at 1. Update
 * does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayButton : MonoBehaviour
{

	private float speed = 0.04f;
	private float r = 0.002f; // radius 
	private float a;
	private Vector3 targetPos ;
	private Vector3 startPos; 
	private Vector3 origin;
	private bool shake;
	
	private PlaybackMode playback;
	float last_click_time = 0;
	
	public virtual void  Start (){
		
		startPos = transform.localPosition;
		last_click_time = Time.time;
		
		playback = GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent<PlaybackMode>();
		
		origin = transform.localPosition;
		targetPos = transform.localPosition;
		PickPointOnCircle(); 
	}
	
	public virtual void  PickPointOnCircle (){  	
		
		a = UnityEngine.Random.Range(0.0f, 360.0f);
		
		float x = origin.x + (r * Mathf.Cos(a)); 
		float y = origin.y + (r * Mathf.Sin(a));
		
		targetPos = new Vector3(x,y,1f);
	}
	
	public virtual void  Update (){
		
		

	}
	

}
