/*
 * Drives one block-picker icon whose tag is "Model" plus a number. The characters after the first
 * five are parsed as that number, so a tag like "Model12" gives 12, and any other tag shape makes
 * Substring or int.Parse throw. Start caches shared scene components and lights only Model1's
 * highlight. Each frame, colourable icons take the current block colour unless playback is on. A
 * click outside tutorial and playback bumps a counter on the flurryInt object and selects this
 * icon's block type.
 */
using UnityEngine;

[System.Serializable]
public class AssignBlock : MonoBehaviour {
	
	BlockType				blcks;
	AnimObjType				anobjs;
	GlobalVariables			global;
	PlaybackMode			playback;
	flurryInt				flurryObj;
	
	// Use this for initialization
	
	public virtual void Start () {
		flurryObj = (flurryInt) GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		
		((LoadGUITexture) GameObject.FindGameObjectWithTag("Model1").GetComponent(typeof(LoadGUITexture))).SetTextureOn();
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		
		blcks = (BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType));
		anobjs = (AnimObjType)GameObject.Find("Blks").GetComponent(typeof(AnimObjType));
		
		string mainName = tag.Substring(5);
		
		int modelType = int.Parse(mainName);
		
		// Numbers up to 15, plus 19 and 27, are tinted with the current block colour; the others
		// are not tinted.
		if(modelType <= 15 || modelType == 27 || modelType == 19)
			GetComponent<GUITexture>().color = blcks.getColor();
		
		// Every icon hides its highlight, then only Model1 shows it again, matching the Model1
		// texture switched on above, so Model1 starts selected.
		transform.Find("buttonbg").gameObject.SetActive(false);
		
		if(modelType == 1)
			transform.Find("buttonbg").gameObject.SetActive(true);
		
	}
	
	
	// Update is called once per frame
	public virtual void Update () {
		
		string mainName = tag.Substring(5);
		
		int modelType = int.Parse(mainName);
		
		// The colour is re-applied every frame so icons follow changes made through
		// BlockType.setColor; during playback they keep the last applied colour.
		if(modelType <= 15 || modelType == 27 || modelType == 19)
			if(!playback.playbackOn)
		GetComponent<GUITexture>().color = blcks.getColor();
		
		if(Input.GetMouseButtonDown(0)){
			if(GetComponent<GUITexture>().HitTest(Input.mousePosition) && !global.tutorialOn){
				if(!playback.playbackOn){
			sendMessage();
			chIcon();
				}
			}
		}
		
		
		
	}
	
	
	public virtual void sendMessage (){
		string mainName = tag.Substring(5);
		
		int modelType = int.Parse(mainName);
		
		// Numbers with no case here, such as 19 and 20, increment no counter.
		switch(modelType){
			case 1:
				flurryObj.cubeButtonNo++;
				break;
			
			case 2:
				flurryObj.planeButtonNo++;
				break;
				
			case 3:
				flurryObj.cylinderButtonNo++;
				break;
			
			case 4:
				flurryObj.pyramidButtonNo++;
				break;
			
			case 5:
				flurryObj.minaretButtonNo++;
				break;
			
			case 11:
				flurryObj.wheelButtonNo++;
				break;
			
			case 12:
				flurryObj.windowButtonNo++;
				break;
			
			case 13:
				flurryObj.gearButtonNo++;
				break;
			
			case 14:
				flurryObj.windmillButtonNo++;
				break;
			
			case 15:
				flurryObj.propButtonNo++;
				break;
				
			case 27:
				flurryObj.chimneyButtonNo++;
				break;
				
			case 28:
				flurryObj.cubeTransButtonNo++;
				break;
			
		}
	}
	
	public virtual void chIcon (){
		
		string mainName = tag.Substring(5);
		
		int modelType = int.Parse(mainName);
		
		// Only Model20 sets animObjSpawn; picking any other icon clears it.
		if(modelType == 20)
			global.animObjSpawn = true;
		else
			global.animObjSpawn = false;
		string bName = tag;	
		GameObject uigo = GameObject.FindGameObjectWithTag("uiIcon");
		
		// Every child of the uiIcon object is switched off before this icon is switched on,
		// leaving this one as the only lit icon among them.
		for(int i=0; i<uigo.transform.childCount;i++){
			
			((LoadGUITexture) uigo.transform.GetChild(i).GetComponent(typeof(LoadGUITexture)))
			.SetTextureOff();
			uigo.transform.GetChild(i).transform.Find("buttonbg").gameObject.SetActive(false);
		}
		
		((LoadGUITexture) GetComponent(typeof(LoadGUITexture))).SetTextureOn();
		transform.Find("buttonbg").gameObject.SetActive(true);
		
		// Maps the icon tag to a block type; the types do not follow the tag numbers, for
		// example Model11 gives WHEEL (26).
		switch(bName){
		
			// Tags without a case, such as Model20, leave blockModelType unchanged, so the
			// previous block type stays selected.
			case "Model1":
				blcks.blockModelType = (int)BLOCK_TYPE.CUBE;
				break;
			
			case "Model2":
				blcks.blockModelType = (int)BLOCK_TYPE.PLANE;
				break;
			
			case "Model3":
				blcks.blockModelType = (int)BLOCK_TYPE.CYLINDER;
				break;
			
			case "Model4":
				blcks.blockModelType = (int)BLOCK_TYPE.PYRAMID;
				break;
			
			// Model5 is the minaret (MINARAFT).
			case "Model5":
				blcks.blockModelType = (int)BLOCK_TYPE.MINARAFT;
				break;
			
			case "Model11":
				blcks.blockModelType = (int)BLOCK_TYPE.WHEEL;
				break;
			
			case "Model12":
				blcks.blockModelType = (int)BLOCK_TYPE.WINDOW;
				break;
			
			case "Model13":
				blcks.blockModelType = (int)BLOCK_TYPE.GEAR;
				break;
			
			case "Model14":
				blcks.blockModelType = (int)BLOCK_TYPE.WINDMILL;
				break;
			
			case "Model15":
				blcks.blockModelType = (int)BLOCK_TYPE.PROPELLER;
				break;
			
			case "Model19":
				blcks.blockModelType = (int)BLOCK_TYPE.BECON;
				break;
				
			case "Model27":
				blcks.blockModelType = (int)BLOCK_TYPE.CHIMNEY;
				break;
				
			case "Model28":
				blcks.blockModelType = (int)BLOCK_TYPE.CUBETRASPARENT;
				break;
				
		}
	}
	
	public virtual void Main (){}
}
