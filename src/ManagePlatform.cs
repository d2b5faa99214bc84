/*
 * Lays out and configures the drawing scene's UI once, when the scene starts. Awake looks up
 * tagged scene objects and picks the menu or skip button from the current slot's tutorial flag. It
 * then applies a platform branch, fills buttonList, scales the colour buttons and loads the button
 * textures. Last, it sizes the delete-confirmation dialog and applies the purchase state if the
 * tutorial is done. After that, Update polls the "IAPCheck" preference and calls switchIcons,
 * which shows or hides numbered icons and the unlock button and then clears the flag. Awake's
 * order matters: aspectRatio and buttonList must be ready before the scaling and texture methods
 * that read them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class ManagePlatform  : MonoBehaviour {

	//platform booleans
	private bool is_iOS;
	/// <summary>
	/// Only is_kinder is ever assigned in this class (set true in Awake); the other flags keep
	/// their default false, so their branches in Awake do not run.
	/// </summary>
	private bool is_Android;
	private bool is_Metro;
	private bool is_WP8;
	private bool is_kinder;

	//gameobjects referenced from scene
	private GameObject menuButton;
	private GameObject skipButton;
	private GameObject newButton;
	private GameObject playBackMode;
	private GameObject playButton;
	private GameObject captureButton;
	private GameObject saveButton;
	private GameObject loadButton;
	private GameObject helpButton;
	private GameObject confirmDestroy;
	private GameObject NatShareButton;
	private GameObject centerize;
	private GameObject unlock;
	private GameObject picker;
	private GameObject glow;
	/// <summary>
	/// Model icon objects looked up by tags such as "Model1"; all twelve go into buttonList so
	/// their textures load with the other buttons.
	/// </summary>
	private GameObject m1;
	private GameObject m2;
	private GameObject m3;
	private GameObject m4;
	private GameObject m5;
	private GameObject m11;
	private GameObject m12;
	private GameObject m13;
	private GameObject m14;
	private GameObject m15;
	private GameObject m19;
	private GameObject m28;

	/// <summary>
	/// Set in the inspector rather than found by tag; switchIcons shows it only while the "IAP"
	/// preference is true.
	/// </summary>
	public GameObject ColorBox;
	//list used to load UI textures
	private List<GameObject> buttonList = new List<GameObject>();

	//floats
	private float aspectRatio;


	// Use this for initialization
	public virtual void Awake(){

		//hard code setting for tablets
		is_kinder = true;

		menuButton = GameObject.FindGameObjectWithTag("MenuButton");
		skipButton = GameObject.FindGameObjectWithTag("SkipButton");
		// FindGameObjectWithTag only finds active objects, so glow is looked up before it is
		// hidden; from then on it is reached only through this field.
		glow = GameObject.FindGameObjectWithTag("glow");
		glow.SetActive(false);

		// GetInt returns 0 for a missing key, so slot 0 is the default; for slot 2 the tutorial
		// key becomes "2TutorialDone".
		int cs = PlayerPrefs.GetInt("Current Slot");

		//switch between the menu and skip back button depending on tutorial was previously completed
		string completeCheck = (cs+"TutorialDone");

		// A finished tutorial shows the menu button; otherwise the skip button stands in its place
		// until skipToMenu swaps them.
		if(PlayerPrefsX.GetBool(completeCheck)){
			menuButton.SetActive(true);
			skipButton.SetActive(false);
		} else {
			menuButton.SetActive(false);
			skipButton.SetActive(true);
		}

		newButton = GameObject.FindGameObjectWithTag("NewButton");
		NatShareButton = GameObject.FindGameObjectWithTag("Natshare");
		playBackMode = GameObject.FindGameObjectWithTag("PlaybackMode");
		playButton = GameObject.FindGameObjectWithTag("PlayButton");

		captureButton = GameObject.FindGameObjectWithTag("CaptureScreenshot");

		loadButton = GameObject.FindGameObjectWithTag("LoadButton");
		saveButton = GameObject.FindGameObjectWithTag("SaveButton");
		helpButton = GameObject.FindGameObjectWithTag("HelpButton");

		confirmDestroy = GameObject.FindGameObjectWithTag("ConfirmDestroy");


		centerize = GameObject.FindGameObjectWithTag("centerize");
		unlock = GameObject.FindGameObjectWithTag("unlock");
		picker = GameObject.FindGameObjectWithTag("picker");


		m1 = GameObject.FindGameObjectWithTag("Model1");
		m2 = GameObject.FindGameObjectWithTag("Model2");
		m3 = GameObject.FindGameObjectWithTag("Model3");
		m4 = GameObject.FindGameObjectWithTag("Model4");
		m5 = GameObject.FindGameObjectWithTag("Model5");
		m11 = GameObject.FindGameObjectWithTag("Model11");
		m12 = GameObject.FindGameObjectWithTag("Model12");
		m13 = GameObject.FindGameObjectWithTag("Model13");
		m14 = GameObject.FindGameObjectWithTag("Model14");
		m15 = GameObject.FindGameObjectWithTag("Model15");
		m19 = GameObject.FindGameObjectWithTag("Model19");
		m28 = GameObject.FindGameObjectWithTag("Model28");

		//Calculate Aspect Ratio
		aspectRatio = UnityBuiltins.parseFloat(Screen.width)/Screen.height;


		//Platform Decision

		if (is_WP8){
			//utilize touchscript pinch zoom script for WP8 devices
			((PinchZoom)GetComponent(typeof(PinchZoom)) ).SetVariance("WinPhone");

			((ExitAppBackKey)(GetComponent(typeof(ExitAppBackKey))) ).enabled = true;
			GameObject.FindGameObjectWithTag("Grid").SetActive(false);
			captureButton.SetActive(false);
			loadButton.SetActive(false);
			newButton.SetActive(false);
			helpButton.SetActive(false);
			positionAndScaleUIButtonsWP8();
		}
		
		// Because is_kinder is set true above, this branch always runs: it applies the "WinPhone"
		// pinch variance, enables the back-key exit and hides the grid, capture and load objects.
		// kinderPosAndScaleUi then places everything, reading the aspectRatio computed just
		// before.
		if (is_kinder){
			//utilize touchscript pinch zoom script for WP8 devices
			((PinchZoom)GetComponent(typeof(PinchZoom)) ).SetVariance("WinPhone");

			((ExitAppBackKey)(GetComponent(typeof(ExitAppBackKey))) ).enabled = true;
			GameObject.FindGameObjectWithTag("Grid").SetActive(false);
			captureButton.SetActive(false);
			loadButton.SetActive(false);
			kinderPosAndScaleUi();
		} 

		// Android keeps the default layout path and only changes the back key and pinch variance;
		// its scaling happens later in scaleUIButtons.
		if (is_Android){
			((ExitAppBackKey)(GetComponent(typeof(ExitAppBackKey))) ).enabled = true;
			((PinchZoom)GetComponent(typeof(PinchZoom)) ).SetVariance("Android");
		}

		//buttons whose textures get loaded
		
		
		buttonList.Add(playBackMode);
		buttonList.Add(playButton);
		// NatShareButton must stay at index 2: loadUITextures sizes the glow from buttonList[2].
		buttonList.Add(NatShareButton);

		buttonList.Add(m1);
		buttonList.Add(m2);
		buttonList.Add(m3);
		buttonList.Add(m4);
		buttonList.Add(m5);
		buttonList.Add(m11);
		buttonList.Add(m12);
		buttonList.Add(m13);
		buttonList.Add(m14);
		buttonList.Add(m15);
		buttonList.Add(m19);
		buttonList.Add(m28);
		buttonList.Add(centerize);
		buttonList.Add(unlock);
		buttonList.Add(skipButton);

		// The capture and load buttons are added only outside the kinder layout, which has already
		// deactivated them. With the flags as Awake sets them, the list holds 21 objects: 3 + 12
		// models + 3 + new, save and menu.
		if(!is_WP8){
			buttonList.Add( newButton );
			buttonList.Add( saveButton );
			buttonList.Add( menuButton );
			if(!is_kinder){
			buttonList.Add( captureButton );
			buttonList.Add( loadButton );
			}
		}

		//scale custom color buttons based on screen resolution. Important to scale down but doesn't matter if we scale up since it's just the bg for the texture which will HAVE to be scaled down
		scaleColorButtons();

		//UI button texture load/swap
		loadUITextures();

		//scale the UI buttons
		if( is_iOS || is_Android)
			scaleUIButtons();

		else if(is_Metro){
			((PinchZoom)GetComponent(typeof(PinchZoom)) ).SetVariance("Metro");
			((MetroWindowSize)(GetComponent(typeof(MetroWindowSize))) ).enabled = true;
			// Positioning runs before scaling; both methods walk buttonList, so the list must be
			// complete by this point.
			positionUIButtonsMetro();
			scaleUIButtonsMetro();			
		}

		// Runs on every platform and expects the ConfirmDestroy object to have DestroyIcon,
		// ConfirmButton and CancelButton children.
		ScaleConfirmDestroy();

		// Before the tutorial is done, switchIcons is not applied here; kinderPosAndScaleUi's
		// tutorial rule decides icon visibility until skipToMenu calls it.
		if(PlayerPrefsX.GetBool(completeCheck)){
			switchIcons();
		}

	}

	/// <summary>
	/// Polled every frame; switchIcons clears "IAPCheck", so each time the flag is set, the icon
	/// switch runs only once.
	/// </summary>
	public virtual void Update(){
		if(PlayerPrefsX.GetBool("IAPCheck") == true){

			switchIcons();

		}



	}

	/// <summary>
	/// Walks the children of the "uiIcon" object and reads the integer after the first nine
	/// characters of each name. Numbers 5, 11–15 and 19 are hidden when the "IAP" preference is
	/// false and shown when it is true. In the same pass it moves NatShare and centerize, toggles
	/// ColorBox, the picker's GUITexture and the unlock button, then clears "IAPCheck".
	/// </summary>
	public virtual void switchIcons(){
		GameObject icons = GameObject.FindGameObjectWithTag("uiIcon"); 
		string destroyString = null;
		int my_int=0;

		if(!((bool)PlayerPrefsX.GetBool("IAP"))){
			for(int i=0; i<icons.transform.childCount; i++){
				// Each child name must be at least nine characters long with an integer after
				// them, or Substring or int.Parse throws and the rest of the method is skipped.
				destroyString = icons.transform.GetChild(i).gameObject.name.Substring(9);
				my_int = int.Parse(destroyString);
	
				 // && binds tighter than ||, so this reads (11..15) or 19 or 5; a child named with
				 // suffix "13" becomes 13 and is toggled, while "16" is left alone.
				 if((my_int>10 && my_int<16 || my_int==19 || my_int==5))
				 	icons.transform.GetChild(i).gameObject.SetActive(false);
			}
			// The locked layout moves centerize into (0.97, 0.425), the slot NatShare holds in the
			// unlocked layout, and sends NatShare to x 1.5.
			NatShareButton.transform.localPosition = new Vector3(1.5f, 0.425f, 0);
			centerize.transform.localPosition = new Vector3(0.97f , 0.425f, 0); 
			ColorBox.SetActive(false);
			((GUITexture)picker.GetComponent(typeof(GUITexture))).enabled = false;
			unlock.SetActive(true);
		} else {
			for(int i=0; i<icons.transform.childCount; i++){
				destroyString = icons.transform.GetChild(i).gameObject.name.Substring(9);
				my_int = int.Parse(destroyString);
	
				 if((my_int>10 && my_int<16 || my_int==19 || my_int==5))
				 	icons.transform.GetChild(i).gameObject.SetActive(true);
			}
			centerize.transform.localPosition = new Vector3(0.97f , 0.3f, 0); 
			NatShareButton.transform.localPosition = new Vector3(0.97f , 0.425f, 0); 
			ColorBox.SetActive(true);
			((GUITexture)picker.GetComponent(typeof(GUITexture))).enabled = true;
			unlock.SetActive(false);
		}

		// Clearing the flag here stops Update from calling this method again on the next frame.
		PlayerPrefsX.SetBool("IAPCheck",false);

	}

	public virtual void glowState(bool isThere){
		glow.SetActive(isThere);
	}

	public virtual void glowPos(Vector3 pos){
		glow.transform.position = pos;
	}

	/// <summary>
	/// Switching away from the tutorial also applies the purchase state that Awake skipped while
	/// the tutorial was unfinished.
	/// </summary>
	public virtual void skipToMenu(){
		skipButton.SetActive(false);
		menuButton.SetActive(true);
		switchIcons();
	}

	/// <summary>
	/// The value is cached once in Awake, so it does not follow later screen size changes.
	/// </summary>
	public virtual float GetAspectRatio(){
		return aspectRatio;
	}

	/// <summary>
	/// Gives every "ColorButton" a width scale of 0.1 and a height of 0.1 × aspectRatio; at
	/// 1920×1080, aspect 1.778 gives y = 0.178. ChangeColor.SetTextureSize is called only after
	/// both axes are set.
	/// </summary>
	public virtual void scaleColorButtons(){
		float myScale = 0.1f;
		GameObject[] objects = GameObject.FindGameObjectsWithTag("ColorButton");
		float scaleX;
		float scaleY;
		foreach(GameObject cBox in objects){
			scaleX = myScale;
			// localScale returns a copy of a Vector3 struct, so each axis is changed on a copy and
			// written back.
			Vector3 v = cBox.transform.localScale;
			v.x = scaleX;
			cBox.transform.localScale = v;
			scaleY = myScale * aspectRatio;
			Vector3 vs = cBox.transform.localScale;
			vs.y = scaleY;
			cBox.transform.localScale = vs;
			((ChangeColor)cBox.GetComponent(typeof(ChangeColor)) ).SetTextureSize();
		}

	}

	/// <summary>
	/// Calls LoadHighDensityTextures on each listed button, so every button not skipped by tag must
	/// carry a LoadGUITexture component. The glow is then made 1.3 times the scale of
	/// buttonList[2]; after kinderPosAndScaleUi that gives an x scale of 0.06 × 1.3 = 0.078.
	/// Setting isLoadingUi to true on GlobalVariables marks the buttons as loaded for other
	/// scripts.
	/// </summary>
	public virtual void loadUITextures(){
		GameObject myButton ;
		foreach (object item in buttonList){
			myButton = ((GameObject)(item));
			// Buttons tagged "draw", "bwrgb", "centerize", "bgBackDrop" or "unlock" are skipped,
			// so the centerize and unlock entries in buttonList never load textures here.
			if(myButton.tag != "draw" && myButton.tag != "bwrgb" && myButton.tag != "centerize"){
				if(myButton.tag != "bgBackDrop"){
					if(myButton.tag != "unlock"){
					((LoadGUITexture)(myButton.GetComponent(typeof(LoadGUITexture)))).LoadHighDensityTextures();
					}
				}
			}
		}
		//Adjust scale of glow based off GUITexture button sizes
		glow.transform.localScale = buttonList[2].transform.localScale * 1.3f;

		//let other scripts know the ui buttons are done loading and let them continue to work.
		((GlobalVariables)GetComponent(typeof(GlobalVariables))).isLoadingUi = true;
	}

	/// <summary>
	/// Uses a fixed 0.18 width with height multiplied by aspectRatio, independent of the screen
	/// width in pixels.
	/// </summary>
	public virtual void positionAndScaleUIButtonsWP8(){
		//scaling for everything is different for WP8 and they don't require the width of the screen to scale.
		NatShareButton.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
		playBackMode.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
		playButton.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
	}

	/// <summary>
	/// Scales every "uiIcon" child (0.07 for tag "Model22", 0.09 otherwise), the "draw" children
	/// and the picker, each with height = width × aspectRatio. It pins help, menu and skip to the
	/// top corners and stacks save, new, NatShare and centerize down x = 0.97 at y 0.8, 0.55, 0.425
	/// and 0.3. It then sets the visibility of icons numbered 13–22 and 27 from the tutorial and
	/// purchase flags.
	/// </summary>
	public virtual void kinderPosAndScaleUi(){
		string destroyString = null;
		int my_int=0;
		GameObject icons = GameObject.FindGameObjectWithTag("uiIcon"); 

		for(int i=0; i<icons.transform.childCount; i++){
			// At aspect 1.6 a regular icon gets scale (0.09, 0.144, 1); "Model22" gets (0.07,
			// 0.112, 1).
			if(icons.transform.GetChild(i).tag == "Model22")
			icons.transform.GetChild(i).transform.localScale = new Vector3( 0.07f, 0.07f * aspectRatio, 1);
			else
			icons.transform.GetChild(i).transform.localScale = new Vector3( 0.09f, 0.09f * aspectRatio, 1);
		}

		//scale up draw buttons

		
		GameObject draws = GameObject.FindGameObjectWithTag("draw"); 
		// Assumes a "draw"-tagged object exists and is active; each of its children gets a 0.04
		// width.
		for(int i=0; i<draws.transform.childCount; i=i+1){
			draws.transform.GetChild(i).transform.localScale = new Vector3( 0.04f, 0.04f * aspectRatio, 1);
		}

		picker.transform.localScale = new Vector3( 0.03f, 0.03f * aspectRatio, 1);
		
		//help button
		helpButton.transform.localPosition = new Vector3 ( 0.96f, 0.94f, 0);
		helpButton.transform.localScale = new Vector3( 0.07f, 0.07f * aspectRatio, 1);
		
		//position the menu button in the corner of the ui
		menuButton.transform.localScale = new Vector3( 0.07f, 0.07f * aspectRatio, 1);
		menuButton.transform.localPosition = new Vector3 ( 0.05f, 0.94f, 0);
		
		skipButton.transform.localScale = new Vector3( 0.12f, 0.12f * aspectRatio, 1);
		skipButton.transform.localPosition = new Vector3 ( 0.06f, 0.91f, 0);

		//scale button sizes for right side of screen.
		
		NatShareButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		NatShareButton.transform.localPosition = new Vector3(0.97f , 0.425f, 0); 
		playBackMode.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		playButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		
		
		newButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		newButton.transform.localPosition = new Vector3(0.97f , 0.55f, 0); 

		saveButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		saveButton.transform.localPosition = new Vector3(0.97f , 0.8f, 0); 

		centerize.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
		centerize.transform.localPosition = new Vector3(0.97f , 0.3f, 0); 
		
		// The unlock banner uses fixed x and y scales that are not multiplied by aspectRatio,
		// unlike the other buttons.
		unlock.transform.localScale = new Vector3(0.325f, 0.08f, 1);
		unlock.transform.localPosition = new Vector3(0.55f, 0.07f, 0); 


		string completeCheck = (PlayerPrefs.GetInt("Current Slot")+"TutorialDone");


		// Three cases: tutorial unfinished shows the icons and hides unlock whatever the purchase
		// flag; finished without "IAP" hides them and shows unlock; finished with "IAP" shows
		// them. Numbers also covered by switchIcons (13, 14, 15, 19) end with whatever switchIcons
		// sets, since Awake calls it after this method.
		if (!PlayerPrefsX.GetBool(completeCheck)){
			for(int i=0; i<icons.transform.childCount; i=i+1){
				destroyString = icons.transform.GetChild(i).gameObject.name.Substring(9);
				my_int = int.Parse(destroyString);


				 // Parsed as (13..22) or 27; the same nine-character name rule as in switchIcons
				 // applies.
				 if((my_int>12 && my_int<23 || my_int==27))
				 	icons.transform.GetChild(i).gameObject.SetActive(true);
			}
			unlock.SetActive(false);
		} else if(!((bool)PlayerPrefsX.GetBool("IAP"))){
			for(int i=0; i<icons.transform.childCount; i=i+1){
				destroyString = icons.transform.GetChild(i).gameObject.name.Substring(9);
				my_int = int.Parse(destroyString);

				 if((my_int>12 && my_int<23 || my_int==27))
				 	icons.transform.GetChild(i).gameObject.SetActive(false);
			}
			unlock.SetActive(true);
		} else {
			for(int i=0; i<icons.transform.childCount; i=i+1){
				destroyString = icons.transform.GetChild(i).gameObject.name.Substring(9);
				my_int = int.Parse(destroyString);

				 if((my_int>12 && my_int<23 || my_int==27))
				 	icons.transform.GetChild(i).gameObject.SetActive(true);
			}
			unlock.SetActive(false);
		}
	}	

	/// <summary>
	/// Converts the screen's top-right pixel to world space through the "UiCamera" camera and uses
	/// that point to size and place each "uiIcon" sprite. The x scale becomes 0.2 × corner.x
	/// divided by the sprite's current world width, and y copies x. Names starting "m" are laid out
	/// from the left, names starting "u" from the right; other names are scaled but not moved.
	/// </summary>
	public virtual void positionModelIcons(){
		//grab reference to ui camera, and set world units to our current device screen
		Camera cam = (Camera)GameObject.Find("UiCamera").GetComponent(typeof(Camera));
		// Passing z = 0 converts at the camera's own plane; v3Temp.x and v3Temp.y are the offsets
		// the placement below mirrors with -v3Temp.
		Vector3 v3Temp = cam.ScreenToWorldPoint(new Vector3(UnityBuiltins.parseFloat(Screen.width), UnityBuiltins.parseFloat(Screen.height), 0));
		
		//get gameObjects with the tag model, loop through them

		GameObject[] unityObjects = GameObject.FindGameObjectsWithTag("uiIcon"); 
		float spriteHeight = 0f;
		
		
		// Each name must be at least ten characters long so Substring(9,1) can read the single
		// digit used as the icon's slot.
		foreach(GameObject modelIcon in unityObjects){
			//set the X scale of the sprite based on half the screen ratio. So models cover half the screen.
			var scaleValue = 0.2f * v3Temp.x / ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.x;
			Vector3 scaleX = modelIcon.transform.localScale;
			scaleX.x = scaleValue;
			modelIcon.transform.localScale = scaleX;
			//then set the Y to the X all models have a height of 2, which unity doesn't take into account with models with tags on the y axis :(
			scaleValue = modelIcon.transform.localScale.x;
			Vector3 scaleY = modelIcon.transform.localScale;
			scaleY.y = scaleValue;
			modelIcon.transform.localScale = scaleY;
			//get the sprites height to more accurately place where the model buttons go.
			spriteHeight = ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.y;
			//if we are dealing with the models over on the left hand side, and we are in portrait just pump them up and out of bounds.
			
			if(modelIcon.name.Substring(0,1) == "m"){
				//Vertically position the leftside icons way off to the left so they are not seen until siding finger
				var newYValue = -v3Temp.y + ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.y * (0.5f);
				
				
				// Left and right icons share the same y, -v3Temp.y plus half the sprite height,
				// after the resize above.
				var tempPos = modelIcon.transform.position;
			
				tempPos.y = newYValue;
				modelIcon.transform.position = tempPos;
				//Horizontally position the left side icons based on their sort order in scene editor. So that they loop as expected.
				var newValue = -v3Temp.x + ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.x * (int.Parse(modelIcon.name.Substring(9,1)) -0.5f) ;
				
				
				// Slot digit d places the icon at -v3Temp.x + width × (d - 0.5); d = 1 gives
				// -v3Temp.x + 0.5 × width, and d = 2 lands one width further right.
				var tempPos2 = modelIcon.transform.position;
				
				tempPos2.x = newValue;
				modelIcon.transform.position = tempPos2;
			} else if (modelIcon.name.Substring(0,1) == "u") {
			
			
			
				//Vertically position the rightside icons way off to the left so they are not seen until siding finger
				var newYValue2 = -v3Temp.y + ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.y * (0.5f);
				
				
				var tempPos3 = modelIcon.transform.position;
			
				tempPos3.y = newYValue2;
				modelIcon.transform.position = tempPos3;
				//Horizontally position the left side icons based on their sort order in scene editor. So that they loop as expected.
				var newValue2 = v3Temp.x - ((SpriteRenderer)modelIcon.GetComponent(typeof(SpriteRenderer)) ).GetComponent<Renderer>().bounds.size.x * (int.Parse(modelIcon.name.Substring(9,1)) -0.5f) ;
				
				
				// The mirror of the left side: slot 1 sits at v3Temp.x - 0.5 × width, and higher
				// digits move leftward by one width each.
				var tempPos4 = modelIcon.transform.position;
				
				tempPos4.x = newValue2;
				modelIcon.transform.position = tempPos4;
			
			} 
			
		}
	}

	/// <summary>
	/// Sets help to (0.985, 0.97), then gives each listed button a Metro position by tag: the
	/// bottom-row tags get y = 0.175, load and save go to the left edge, and new and capture get
	/// their own x.
	/// </summary>
	public virtual void positionUIButtonsMetro(){

		float y;

		float x;


		Vector3 helpPos = helpButton.transform.localPosition;
		helpPos.x = 0.985f;
		helpButton.transform.localPosition = helpPos;
		helpPos = helpButton.transform.localPosition;
		helpPos.y = 0.97f;
		helpButton.transform.localPosition = helpPos;
		// The tests after the first group are separate ifs, not an else chain, so a "NewButton"
		// gets y = 0.175 here and then x = 0.41 below.
		foreach (object item in buttonList){
			GameObject modelButton = ((GameObject)(item));
				if((modelButton.tag == "CaptureScreenshot" || modelButton.tag == "NewButton" || modelButton.tag == "PlaybackMode" || modelButton.tag == "PlayButton" || modelButton.tag == "Natshare")){
					y = 0.175f;
					
					Vector3 v2 = modelButton.transform.localPosition;
					v2.y = y;
					modelButton.transform.localPosition = v2;
				
				} if (modelButton.tag == "LoadButton"){
					x = 0.029f;
					
					Vector3 v3 = modelButton.transform.localPosition;
					v3.x = x;
					modelButton.transform.localPosition = v3;

					y = 0.945f;
					
					Vector3 v4 = modelButton.transform.localPosition;
					v4.y = y;
					modelButton.transform.localPosition = v4;
				} else if (modelButton.tag == "SaveButton"){
					x = 0.036f;
					
					Vector3 v5 = modelButton.transform.localPosition;
					v5.x = x;
					modelButton.transform.localPosition = v5;

					y = 0.8f;
					
					Vector3 v6 = modelButton.transform.localPosition;
					v6.y = y;
					modelButton.transform.localPosition = v6;
				}
				if (modelButton.tag == "NewButton"){
					x = 0.41f;
					
					Vector3 v7 = modelButton.transform.localPosition;
					v7.x = x;
					modelButton.transform.localPosition = v7;
				}
				if (modelButton.tag == "CaptureScreenshot"){
					x = 0.59f;
					
					Vector3 v8 = modelButton.transform.localPosition;
					v8.x = x;
					modelButton.transform.localPosition = v8;
				
				}
		}
	}

	/// <summary>
	/// Help gets width 0.03. Each listed button gets width 0.09 (playback and play), 0.05 (load),
	/// 0.072 (save) or 0.056 (any other, including Natshare), with height = width × aspectRatio.
	/// </summary>
	public virtual void scaleUIButtonsMetro(){
		float newScale = 0.03f;
		float y;


		Vector3 v1 = helpButton.transform.localScale;
		v1.x = newScale;
		helpButton.transform.localScale = v1;

		var scaleValue2 = 0.03f * aspectRatio;
		Vector3 v2 = helpButton.transform.localScale;
		v2.y = scaleValue2;
		helpButton.transform.localScale = v2;


		y = 0.056f;

		// The initial y is overwritten on every pass, since each tag path assigns its own width
		// before scaling.
		foreach (object item in buttonList){
			GameObject modelButton = ((GameObject)(item));
				if((modelButton.tag == "PlaybackMode" || modelButton.tag == "PlayButton")){
					y = 0.09f;
				}
				else if (modelButton.tag == "LoadButton"){
					y = 0.05f;
				} else if (modelButton.tag == "SaveButton"){
					y = 0.072f;
				} else {
					y = 0.056f;
				}
				
				Vector3 v3 = modelButton.transform.localScale;
				v3.x = y;
				modelButton.transform.localScale = v3;
				
				var scaleValue3 = y * aspectRatio;
				Vector3 v4 = modelButton.transform.localScale;
				
				v4.y = scaleValue3;
				modelButton.transform.localScale = v4;

		}

	}

	/// <summary>
	/// Help gets width 0.05 and is moved to y = 0.98. Each listed button gets width 0.176
	/// (playback, play, Natshare), 0.1 (load), 0.15 (save) or 0.1234 otherwise, with height = width
	/// × aspectRatio; at aspect 1.5, 0.1234 gives a height of 0.1851.
	/// </summary>
	public virtual void scaleUIButtons(){
		
		print("Aspect ratio : " + aspectRatio);


		
		float newScale = 0.05f;
		float y;


		Vector3 v1 = helpButton.transform.localScale;
		v1.x = newScale;
		helpButton.transform.localScale = v1;

		var scaleValue2 = 0.05f * aspectRatio;
		Vector3 v2 = helpButton.transform.localScale;
		v2.y = scaleValue2;
		helpButton.transform.localScale = v2;

		Vector3 helpPos = helpButton.transform.localPosition;
		helpPos.y = 0.98f;

		helpButton.transform.localPosition = helpPos;


		y = 0.1234f;

		foreach (object item in buttonList){
			GameObject modelButton = ((GameObject)(item));
				if((modelButton.tag == "PlaybackMode" || modelButton.tag == "PlayButton" || modelButton.tag == "Natshare")){
					y = 0.176f;
				}
				else if (modelButton.tag == "LoadButton"){
					y = 0.1f;
				} else if (modelButton.tag == "SaveButton"){
					y = 0.15f;
				} else {
						y = 0.1234f;
				}
				
				Vector3 v3 = modelButton.transform.localScale;
				v3.x = y;
				modelButton.transform.localScale = v3;
				

				var scaleValue3 = y * aspectRatio;
				Vector3 v4 = modelButton.transform.localScale;
				v4.y = scaleValue3;
				modelButton.transform.localScale = v4;

		}
	}

	/// <summary>
	/// Transform.Find returns null for a missing child name, so each of the three children must
	/// exist or the .gameObject access throws.
	/// </summary>
	public virtual void ScaleConfirmDestroy(){
		GameObject destroyIcon = confirmDestroy.transform.Find("DestroyIcon").gameObject;
		GameObject confirmButton = confirmDestroy.transform.Find("ConfirmButton").gameObject;
		GameObject cancelButton = confirmDestroy.transform.Find("CancelButton").gameObject;
		//if ipad, scale differently

		//check to see if ipad or regular device
		if(!( (Screen.width/Screen.dpi ) >= 3.5f) ){
			// Resetting to scale 1 first makes each GetScreenRect width below the unscaled size,
			// so the ratios do not compound when the method runs again.
			destroyIcon.transform.localScale = Vector3.one;
			confirmButton.transform.localScale = Vector3.one;
			cancelButton.transform.localScale = Vector3.one;
			//Scale the confirmDestroyDialog
			var scaleValue = (0.5f * Screen.width) / destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width;
			var newScale = destroyIcon.transform.localScale;
			newScale.x = scaleValue;
			destroyIcon.transform.localScale = newScale;
			//Match the new width of the destroyIcon to the localscale of the buttons
			scaleValue = (0.3f * destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width) / confirmButton.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width;
			// Each button is scaled so its width is 0.3 of the icon's new width; e.g. a 540 px
			// icon and a 200 px button give x = 162 / 200 = 0.81.
			newScale = Vector3.one;
			newScale.x = scaleValue;
			confirmButton.transform.localScale = newScale;
			scaleValue = (0.3f * destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width) / cancelButton.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width;
			newScale = Vector3.one;
			newScale.x = scaleValue;
			cancelButton.transform.localScale = newScale;

			// adjust to aspect ratio / viewport
			var newSize = destroyIcon.transform.localScale.x * aspectRatio * 0.7f;
			// Heights take the new widths × aspectRatio × 0.7, so the dialog parts come out
			// flatter than the wide-screen case.
			var newV = destroyIcon.transform.localScale;
			newV.y = newSize;
			destroyIcon.transform.localScale = newV;

			newSize = confirmButton.transform.localScale.x * aspectRatio * 0.7f;
			newV = confirmButton.transform.localScale;
			newV.y = newSize;
			confirmButton.transform.localScale = newV;

			newSize = cancelButton.transform.localScale.x * aspectRatio * 0.7f;
			newV = cancelButton.transform.localScale;
			newV.y = newSize;
			cancelButton.transform.localScale = newV;


			//Position everything
			//Screen.width

			var value = ((0.25f * destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width) + destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().xMin) / Screen.width;
			// Confirm is centred at a quarter and cancel at three quarters of the icon's width
			// from its left edge, divided by Screen.width into a screen fraction.
			var tempPos = confirmButton.transform.position;
			tempPos.x = value;
			confirmButton.transform.position = tempPos;

			value = ((0.75f * destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().width) + destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().xMin) / Screen.width;
			tempPos = cancelButton.transform.position;
			tempPos.x = value;
			cancelButton.transform.position = tempPos;

			//Screen.height

			value = (destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().yMin + confirmButton.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().height ) / Screen.height;
			// Both buttons share a y of the icon's bottom edge plus the confirm button's height,
			// as a fraction of Screen.height, so they stay on one row.
			tempPos = confirmButton.transform.position;
			tempPos.y = value;
			confirmButton.transform.position = tempPos;

			value = (destroyIcon.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().yMin + confirmButton.GetComponent("GUITexture").GetComponent<GUITexture>().GetScreenRect().height ) / Screen.height;
			tempPos = cancelButton.transform.position;
			tempPos.y = value;
			cancelButton.transform.position = tempPos;

		} else {

			// Wide screens keep the editor widths and only set each height to width × aspectRatio.
			var newSize = destroyIcon.transform.localScale.x * aspectRatio;
			var newV = destroyIcon.transform.localScale;
			newV.y = newSize;
			destroyIcon.transform.localScale = newV;

			newSize = confirmButton.transform.localScale.x * aspectRatio;
			newV = confirmButton.transform.localScale;
			newV.y = newSize;
			confirmButton.transform.localScale = newV;

			newSize = cancelButton.transform.localScale.x * aspectRatio;
			newV = cancelButton.transform.localScale;
			newV.y = newSize;
			cancelButton.transform.localScale = newV;
		}


	}
}
