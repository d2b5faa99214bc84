/*
 * Runs the tutorial: StartTutorial sets tutorial flags, spawns the finger prefab and starts its
 * StartSequence coroutine. Stop halts the finger's sequences. StopTutorial clears the flags, marks
 * the tutorial finished, re-enables FaceTouch on every Cube-tagged object, destroys the finger and
 * calls skipToMenu.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial : MonoBehaviour
{
	public GameObject finger;
	private GameObject fingerObject;
	private GameObject[] cubes;
	private GlobalVariables global;
	/// <summary>
	/// The flags go to the GlobalVariables component on this same GameObject, not through the
	/// global field.
	/// </summary>
	public void StartTutorial(){
		
		//global variables setting
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).sideTouched = true;
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).tutorialOn = true;
		// Spawns at a fixed world position, keeping the prefab's own rotation.
		fingerObject = (GameObject)Instantiate(finger, new Vector3(0.26f, 5.23f, 0.76f),  finger.transform.rotation);

		//start sequence
		((MoveFinger)fingerObject.GetComponent(typeof(MoveFinger))).StartCoroutine("StartSequence");
		
	}

	/// <summary>
	/// Both Stop and StopTutorial need StartTutorial to have run, since fingerObject is set only
	/// there.
	/// </summary>
	public void Stop()
	{
		((MoveFinger)fingerObject.GetComponent(typeof(MoveFinger))).StopSequences();
	}

	public void StopTutorial(){
		//change cubes' face touch back, 
		//remove this object
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).sideTouched = false;
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).tutorialOn = false;
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).finishedTutorial = true;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		
		foreach(GameObject cube in cubes)	((FaceTouch)cube.GetComponent(typeof(FaceTouch))).enabled = true;

		Destroy(fingerObject);
		
		 ((ManagePlatform)GetComponent(typeof(ManagePlatform))).skipToMenu();
	}	
}
