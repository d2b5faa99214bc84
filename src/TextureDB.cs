using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TextureDB : MonoBehaviour
{
	public bool isNoExit = true;
	public bool isNoExitSave = false;

	private UnityScript.Lang.Array TexArr = new UnityScript.Lang.Array();
	private List<Texture2D> TexList = new List<Texture2D>();

	private SaveGameToSlot svS;
	[System.NonSerialized]
	private static bool isExist = false; 


	public void Awake()
	{
		// The first instance persists across scene loads; any later copy destroys itself, so the
		// thumbnail list survives scene changes.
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

	public void Update(){

		// A press of Escape counts once, however long it is held, and does nothing while either
		// flag is set; in scene "Test" it stores the picker position and autosaves before going
		// to "menu".
		if(!isNoExit && !isNoExitSave && Input.GetKeyDown(KeyCode.Escape)){
			if(Application.loadedLevelName == "Test"){
				((BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType))).pickerLoc.x = GameObject.FindGameObjectWithTag("picker").transform.position.x;
				((BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType))).pickerLoc.y = GameObject.FindGameObjectWithTag("picker").transform.position.y;
				StartCoroutine(saveForBackExit());
				
			}else Application.Quit();
		}
	}
	public IEnumerator saveForBackExit(){
		
		// The menu loads only after the autosave coroutine has finished.
		yield return StartCoroutine(((SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild))).saveToAutoSave1());
		Application.LoadLevel("menu");

	}
	public void FillElement(Texture2D tex, int i) {
		while(TexList.Count < i + 1) TexList.Add(new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false));	
		// The placeholder or earlier texture is destroyed before it is replaced, as in OverwriteElement.
		DestroyObject(TexList[i]);
		TexList[i]  = tex;
	}

	public void SetNewElement(byte[] bytes)
	{
		TexList.Add(new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false));	
		TexList[TexList.Count - 1].LoadImage(bytes);
	}
	public void OverwriteElement(byte[] bytes, int i)
	{
		// The old texture is destroyed before it is replaced so it does not stay in memory.
		DestroyObject(TexList[i]);
		TexList.RemoveAt(i);
		TexList.Insert(i,new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false));
		TexList[i].LoadImage(bytes);
	}

	public void DeleteElement(int i)
	{
	}
	public Texture2D GetElement(int i) {
	   return TexList[i];
	}

	public int GetLength() {
	   return TexList.Count;
	}
}
