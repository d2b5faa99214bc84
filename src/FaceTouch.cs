/*
 * Turns a press on a block face into a face hit for the ColorUVMap on the same object. OnMouseDown
 * first applies the GlobalVariables flags and a screen-region test, and for certain block names
 * builds a temporary collider cube. It then locks the shared no* flags and casts a ray from the
 * camera. The hit triangle index picks one pair of triangles (a quad), whose vertices are taken
 * into world space and checked with EaseSwing.getC. A rejected quad restores the flags; an
 * accepted one is trimmed and passed with the hit normal to one of six HitFace methods. Awake must
 * run first, because it caches the references these steps use.
 */
using UnityEngine;

[System.Serializable]
public class FaceTouch : MonoBehaviour {
   Camera cam;
   ColorUVMap map;
   /// <summary>
   /// Shared with other components: this script reads its spawn, animation and tutorial flags and
   /// writes its counter and no* flags.
   /// </summary>
   GlobalVariables global;
   PlaybackMode playback;
   /// <summary>
   /// Helper cube built on some presses; held in a field and destroyed within the same call.
   /// </summary>
   GameObject bCube;

   public FaceTouch() {
   }

	public virtual void Awake () {
		// Cached once; FindGameObjectWithTag and Find return null if no such object exists, and
		// the GetComponent call on it would then throw.
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)) as Camera;
		map = GetComponent(typeof(ColorUVMap)) as ColorUVMap;
		global = GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)) as GlobalVariables;
		playback = GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)) as PlaybackMode;
	}

	public virtual void OnMouseDown () {
		// Nothing happens unless spawning is on and no animated object is being spawned.
		if (!global.spawnBlock)
			return;
		if (global.animObjSpawn)
			return;
		// The four screen checks together accept only presses with x between 9% and 80% of the
		// width and y between 31% and 88% of the height. A press at (50%, 20%) passes this first
		// test but fails the y >= 0.31 test below.
		if (!(Input.mousePosition.y/Screen.height >= 0.156f))
			return;
		if (!(Input.mousePosition.x/Screen.width <= 0.92f))
			return;
        if (!(Input.mousePosition.x / Screen.width >= 0.09f  && Input.mousePosition.y / Screen.height <= 0.88f))
            return;

        if (!(Input.mousePosition.x / Screen.width <= 0.80f && Input.mousePosition.y / Screen.height >= 0.31f))
            return;

        
		// Set before the tutorial return, so it is cleared even in tutorial mode.
		global.isAnimatedObjMove = false;

		// Cylinder, fChimney, Arch, Wedge and Quadspike get a cube helper with a MeshCollider
		// placed over them, so the ray below can hit that cube's triangles. The helper is
		// destroyed right after; Destroy waits for the end of the frame, so the ray still hits it
		// and no return below leaves it in the scene.
		if (this.name == "Cylinder" || this.name == "fChimney") {
			bCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			(bCube.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
			bCube.transform.parent = transform;
			bCube.transform.localPosition = Vector3.zero;
			bCube.transform.localRotation = Quaternion.identity;
			// A 1.01 scale makes the helper slightly larger than a unit cube in the block's local
			// space.
			bCube.transform.localScale = new Vector3(1.01f, 1.01f, 1.01f);
			bCube.AddComponent(typeof(MeshCollider));
			Debug.Log(bCube.name);
		} else if (this.name == "Arch") {
			bCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			(bCube.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
			bCube.transform.parent = transform;
			bCube.transform.localPosition = Vector3.zero;
			bCube.transform.localRotation = Quaternion.identity;
			// The same helper flattened to 0.09 of the height for the arch.
			bCube.transform.localScale = new Vector3(1.01f, 0.09f, 1.01f);
			bCube.AddComponent(typeof(MeshCollider));
		} else if (this.name == "Wedge" || this.name == "Quadspike") {
			bCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			(bCube.GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
			bCube.transform.parent = transform;
			bCube.transform.localPosition = Vector3.zero;
			bCube.transform.localRotation = Quaternion.identity;
			// The same helper at about half height for these two shapes.
			bCube.transform.localScale = new Vector3(1.01f, 0.51f, 1.01f);
			bCube.AddComponent(typeof(MeshCollider));
		}
		if (bCube != null) {
			Destroy(bCube);
		}

		// In tutorial mode the method returns here, before the flags are set.
		if (global.tutorialOn)
			return;

		// Set before the raycast; only the rejection branches below set them back to false and
		// undo the counter step.
		global.noDel = true;
		global.noPlay = true;
		global.noColSel = true;
		global.noHelp = true;
		global.noSave = true;
		global.noMenu = true;

		// now detect face

		global.newCouter++;
		RaycastHit hit = new RaycastHit();
		// Needs a hit, fewer than two touches and playback off. The code reads the collider as a
		// MeshCollider, so the hit object must carry one.
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && Input.touchCount < 2 && !playback.playbackOn) {
			// Triangle t uses triangles[3t..3t+2], so the pair 2k and 2k+1 uses entries 6k..6k+5.
			// If the index is above 11, no branch runs and nothing reaches the map.
			var index = hit.triangleIndex;
			var col = hit.collider as MeshCollider;
			var mesh = col.sharedMesh;
            
            
			var vertices = mesh.vertices;
			var triangles = mesh.triangles;
			// UnityScript Array with six slots, so it can be filled by index and later shrunk with
			// RemoveAt and Pop.
			var v = new UnityScript.Lang.Array();
			v.length = 6;
			var trans = hit.collider.transform;
			// Triangles 0 and 1, entries 0..5, go to HitFaceBack.
			if (index == 0 || index == 1) {
				v[0] = vertices[triangles[0]];
				v[1] = vertices[triangles[1]];
				v[2] = vertices[triangles[2]];
				v[3] = vertices[triangles[3]];
				v[4] = vertices[triangles[4]];
				v[5] = vertices[triangles[5]];
				// Converts the vertices from the collider's local space to world space before they
				// are compared or passed on.
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);

                // The quad is rejected only when getC gives four different values for v0, v3, v4
                // and v5, so all six pairwise comparisons must differ.
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                    EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                    EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				// Starting from [v0..v5], RemoveAt(3) drops v3 and Pop drops the last item, v5.
				// That leaves v0, v1, v2 and v4 for the map.
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceBack(v, hit.normal);
			} else if (index == 2 || index == 3) {
				v[0] = vertices[triangles[6]];
				v[1] = vertices[triangles[7]];
				v[2] = vertices[triangles[8]];
				v[3] = vertices[triangles[9]];
				v[4] = vertices[triangles[10]];
				v[5] = vertices[triangles[11]];
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceTop(v, hit.normal);
			} else if (index == 4 || index == 5) {
				v[0] = vertices[triangles[12]];
				v[1] = vertices[triangles[13]];
				v[2] = vertices[triangles[14]];
				v[3] = vertices[triangles[15]];
				v[4] = vertices[triangles[16]];
				v[5] = vertices[triangles[17]];
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceFront(v, hit.normal);
			} else if (index == 8 || index == 9) {
				v[0] = vertices[triangles[24]];
				v[1] = vertices[triangles[25]];
				v[2] = vertices[triangles[26]];
				v[3] = vertices[triangles[27]];
				v[4] = vertices[triangles[28]];
				v[5] = vertices[triangles[29]];
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceRight(v, hit.normal);
			} else if (index == 10 || index == 11) {
				v[0] = vertices[triangles[30]];
				v[1] = vertices[triangles[31]];
				v[2] = vertices[triangles[32]];
				v[3] = vertices[triangles[33]];
				v[4] = vertices[triangles[34]];
				v[5] = vertices[triangles[35]];
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceLeft(v, hit.normal);
			} else if (index == 6 || index == 7) {
				v[0] = vertices[triangles[18]];
				v[1] = vertices[triangles[19]];
				v[2] = vertices[triangles[20]];
				v[3] = vertices[triangles[21]];
				v[4] = vertices[triangles[22]];
				v[5] = vertices[triangles[23]];
				v[0] = trans.TransformPoint((Vector3)v[0]);
				v[1] = trans.TransformPoint((Vector3)v[1]);
				v[2] = trans.TransformPoint((Vector3)v[2]);
				v[3] = trans.TransformPoint((Vector3)v[3]);
				v[4] = trans.TransformPoint((Vector3)v[4]);
				v[5] = trans.TransformPoint((Vector3)v[5]);
                if (EaseSwing.getC(v[0]) != EaseSwing.getC(v[3]) && EaseSwing.getC(v[0]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[0]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[3]) != EaseSwing.getC(v[4]) &&
                   EaseSwing.getC(v[3]) != EaseSwing.getC(v[5]) && EaseSwing.getC(v[4]) != EaseSwing.getC(v[5]))
                {
                    global.newCouter--;
                    global.noDel = false;
                    global.noPlay = false;
                    global.noColSel = false;
                    global.noHelp = false;
                    global.noSave = false;
                    global.noMenu = false;
                    Debug.Log("no valid");
                    return;
                }
				v.RemoveAt(3);
				v.Pop();
				map.HitFaceBottom(v, hit.normal);
			}
		} 
	}

    public virtual void Main()
    {
    }

}
