/*
 * Lays out and animates a horizontally scrolling carousel of save slots on a menu screen, using
 * scene objects found by tag and values kept in PlayerPrefs. Start stretches the background to
 * fill the screen. Once the "Generation Done" flag is set, Update runs a one-time setup:
 * GeneratePage builds slot objects for slots 8 and up, ScaleUI sizes and places every slot, and
 * GenImg starts. GenImg loads thumbnail textures into a shared TextureDB, then starts activateSlot
 * and sets isStartScale; from then on realTimeScale2 rescales and repositions the slots every
 * frame from the slot container's x position. ScaleUI fills scaleList and slotPosList, the tables
 * realTimeScale2 interpolates, and hands the slot spacing to MoveMenu on the background. A slot's
 * children are found by sorting order, -1 for the thumbnail and 3 for the delete button, matching
 * what GeneratePage assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Each slot is a child of the "MenuSlots" object and is named by its slot number. That name is
/// parsed with int.Parse or float.Parse throughout, so every direct child of the container must
/// have a numeric name.
/// </summary>
[System.Serializable]
public class ManageUiMenu : MonoBehaviour {
	
	
	/// <summary>
	/// Objects made by GeneratePage; entry k of each list belongs to slot k+8, so slot 8 is at
	/// index 0.
	/// </summary>
	private List<GameObject> slotList = new List<GameObject>();
	private List<GameObject> shadowList = new List<GameObject>();
	private List<GameObject> saveSprList = new List<GameObject>();
	private List<GameObject> closeList = new List<GameObject>();


	/// <summary>
	/// Slot scale by distance from the centred slot: index 0 is the centred slot, 1 a neighbour,
	/// and 2 a distance of two or more. ScaleUI writes it and realTimeScale2 reads it.
	/// </summary>
	private float[] scaleList;
	/// <summary>
	/// X offsets from the centre: 0 for the centred slot, then the resting offsets of slots 2 and
	/// 3. After ScaleUI ends, entry 3 holds the gap from slot 3 to slot 4, which spaces every slot
	/// more than two places out.
	/// </summary>
	private float[] slotPosList;
	
	public bool isScaling = true;
	
	private GameObject menubg;
	private GameObject cam;
	private GameObject sl;
	private float ar;
	private int[] rots = new int[]{2,-5,-4 ,4,-3,1};
	/// <summary>
	/// Cleared after the one-time setup in Update, so GeneratePage, ScaleUI and GenImg each run
	/// once per component.
	/// </summary>
	private bool isNew = true;
	/// <summary>
	/// Set only at the end of GenImg, so per-frame layout in Update starts after the thumbnails
	/// have been loaded.
	/// </summary>
	private bool isStartScale;
	private TextureDB texs;
	private bool isNewPage = true;
	
	public Sprite spr;
	public Sprite cSpr;
	public Sprite ASspr;

	
	private GameObject reviewButton;
	private GameObject contactButton;
	private GameObject helpButton;
	
	private GameObject cov;

	private GameObject autoSave;
	
	/// <summary>
	/// Slot scale found by ScaleUI's fitting loop; every slot's size is derived from it.
	/// </summary>
	private float globalScaleFact;
	
	
	/// <summary>
	/// Looks up tagged objects once. FindGameObjectWithTag returns null when no object has the tag,
	/// and the later member accesses on that result would then throw.
	/// </summary>
	void Start() {
		scaleList = new float[3];
		slotPosList = new float[4];


		autoSave = GameObject.FindGameObjectWithTag("extraautosave");



		ar = Screen.height/Screen.width;
		
		menubg = GameObject.FindGameObjectWithTag("MenuBg");
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		sl = GameObject.FindGameObjectWithTag("MenuSlots");
		texs = GameObject.FindGameObjectWithTag("allTextures").GetComponent<TextureDB>();
		
		texs.isNoExit = false;
		
		reviewButton = GameObject.FindGameObjectWithTag("review");
		contactButton = GameObject.FindGameObjectWithTag("contact");
		helpButton = GameObject.FindGameObjectWithTag("menuHelp");
		
		cov = GameObject.FindGameObjectWithTag("coverup");
		
		Vector3 referenceScale = Vector3.one;
        // World point of the top-right screen corner. Its x and y serve as half the visible width
        // and height, which holds when the camera is centred on the origin.
        Vector3 extents =Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
        
        // Scale is wanted size divided by current rendered size, so the background spans 2*extents
        // on each axis. With extents.x 5 and a sprite 4 units wide, the x scale becomes 10/4 =
        // 2.5.
        referenceScale.x=(2.0f * extents.x )/ menubg.GetComponent<SpriteRenderer>().GetComponent<Renderer>().bounds.size.x;
        referenceScale.y =(2.0f * extents.y)/ menubg.GetComponent<SpriteRenderer>().GetComponent<Renderer>().bounds.size.y;
        
        menubg.transform.localScale = referenceScale;
		
		// Gives the coverup, armor and gateArmor colliders the same local size as the background's
		// collider.
		cov.GetComponent<BoxCollider>().size = menubg.GetComponent<BoxCollider>().size;
		GameObject.FindGameObjectWithTag("armor").GetComponent<BoxCollider>().size = menubg.GetComponent<BoxCollider>().size;
        GameObject.FindGameObjectWithTag("gateArmor").GetComponent<BoxCollider>().size = menubg.GetComponent<BoxCollider>().size;
		cov.GetComponent<BoxCollider>().center = new Vector3(-0.5f,-0.5f,-0.5f);
	}
	

	void Update () {
		// Nothing happens until another component sets this flag. The block below then runs once,
		// on the first frame the flag is seen.
		if(PlayerPrefsX.GetBool("Generation Done"))
		{
			if(isNew)
			{
				// Slots from 8 up are built at run time, so they exist before ScaleUI lays out all
				// children. Below 8 used slots, only the children already in the scene are laid
				// out.
				if(PlayerPrefs.GetInt("UsedSlots") >= 8)
					GeneratePage();
				ScaleUI();
				// GenImg yields while reading files, so it finishes on later frames; isStartScale
				// stays false until it does.
				StartCoroutine(GenImg());
				isNew = false;
			}
			if(isStartScale)
				realTimeScale2();	
		}
	}
	
	/// <summary>
	/// Computes the resting size and position of every slot and the tables realTimeScale2
	/// interpolates, then asks MoveMenu to snap to the saved page. It must run after GeneratePage,
	/// because it lays out whatever children the container holds at that moment.
	/// </summary>
	void ScaleUI() {
		float aspectRatio = ((float)Screen.width/Screen.height);
		
		menubg.GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "bg";
	
		Vector3 referenceScale = Vector3.one;
        Vector3 extents =Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		
		// The autosave button's width becomes 15% of extents.x, which is 7.5% of the screen width
		// under the centred-camera reading. Its y scale is set equal to x so the sprite keeps its
		// proportions.
		referenceScale.x=(0.15f * extents.x)/ autoSave.GetComponent<SpriteRenderer>().GetComponent<Renderer>().bounds.size.x;
		referenceScale.y = referenceScale.x;
		autoSave.transform.localScale=referenceScale;
		
		// Places the button 87% of the half-width to the left and 85% of the half-height up, near
		// the top-left corner.
		float xp = -(0.87f * extents.x);
		var tempPos = autoSave.transform.position;
		tempPos.x=xp;
		autoSave.transform.position=tempPos;
		
		float yp = (0.85f * extents.y);
		tempPos = autoSave.transform.position;
		tempPos.y=yp;
		autoSave.transform.position=tempPos;
		
		// Writes size.x back unchanged, then copies it into size.y, which gives a square collider
		// in local units.
		var colliderBase = 1.0f * autoSave.GetComponent<BoxCollider>().size.x;
		var temps = autoSave.GetComponent<BoxCollider>().size;
		temps.x = colliderBase;
		autoSave.GetComponent<BoxCollider>().size=temps;
		
		colliderBase = autoSave.GetComponent<BoxCollider>().size.x;
		temps = autoSave.GetComponent<BoxCollider>().size;
		temps.y = colliderBase;
		autoSave.GetComponent<BoxCollider>().size=temps;

		// The key is "-1SlotSaved". When that flag is set, the autosave button is shown and its
		// collider enabled; otherwise both are left as the scene has them.
		var saveName = -1 + "SlotSaved";
		
		if(PlayerPrefsX.GetBool(saveName))
		{
			autoSave.GetComponent<SpriteRenderer>().enabled=true;
			autoSave.GetComponent<BoxCollider>().enabled=true;
		}



		




		
		// The y scale is multiplied by width/height. On a 16:9 screen (aspect about 1.778) the
		// review button becomes 0.1 by about 0.178.
		reviewButton.transform.localScale = new Vector3(0.1f,0.1f*aspectRatio,1);
		contactButton.transform.localScale = new Vector3(0.08f,0.08f*aspectRatio,1);
		helpButton.transform.localScale = new Vector3(0.08f,0.08f*aspectRatio,1);
		
		
		
		// Maps OverShoot into 1..MaxSlots. With MaxSlots 10, OverShoot 3 gives 13 % 10 = 3, and
		// OverShoot 10 gives 0, which becomes 10. MaxSlots must not be 0, because integer % by
		// zero throws DivideByZeroException.
		int tempLevel = ( PlayerPrefs.GetInt("MaxSlots") + PlayerPrefs.GetInt("OverShoot") ) % PlayerPrefs.GetInt("MaxSlots"); 
		
		if(tempLevel==0)
			tempLevel = PlayerPrefs.GetInt("MaxSlots");
		
		// True only when every slot is used and each of slots 9 through UsedSlots has its
		// SlotSaved flag; slot 8 is not checked.
		bool isAllSlotsFilled = false;
		if(PlayerPrefs.GetInt("UsedSlots") == PlayerPrefs.GetInt("MaxSlots") ){
			isAllSlotsFilled = true;
			string innerSaveString=null;
			for( int i =9;i<=PlayerPrefs.GetInt("UsedSlots");i++)
			{
				innerSaveString = i+"SlotSaved";
				if(!PlayerPrefsX.GetBool(innerSaveString))
				{
					isAllSlotsFilled = false;
					break;
				}
			}
		}
	
			
		// Declared outside the loop, so the fitting loop below runs only for the first child. Its
		// result, globalScaleFact, is reused for all the others.
		bool isOnce = false;
		for(int i=0;i<sl.transform.childCount;i++)
		{
			
			  sl.transform.GetChild(i).GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "slots";

	          Vector3 slotScale;
	          Vector3 slotPos;
	          var tempSca = 0.0f;
	          var sca = 0.1f;
	          var vlMid = 0.0f;
	          // Grows the slot's width from 10% of extents.x in steps of 5% until its height is at
	          // least 45% of 1.7*extents.y. With extents (5,3) and a square sprite the target
	          // height is 2.295. A width of 2.25 at 0.45 falls short, while 2.5 at 0.5 passes, so
	          // the kept scale is the one giving width 2.5.
	          while(!isOnce)
	          {
	              // Resetting to 1 first makes bounds.size the size at unit scale for this object,
	              // so the division below yields an absolute scale.
	              sl.transform.GetChild(i).transform.localScale=new Vector3(1,1,1);
	              slotScale = sl.transform.GetChild(i).transform.localScale;
	              slotScale.x = sca * extents.x / sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.x;
	              sl.transform.GetChild(i).transform.localScale = slotScale;
	              slotScale = sl.transform.GetChild(i).transform.localScale;
	              slotScale.y = sl.transform.GetChild(i).transform.localScale.x;
	              sl.transform.GetChild(i).transform.localScale = slotScale;
	              vlMid = ((1.7f*extents.y) - sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.y);
	              if(!(vlMid > (0.55f*(1.7f*extents.y))))
	                  isOnce = true;
	              sca  = sca + 0.05f;
	              globalScaleFact = sl.transform.GetChild(i).transform.localScale.x;
	          }
	          // tempSca restarts from the fitted scale for each child and is then shrunk inside
	          // the placement loop.
	          tempSca = globalScaleFact;
	          
	          if(int.Parse(sl.transform.GetChild(i).name) == tempLevel && PlayerPrefs.GetInt("UsedSlots") == PlayerPrefs.GetInt("MaxSlots"))
	          {
	              if(isAllSlotsFilled)
	              {
	                  slotScale = sl.transform.GetChild(i).transform.localScale;
	                  slotScale.x = sl.transform.GetChild(i).transform.localScale.x + 0.1f;
	                  sl.transform.GetChild(i).transform.localScale = slotScale;
	                  slotScale = sl.transform.GetChild(i).transform.localScale;
	                  slotScale.y = sl.transform.GetChild(i).transform.localScale.y + 0.1f;
	                  sl.transform.GetChild(i).transform.localScale = slotScale;
	              }
	          }
	          
	          // Slot 1 is the centred reference. It gets full scale at x 0 and fills entry 0 of
	          // both tables.
	          if(int.Parse(sl.transform.GetChild(i).name) == 1)
	          {
	          	slotScale = sl.transform.GetChild(i).transform.localScale;
	          	slotScale.x = tempSca;
	          	sl.transform.GetChild(i).transform.localScale = slotScale;
	          	slotScale = sl.transform.GetChild(i).transform.localScale;
	          	slotScale.y = tempSca;
	          	sl.transform.GetChild(i).transform.localScale = slotScale;
	              slotPos = sl.transform.GetChild(i).transform.position;
	              slotPos.x = 0;
	              sl.transform.GetChild(i).transform.position = slotPos;
	              slotPos = sl.transform.GetChild(i).transform.position;
	              slotPos.y = 0;
	              sl.transform.GetChild(i).transform.position = slotPos;
	              
	              scaleList[0] = sl.transform.GetChild(i).transform.localScale.x;
	              slotPosList[0] = 0;
	          }
	          else
	          {
	              // Slot n is placed as if slot 1 were centred, walking j from n down to 1. The
	              // first step adds half of this slot's width at full scale. Every later step adds
	              // the gap (3% of extents.x) plus the width at the current scale, or half that
	              // width on the last step.
	              var baseBetween = extents.x * 0.03f;
	              var slotIter = 0.0f;
	              var slotNumber = 0;
	              var isFirst = true;
	              for(var j=int.Parse(sl.transform.GetChild(i).name);j>0;j--)
	              {
	                  slotNumber++;
	                  
	                  if(isFirst)
	                  {
	                      slotScale = sl.transform.GetChild(i).transform.localScale;
	                      slotScale.x = tempSca;
	                      sl.transform.GetChild(i).transform.localScale = slotScale;
	                      slotScale = sl.transform.GetChild(i).transform.localScale;
	                      slotScale.y = tempSca;
	                      sl.transform.GetChild(i).transform.localScale = slotScale;
	                      var y = sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.x;
	                      slotIter = slotIter + (y*0.5f);
	                      isFirst = false;
	                  }
	                  else
	                  {
	                  	// Only the second and third steps shrink the scale, by 0.7 and then by a
	                  	// further 0.49. From the fourth step on, tempSca keeps its value, so slots
	                  	// farther out all use 0.343 of the fitted scale.
	                  	if(slotNumber < 4)
	                  	{
	                  		var tempNum = int.Parse(sl.transform.GetChild(i).name)-j;
	                  		
	                  		for(;tempNum>0;tempNum--)
	                  		{
	                  			tempSca = tempSca*0.7f;
	                  		}
	                  	}
	                  	
	                      slotScale = sl.transform.GetChild(i).transform.localScale;
	                      slotScale.x = tempSca;
	                      sl.transform.GetChild(i).transform.localScale = slotScale;
	                      slotScale = sl.transform.GetChild(i).transform.localScale;
	                      slotScale.y = tempSca;
	                      sl.transform.GetChild(i).transform.localScale = slotScale;
	                      var y = sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.x;
	                      
	                      // The step for j = 1 adds only half the width, because the position
	                      // being computed is a centre.
	                      if((j-1)==0)
	                      	slotIter = slotIter + baseBetween + (y * 0.5f) ;
	                      else
	                      	slotIter = slotIter + baseBetween + y;
	                  }
	              }
	              // For slot 2, with fitted width w and gap g, the offset is w/2 + (g + 0.35w) =
	              // 0.85w + g, at 0.7 of the fitted scale. The same distance goes to MoveMenu as
	              // snapInc, which realTimeScale2 also treats as the container's travel per slot.
	              if(int.Parse(sl.transform.GetChild(i).name) == 2)
	              {
	                  scaleList[1] = sl.transform.GetChild(i).transform.localScale.x;
	                  slotPosList[1] = (slotIter);
					((MoveMenu)menubg.GetComponent(typeof(MoveMenu))).snapInc = slotIter;
					((MoveMenu)menubg.GetComponent(typeof(MoveMenu))).isCalc = true;
	              }
	              
	              // For slot 3 the offset is w/2 + (g + 0.7w) + (g + 0.1715w) = 1.3715w + 2g, at
	              // 0.343 of the fitted scale.
	              if(int.Parse(sl.transform.GetChild(i).name) == 3)
	              {
	                  scaleList[2] = sl.transform.GetChild(i).transform.localScale.x;
	                  slotPosList[2] = slotIter;
	              }
	              if(int.Parse(sl.transform.GetChild(i).name) == 4)
	                  slotPosList[3] = slotIter;
	              
	              slotPos = sl.transform.GetChild(i).transform.position;
	              slotPos.x = slotIter;
	              sl.transform.GetChild(i).transform.position = slotPos;
	              
	              slotPos = sl.transform.GetChild(i).transform.position;
	              slotPos.y = 0;
	              sl.transform.GetChild(i).transform.position = slotPos;
	          }
		}

		// Turns entry 3 into the spacing between slots 3 and 4. If no slot is named 4, entry 3 was
		// never written, and the result is minus slot 3's offset.
		slotPosList[3] = slotPosList[3] - slotPosList[2];
		((MoveMenu)menubg.GetComponent(typeof(MoveMenu))).snapToNum(PlayerPrefs.GetInt("SnapPageNum")-1);
	}
	
	
	
	/// <summary>
	/// Per-frame layout. From how far the container has scrolled, it finds the fractional slot
	/// number at the centre. Each slot then gets a scale and x position interpolated from scaleList
	/// and slotPosList by its distance to that number.
	/// </summary>
	void realTimeScale2(){
		// With snapInc 2 and the container at x -3, index is 3/2 + 1 = 2.5, halfway between slots
		// 2 and 3. Only the magnitude of x is used.
		float index = Mathf.Abs(sl.transform.position.x) / ((MoveMenu)menubg.GetComponent(typeof(MoveMenu))).snapInc + 1;
		
		var tempDistance = 0.0f;
		var tempScale = 0.0f;
		var tempInd = 0.0f;
		var temppd = 0.0f;
		
		for(var i =0;i<sl.transform.childCount;i++)
		{
			tempDistance = Mathf.Abs(index -  float.Parse(sl.transform.GetChild(i).name));
			
			// Distances beyond 2 use the smallest scale; this clamped value feeds only the scale.
			if(!(tempDistance <= 2))
				tempDistance = 2;
				
			tempInd = Mathf.Floor(tempDistance);
			
			temppd = tempInd;
			
			var otherInd = tempInd + 1;
			
			var othertempInd = otherInd;
			
			// At a clamped distance of exactly 2 there is no next entry, so scaleList[2] is used
			// as it is. Otherwise the scale is linear between neighbouring entries: at distance
			// 0.5 it lies halfway between scaleList[0] and scaleList[1].
			if(otherInd>2)
			{
				otherInd = 2;

				tempScale = scaleList[ (int) tempInd];
				
			}
			else
			{
				tempScale = scaleList[(int) tempInd] + ( scaleList[(int) otherInd] - scaleList[(int) tempInd]) * (tempDistance - temppd) / (othertempInd - temppd); 
				
				
			}
			
			// A slot whose MenuSlotUnitCube has isSel set keeps its current scale but is still
			// moved below.
			if(!sl.transform.GetChild(i).GetComponent<MenuSlotUnitCube>().isSel)
			{
				var slotScale = sl.transform.GetChild(i).transform.localScale;
				slotScale.x = tempScale;
				sl.transform.GetChild(i).transform.localScale = slotScale;
				slotScale = sl.transform.GetChild(i).transform.localScale;
				slotScale.y = tempScale;
				sl.transform.GetChild(i).transform.localScale = slotScale;
			}
			
			// The distance is recomputed without the clamp, so slots beyond two places are spread
			// by their true distance.
			tempDistance = Mathf.Abs(index -  float.Parse(sl.transform.GetChild(i).name));
			tempInd = Mathf.Floor(tempDistance);
			
			temppd = tempInd;
			
			otherInd = tempInd + 1;
			
			othertempInd = otherInd;
			
			if(otherInd<=2)
			{
				
				// tempScale lies a certain fraction of the way between two scaleList entries, so
				// this takes the same fraction between the matching slotPosList entries. The
				// divisor is nonzero while neighbouring scaleList entries differ, which ScaleUI's
				// 0.7 factors give for a positive fitted scale.
				var slotOffset = slotPosList[(int) tempInd] + 
				( slotPosList[(int) otherInd] - slotPosList[(int) tempInd]) * 
				(tempScale - scaleList[(int) tempInd]) / 
				(scaleList[(int) otherInd] - scaleList[(int) tempInd]); 
				
				if(float.Parse(sl.transform.GetChild(i).name) > index)
				{
					// The terms |x| - (index-1)*slotPosList[1] cancel to about zero while snapInc
					// still equals slotPosList[1] as ScaleUI set it. A slot's world x therefore
					// ends up as +offset for slots numbered above the centre value and -offset for
					// the rest.
					var newPos = Mathf.Abs(sl.transform.position.x) - (index-1) * slotPosList[1] +  slotOffset;
					
					var slotPos = sl.transform.GetChild(i).transform.position;
					slotPos.x = newPos;
					sl.transform.GetChild(i).transform.position = slotPos;
				}
				else
				{
					var newPos = Mathf.Abs(sl.transform.position.x) - (index-1) * slotPosList[1] -  slotOffset;
					
					var slotPos = sl.transform.GetChild(i).transform.position;
					slotPos.x = newPos;
					sl.transform.GetChild(i).transform.position = slotPos;
				}
				
				
			}
			else
			{
				// Beyond two places, each further unit of distance adds slotPosList[3], the gap
				// from slot 3 to slot 4. At distance 3.5 the offset is slotPosList[2] +
				// 1.5*slotPosList[3].
				tempDistance -= 2;
				
				if(float.Parse(sl.transform.GetChild(i).name) > index)
				{
					var newPos = Mathf.Abs(sl.transform.position.x) - (index-1) * slotPosList[1] + 
					slotPosList[2] + 
					 tempDistance * slotPosList[3];
					 
					 var slotPos = sl.transform.GetChild(i).transform.position;
					 slotPos.x = newPos;
					 sl.transform.GetChild(i).transform.position = slotPos;
				}
				else
				{
					var newPos = Mathf.Abs(sl.transform.position.x) - (index-1) * slotPosList[1] - 
					slotPosList[2] - 
					 tempDistance * slotPosList[3];
					
					var slotPos = sl.transform.GetChild(i).transform.position;
					slotPos.x = newPos;
					sl.transform.GetChild(i).transform.position = slotPos;
				}
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Layout driven by each slot's current x rather than by the scroll offset: sorting order and
	/// scale both fall with distance from the screen centre.
	/// </summary>
	void realTimeScale () {
		var a = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));
		float pos = 0.0f;
		var order = 0;
		
		for( int i=0;i<sl.transform.childCount;i++)
		{
			pos = sl.transform.GetChild(i).transform.position.x;
			
			// With half-width a.x = 5, a slot at x 0 gets (5-0)/2.25 truncated to 2, a slot at x 3
			// gets 0, and slots past the screen edge get negative orders.
			order = (int)((a.x - Mathf.Abs(pos) )/ (a.x*0.45f));
			
			// For slots named above 4, the child sprites get the same sorting order as the slot.
			if(int.Parse(sl.transform.GetChild(i).name) > 4)
			{
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = order;
				
				
				for(int j =0;j<sl.transform.GetChild(i).transform.childCount;j++)
					sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = order;
			}	
			else
			{
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = order;
			}
			
			// Clamping x to ±a.x keeps the scale from going below globalScaleFact - 0.7.
			if(!(pos <= a.x))
				pos = a.x;
			
			if(!(pos >= -a.x))
				pos = -a.x;
			
			// The scale falls linearly by 0.7 from the centre to the screen edge.
			pos = globalScaleFact - (Mathf.Abs(pos)/a.x) * 0.7f;
			
			var slotScale = sl.transform.GetChild(i).transform.localScale;
			slotScale.x = pos;
			sl.transform.GetChild(i).transform.localScale = slotScale;
			slotScale = sl.transform.GetChild(i).transform.localScale;
			slotScale.y = pos;
			sl.transform.GetChild(i).transform.localScale = slotScale;
		}
	}
	
	
	/// <summary>
	/// Chooses each slot's frame sprite by slot number and saved state, shows or hides its children
	/// and colliders, then reverses the input settings GenImg made. Each else binds to the nearest
	/// if, so slots named 1 to 7 get a fixed sprite when saved and the blank outline otherwise.
	/// </summary>
	IEnumerator activateSlot () {
		string sname=null;
		
		for(int i =0;i < sl.transform.childCount;i++){
			var slotSaved = sl.transform.GetChild(i).name + "SlotSaved";
			if(sl.transform.GetChild(i).name == "1")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Unit_Cube";
				spr = (Sprite)Resources.Load(sname, typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "2")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model1";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "3")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model2";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "4")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model3";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "5")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model4";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "6")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model5";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "7")
			if(PlayerPrefsX.GetBool(slotSaved)){
				sname = "Model6";
				spr = (Sprite)Resources.Load(sname,typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			else if(sl.transform.GetChild(i).name == "8") {
				print("Auto save count is " + PlayerPrefs.GetInt("autosaveCount"));
				if(PlayerPrefs.GetInt("autosaveCount") > 0 )
				{
					spr = (Sprite)Resources.Load("Plain_Thumbnail_Autosave",typeof(Sprite));
					sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;


					// Starting size of the texture; the loaded JPEG then replaces its contents.
					Texture2D autosavetex = new Texture2D(Screen.width / 3, Screen.height / 3 ,TextureFormat.RGB24,false);
					string ASimgPath ="file://" + Application.persistentDataPath + "/" + "autosaveSlot" + ".jpg";
					var ASwww = new WWW(ASimgPath);
					// Suspends the coroutine until the file read completes, so the remaining slots
					// wait for this one.
					yield return ASwww;

					ASwww.LoadImageIntoTexture(autosavetex);
					ASwww.Dispose();
					ASspr = Sprite.Create(autosavetex,new Rect(0,0,autosavetex.width, autosavetex.height),new Vector2(0.5f,0.5f));




						for(var ASj = 0;ASj<sl.transform.GetChild(i).transform.childCount;ASj++){
							// Children with sorting order -1 are the thumbnail holders, as
							// GeneratePage sets them.
							if(sl.transform.GetChild(i).GetChild(ASj).GetComponent<SpriteRenderer>().sortingOrder == -1){
								sl.transform.GetChild(i).GetChild(ASj).GetComponent<SpriteRenderer>().sprite = ASspr;
						
								var childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								childScale.x  = 1.0f;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;
								childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								childScale.y  = 1.0f;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;
			
								childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								// Scale is 0.86 times the frame size divided by the thumbnail size
								// at unit scale, so the picture covers 86% of the frame on each
								// axis. A 3-unit frame and a 6-unit image give 0.43.
								childScale.x = 0.86f * sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.x / sl.transform.GetChild(i).GetChild(ASj).GetComponent<Renderer>().bounds.size.x;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;
								childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								childScale.y = 0.86f * sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.y / sl.transform.GetChild(i).GetChild(ASj).GetComponent<Renderer>().bounds.size.y;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;

							}
						}
				}
				else
				{
					// With no autosave, the thumbnail child gets the Unit_Cube sprite at unit
					// scale.
					spr = (Sprite)Resources.Load("Plain_Thumbnail_Autosave",typeof(Sprite));
					sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
					
					sname = "Unit_Cube";
					spr = (Sprite)Resources.Load(sname,typeof(Sprite));


					Texture2D autosavetex = new Texture2D(Screen.width / 3, Screen.height / 3 ,TextureFormat.RGB24,false);
					string ASimgPath ="file://" + Application.persistentDataPath + "/" + "autosaveSlot" + ".jpg";
					var ASwww = new WWW(ASimgPath);
					yield return ASwww;

					ASwww.LoadImageIntoTexture(autosavetex);
					ASwww.Dispose();
					ASspr = Sprite.Create(autosavetex,new Rect(0,0,autosavetex.width, autosavetex.height),new Vector2(0.5f,0.5f));




						for(var ASj = 0;ASj < sl.transform.GetChild(i).transform.childCount;ASj++){
							if(sl.transform.GetChild(i).GetChild(ASj).GetComponent<SpriteRenderer>().sortingOrder == -1){
								sl.transform.GetChild(i).GetChild(ASj).GetComponent<SpriteRenderer>().sprite = spr;
						
								var childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								childScale.x  = 1;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;
								childScale = sl.transform.GetChild(i).GetChild(ASj).transform.localScale;
								childScale.y  = 1;
								sl.transform.GetChild(i).GetChild(ASj).transform.localScale = childScale;
							}
						}
				}
			} 
			else if(PlayerPrefsX.GetBool(slotSaved))
			{
				// Slots 9 and up use the bordered frame when saved and the outline otherwise.
				spr = (Sprite)Resources.Load("Plain_Thumbnail_save_border",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
				
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled =true;
			}
			else{
				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				sl.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = spr;
			}
			
			// Children and colliders follow the SlotSaved flag. Among the children, only the one
			// with order 3, the delete button, has its collider toggled.
			if(PlayerPrefsX.GetBool(slotSaved))
			{
				for(var j =0;j<sl.transform.GetChild(i).transform.childCount;j++){
					sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().enabled = true; 
					
					if(sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder == 3)
						sl.transform.GetChild(i).GetChild(j).GetComponent<BoxCollider>().enabled = true; 
				}
				
				sl.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
			}
			else
			{
				for(var j =0;j<sl.transform.GetChild(i).transform.childCount;j++){
					sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().enabled = false; 
					
					if(sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder == 3)
						sl.transform.GetChild(i).GetChild(j).GetComponent<BoxCollider>().enabled = false; 
				}
				
				sl.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
			}
			
		}
		
		// Reverses what GenImg set before loading: the coverup collider goes off and the review,
		// contact and help flags go back to true.
		cov.GetComponent<BoxCollider>().enabled = false;
		((SendToReview)reviewButton.GetComponent(typeof(SendToReview))).isReview=true;
		((SendToContact)contactButton.GetComponent(typeof(SendToContact))).isContact=true;
		((helpcard)helpButton.GetComponent(typeof(helpcard))).isHelp=true;
	}
	
	/// <summary>
	/// Makes sure TextureDB holds a texture for each slot above 8, reading them only when it holds
	/// fewer than UsedSlots - 8. It then puts those textures on the saved slots and hands over to
	/// activateSlot. While reading, the coverup collider is on and the review, contact and help
	/// flags are false.
	/// </summary>
	public IEnumerator GenImg()
	{
		string slotSaved=null;
		string legacyString=null;
		
		// Skipped when TextureDB already holds enough entries, so textures held from an earlier
		// pass are reused.
		if(PlayerPrefs.GetInt("UsedSlots") > 8 && texs.GetLength() < PlayerPrefs.GetInt("UsedSlots") - 8)
		{
			cov.GetComponent<BoxCollider>().enabled = true;
			((SendToReview)reviewButton.GetComponent(typeof(SendToReview))).isReview=false;
			((SendToContact)contactButton.GetComponent(typeof(SendToContact))).isContact=false;
			((helpcard)helpButton.GetComponent(typeof(helpcard))).isHelp=false;
			
			for(var i = 0;i<sl.transform.childCount;i++)
			{
				slotSaved = sl.transform.GetChild(i).name + "SlotSaved";
				legacyString = sl.transform.GetChild(i).name + "legacy";
				
				// Only slots 9 to UsedSlots are read. Slot n's texture goes to TextureDB index
				// n-8, so slot 9 uses index 1.
				if(int.Parse(sl.transform.GetChild(i).name) <= PlayerPrefs.GetInt("UsedSlots") && int.Parse(sl.transform.GetChild(i).name) > 8)
				{
					Texture2D tex = new Texture2D (Screen.width/3, Screen.height/3, TextureFormat.RGB24, false);
					
					
					// A slot flagged legacy stores its image as a Base64 string in PlayerPrefs
					// under "<n> Grid Image", and the decoded image replaces tex. A slot that is
					// neither legacy nor saved stores the blank texture.
					if(PlayerPrefsX.GetBool(legacyString))
					{
						string gridImString = sl.transform.GetChild(i).name + " Grid Image";
						string gridOldImg = PlayerPrefs.GetString(gridImString);
						byte[] decodedBytes = System.Convert.FromBase64String(gridOldImg);
						Texture2D newTexture = new Texture2D(Screen.width/2,Screen.height/2);
						newTexture.LoadImage(decodedBytes);
						tex = newTexture;
					}
					else if(PlayerPrefsX.GetBool(slotSaved))
					{
						string imgPath ="file://" + Application.persistentDataPath + "/" + "saveSlot" + sl.transform.GetChild(i).name + ".jpg";
						var www = new WWW(imgPath);
						yield return www;
						
						www.LoadImageIntoTexture(tex);
						www.Dispose();
					}
					texs.FillElement(tex,int.Parse(sl.transform.GetChild(i).name)-8);
				}
			}
		}	
		
		cov.GetComponent<GUITexture>().enabled =false;
		
		if(PlayerPrefs.GetInt("UsedSlots") > 8)
		{
			for(var i = 0;i<sl.transform.childCount;i++)
			{
				slotSaved = sl.transform.GetChild(i).name + "SlotSaved";
				
				if(int.Parse(sl.transform.GetChild(i).name) <= PlayerPrefs.GetInt("UsedSlots") && int.Parse(sl.transform.GetChild(i).name) > 8)
				{
					
					if(PlayerPrefsX.GetBool(slotSaved))
					{
						// Builds a sprite covering the whole stored texture, with its pivot at the
						// centre.
						cSpr = Sprite.Create(texs.GetElement(int.Parse(sl.transform.GetChild(i).name)-8),new Rect(0,0,texs.GetElement(int.Parse(sl.transform.GetChild(i).name)-8).width, texs.GetElement(int.Parse(sl.transform.GetChild(i).name)-8).height),new Vector2(0.5f,0.5f));
						
						for(var j =0;j<sl.transform.GetChild(i).transform.childCount;j++){
							if(sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder == -1){
								sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sprite = cSpr;
						
								var childScale = sl.transform.GetChild(i).GetChild(j).transform.localScale;
								childScale.x  = 1.0f;
								sl.transform.GetChild(i).GetChild(j).transform.localScale = childScale;
								childScale = sl.transform.GetChild(i).GetChild(j).transform.localScale;
								childScale.y  = 1.0f;
								sl.transform.GetChild(i).GetChild(j).transform.localScale = childScale;
			
								childScale = sl.transform.GetChild(i).GetChild(j).transform.localScale;
								childScale.x = 0.86f * sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.x / sl.transform.GetChild(i).GetChild(j).GetComponent<Renderer>().bounds.size.x;
								sl.transform.GetChild(i).GetChild(j).transform.localScale = childScale;
								childScale = sl.transform.GetChild(i).GetChild(j).transform.localScale;
								childScale.y = 0.86f * sl.transform.GetChild(i).GetComponent<Renderer>().bounds.size.y / sl.transform.GetChild(i).GetChild(j).GetComponent<Renderer>().bounds.size.y;
								sl.transform.GetChild(i).GetChild(j).transform.localScale = childScale;
			
							}
						}
					}
				}
			}
		}
		
		// Setting isStartScale lets Update begin per-frame layout; activateSlot then finishes the
		// setup and releases the block.
		PlayerPrefsX.SetBool("loadTex",true);
		isStartScale = true;
		StartCoroutine(activateSlot());
	}
	
	/// <summary>
	/// Builds one slot object for each number from 8 to UsedSlots under MenuSlots. Each has three
	/// children told apart by sorting order: a shadow (-2), a thumbnail holder using the
	/// saveOverlay material (-1) and a delete button with DeleteSlot (3). The children's renderers
	/// and every collider start disabled, and activateSlot enables them for saved slots.
	/// </summary>
	void GeneratePage(){
		// Update also clears this flag after the setup returns.
		isNew = false;

		Sprite spr = null;
		Material saveMaterial = null;

		saveMaterial = (Material)Resources.Load("saveOverlay",typeof(Material));
		
		for(var i = 8;i<=PlayerPrefs.GetInt("UsedSlots");i++){
			
			// The object's name is its slot number, which ScaleUI and the rest of the file parse.
			string name  = i + "";
			
				slotList.Add(new GameObject());
				slotList[i-8].name = name;

				slotList[i-8].AddComponent(typeof(SpriteRenderer));
				slotList[i-8].AddComponent(typeof(MenuSlotUnitCube));
				slotList[i-8].AddComponent(typeof(BoxCollider));
				slotList[i-8].GetComponent<BoxCollider>().enabled =false;
				// Collider sizes are in the slot's local units, so they scale with it.
				slotList[i-8].GetComponent<BoxCollider>().size = new Vector3(2.89f,2.98f,0.2f);

				spr = (Sprite)Resources.Load("Plain_Thumbnail_outline",typeof(Sprite));
				slotList[i-8].GetComponent<SpriteRenderer>().sprite = spr;
				slotList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "slots";
				slotList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = 1;
				slotList[i-8].transform.parent = GameObject.FindGameObjectWithTag("MenuSlots").transform;
				
				
					shadowList.Add(new GameObject());
					shadowList[i-8].name = "Plain_Thumbnail_Shadow";
					
					shadowList[i-8].AddComponent(typeof(SpriteRenderer));
					spr = (Sprite)Resources.Load("Plain_Thumbnail_Shadow",typeof(Sprite));
					shadowList[i-8].GetComponent<SpriteRenderer>().sprite = spr;
					shadowList[i-8].GetComponent<SpriteRenderer>().color = new Color(0.404f,0.404f,0.404f,1);
					shadowList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "slots";
					shadowList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = -2;
					shadowList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = false;
					
					shadowList[i-8].transform.parent = slotList[i-8].transform;
					// Offsets the shadow down and to the right of its frame.
					shadowList[i-8].transform.localPosition = new Vector3(0.2f,-0.2f,0);
					
					saveSprList.Add(new GameObject());
					saveSprList[i-8].name = "saveSpr";
					
					saveSprList[i-8].AddComponent(typeof(SpriteRenderer));
					
					saveSprList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "slots";
					saveSprList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = -1;
					saveSprList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = false;
					
					saveSprList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().material = saveMaterial;
					
					saveSprList[i-8].transform.parent = slotList[i-8].transform;
					saveSprList[i-8].transform.localPosition = new Vector3(0.03f,0.01f,0);
					
					closeList.Add(new GameObject());
					closeList[i-8].name = "sCircled_X";
					
					closeList[i-8].AddComponent(typeof(SpriteRenderer));
					closeList[i-8].AddComponent(typeof(DeleteSlot));
					closeList[i-8].AddComponent(typeof(BoxCollider));
					closeList[i-8].GetComponent<BoxCollider>().enabled =false;
					closeList[i-8].GetComponent<BoxCollider>().size = new Vector3(1.8f,1.8f,0.2f);
					closeList[i-8].GetComponent<BoxCollider>().center = new Vector3(0,0,-0.2f);
					
					spr = (Sprite)Resources.Load("Circled_X",typeof(Sprite));
					closeList[i-8].GetComponent<SpriteRenderer>().sprite = spr;
					closeList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingLayerName = "slots";
					closeList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().sortingOrder = 3;
					closeList[i-8].GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = false;
					
					closeList[i-8].transform.parent = slotList[i-8].transform;
					
					// Places the delete button at the frame's upper-right corner at half scale,
					// slightly in front on z.
					closeList[i-8].transform.localPosition = new Vector3(1.3f,1.3f,-0.01f);
					closeList[i-8].transform.localScale = new Vector3(0.5f,0.5f,1);
				}
				
				// Deactivates slot 8's delete button. closeList has at least one entry here,
				// because Update calls this method only when UsedSlots is 8 or more.
				closeList[0].SetActive(false);
			}
		}
