/*
 * Builds a row of page-indicator dots under this object and slides a white highlight dot along it
 * as the object tagged "MenuSlots" moves. On the first Update, GenDot creates one dot per saved
 * page count plus the white dot "w". ScaleDot then sizes and centres the row from the camera's
 * world extent and records the end positions and step rate. Every frame after that, moveDot maps
 * the pages object's x onto the row. GenDot must run before ScaleDot, because ScaleDot reads the
 * children and the page count that GenDot leaves behind.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DotManager : MonoBehaviour {
	/// <summary>
	/// Starts true and is cleared after the first Update, so the dots are generated and laid out
	/// exactly once.
	/// </summary>
	bool isScal;
	List<GameObject> dotList;
	GameObject whiteDot;
	GameObject pages;
	int numPage;
	/// <summary>
	/// World x the white dot moves per world unit of pages movement; set in ScaleDot.
	/// </summary>
	float incrementor;
	/// <summary>
	/// spos is the x of the dot named "1" and fpos the x of the last dot; moveDot clamps the white
	/// dot between them.
	/// </summary>
	float spos;
	float fpos;

	public DotManager() {
		isScal = true;
		dotList = new List<GameObject>();
	}

	public virtual void Start () {
		// Found once here; moveDot reads this object's x every frame.
		pages = GameObject.FindGameObjectWithTag("MenuSlots");
	}

	public virtual void Update () {
		if(isScal) {
			GenDot();
			ScaleDot();
			isScal = false;
		}

		moveDot ();
	}

	public virtual void ScaleDot () {
		var space = 0.0f;
		var num_page = numPage;
		// World point of the screen's top-right corner; res.x and res.y set the scale of every
		// size, gap and offset below.
		var res = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).transform.localScale = new Vector3(0.12f * res.x, 0.12f * res.x, 0);
			var temp = -(0.92f * res.y);
			var temp_pos = transform.GetChild(i).transform.position;
			temp_pos.y = temp;
			transform.GetChild(i).transform.position = temp_pos;
		}
		
		// Left-most dot x that centres the row: minus half of n dot widths plus n-1 gaps, plus
		// half a dot width, with child 0's width used for every dot. With width 1, gap 0.6 (res.x
		// 5) and 3 pages, -(3 + 1.2)/2 + 0.5 = -1.6, so the dots land at -1.6, 0 and 1.6.
		space = -((transform.GetChild(0).GetComponent<Renderer>().bounds.size.x * num_page + (num_page-1) * 
		          (0.12f * res.x)) * 0.5f) + transform.GetChild(0).GetComponent<Renderer>().bounds.size.x*0.5f;
	
		for(int i = 0; i < transform.childCount; i++) {
			// Every child other than "w" must have a numeric name, since that name is parsed as
			// its 1-based slot.
			if(transform.GetChild(i).name != "w") {
				var temp = space + (int.Parse(transform.GetChild(i).name)-1) * (0.12f * res.x + 
				                                                                transform.GetChild(0).GetComponent<Renderer>().bounds.size.x);
				var temp_pos = transform.GetChild(i).transform.position;
				temp_pos.x = temp;
				transform.GetChild(i).transform.position = temp_pos;
				
				if(int.Parse(transform.GetChild(i).name) == 1) {
					spos = transform.GetChild(i).transform.position.x;
				}
				
				if(int.Parse(transform.GetChild(i).name) == num_page) {
					fpos = transform.GetChild(i).transform.position.x;
				}
			}
		}

		// Dot spacing over 2*res.x. With spacing 1.6 and res.x 5 this is 0.16, so pages moving 10
		// units left moves the white dot one slot right.
		incrementor = (0.12f * res.x + transform.GetChild(0).GetComponent<Renderer>().bounds.size.x)/(2 *  res.x);

		for(int i = 0; i < transform.childCount; i++) {
			// The white dot starts over dot "1".
			if(transform.GetChild(i).name == "w") {
				var temp = spos;
				var temp_pos = transform.GetChild(i).transform.position;
				temp_pos.x = temp;
				transform.GetChild(i).transform.position = temp_pos;
			}
		}

		var temp_col = transform.GetChild(0).transform.position.y;
		// Puts the "smallarmor" object on the dot row and sizes its box collider to 2*res.x wide,
		// 1.2 dot heights tall and 0.2 deep.
		var temp_pos_col = GameObject.FindGameObjectWithTag("smallarmor").transform.position;
		temp_pos_col.y = temp_col;
		GameObject.FindGameObjectWithTag("smallarmor").transform.position = temp_pos_col;
		
		var temp_size = 0.2f;
		var temp_col_size = (GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size;
		temp_col_size.z = temp_size;
		(GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size = temp_col_size;

		var temp_col_size_com = 1.2f * (((transform.GetChild(0).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).
		                                 GetComponent<Renderer>().bounds.size.
		                                 y));
		var temp_col_com = (GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size;
		temp_col_com.y = temp_col_size_com;
		(GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size = temp_col_com;

		var temp_col_size_x = 2 * res.x;
		var temp_col_x = (GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size;
		temp_col_x.x = temp_col_size_x;
		(GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider)) as BoxCollider).size = temp_col_x;
	}

	public virtual void GenDot() {
		Sprite sprite = null;
		// If "MaxPageNum" was never saved, GetInt returns 0 and no numbered dots are made.
		numPage = PlayerPrefs.GetInt("MaxPageNum");
		for(int i = 0; i < PlayerPrefs.GetInt("MaxPageNum"); i++) {
			var stri = (i+1).ToString();
			// dotList[i] is the new dot only because GenDot runs once and dotList starts empty.
			dotList.Add(new GameObject());
			dotList[i].name = stri;
			dotList[i].AddComponent(typeof(SpriteRenderer));
			sprite = Resources.Load("Transluscent_Circle", typeof(Sprite)) as Sprite;
			(dotList[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite;
			(dotList[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingLayerID = 3;
			(dotList[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 1;
	    	// Each numbered dot gets a BoxCollider and a pagenav component.
	    	dotList[i].AddComponent(typeof(BoxCollider));
			dotList[i].AddComponent(typeof(pagenav));
			// Parenting makes the dots children of this object, so ScaleDot's child loops reach
			// them.
			dotList[i].transform.parent = transform;
		}
		// The white dot uses sorting order 2 against the dots' 1 on the same layer, so it is drawn
		// over the row.
		whiteDot = new GameObject();
		whiteDot.name = "w";
		whiteDot.AddComponent(typeof(SpriteRenderer));
		sprite = Resources.Load("White_Circle", typeof(Sprite)) as Sprite;
		(whiteDot.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite;
		(whiteDot.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingLayerID = 3;
		(whiteDot.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 2;
		whiteDot.transform.parent = transform;
	}

	public virtual void moveDot() {
		// Target x is spos - incrementor * pages x, clamped below to [spos, fpos].
		var target_x = spos - incrementor * pages.transform.position.x;
		var whiteDot_pos = whiteDot.transform.position;
		whiteDot_pos.x = target_x;
		whiteDot.transform.position = whiteDot_pos;

		if(whiteDot.transform.position.x < spos){
			var temp = spos;
			var whiteDot_pos2 = whiteDot.transform.position;
			whiteDot_pos2.x = temp;
			whiteDot.transform.position = whiteDot_pos2;
		}
		if(whiteDot.transform.position.x > fpos){
			var temp = fpos;
			var whiteDot_pos2 = whiteDot.transform.position;
			whiteDot_pos2.x = temp;
			whiteDot.transform.position = whiteDot_pos2;
		}

	}

	public virtual void Main() {
	}
}
