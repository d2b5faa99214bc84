/*
 * Drives a sideways-paged menu of save slots. A list of snap x positions is built from the
 * used-slot count, mouse drags slide the row of slots, and a release glides the row to the nearest
 * snap point. A press turns off colliders on the slots, page dots and helper arrows. snapper turns
 * them back on after the glide, but only for slots whose saved flag is set. The snap list must be
 * built through isCalc or calculatePageSnaps before any drag or snap, since moveTarget, snapTo and
 * snapper index into it. Press, drag and release must come in that order, because the press
 * records the start point and nearest snap that the drag measures from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MoveMenu : MonoBehaviour
{
    private GameObject sl;
    /// <summary>
    /// Menu x positions, one per used slot, in falling order: each is snapInc left of the one
    /// before.
    /// </summary>
    private List<float> snapList = new List<float>();
    public bool isCalc;
    public float snapInc;
    public bool isMoveMode = true;
    private int numPage;
    private Vector3 lastMouse;
    private Vector3 pressMouse;
    private float oldOff;
    /// <summary>
    /// Index into snapList of the point chosen by posToSnap or snapToNum; moveTarget measures from
    /// it and snapper glides to it.
    /// </summary>
    private int snapPage;
    private float startTime;
    /// <summary>
    /// Length of a glide in seconds, used by snapTo and snapper.
    /// </summary>
    private float duration = 0.1f;
    private float t;

    /// <summary>
    /// While true, Update shifts the menu by target every frame.
    /// </summary>
    public bool isMover;
    private float target;
    private float startPos;

    private helpMenuManager helpCard;


    private GameObject dot;
    private GameObject menubg;
    private GameObject arm;
    private GameObject autoSave;

    private SendToReview rev;
    private SendToContact con;

    private helpcard help;


    /// <summary>
    /// Looks up the collaborators by tag. Each tagged object must exist, and those read through
    /// GetComponent must carry that component, before any mouse event or snap runs.
    /// </summary>
    public void Start () {
        help=GameObject.FindGameObjectWithTag("menuHelp").GetComponent<helpcard>();
        rev=GameObject.FindGameObjectWithTag("review").GetComponent<SendToReview>();
        con=GameObject.FindGameObjectWithTag("contact").GetComponent<SendToContact>();
        sl = GameObject.FindGameObjectWithTag("MenuSlots");
        helpCard=GameObject.FindGameObjectWithTag("helpCard").GetComponent<helpMenuManager>();
        dot = GameObject.FindGameObjectWithTag("dots");
        arm = GameObject.FindGameObjectWithTag("armor");
        autoSave = GameObject.FindGameObjectWithTag("extraautosave");
    }

    public void Update () {
        // A requested rebuild of the snap points is done here once, then the request is cleared.
        if (isCalc){
            calculatePageSnaps();
            isCalc = false;
        }
        if (isMover){
            // SmoothStep with t of 1 returns its end value, so this adds target to x each frame; y
            // and z are forced to 0.
            sl.transform.position = new Vector3(Mathf.SmoothStep(sl.transform.position.x, sl.transform.position.x + target, 1), 0, 0);
        }
    }

    public void calculatePageSnaps(){    // Calculates the x Coordinates of each page snap.
        numPage = PlayerPrefs.GetInt("UsedSlots") / 6 + 1;
        if (numPage > PlayerPrefs.GetInt("MaxPageNum")){
            numPage = PlayerPrefs.GetInt("MaxPageNum");
        }

        // Each run starts the points afresh.
        snapList.Clear();
        // The first point is the menu's current x. With x 0, snapInc 2 and 3 used slots the list
        // is 0, -2, -4; with no used slots it stays empty.
        for (int i = 0; i < PlayerPrefs.GetInt("UsedSlots"); i++){
            if (i == 0){
                snapList.Add(sl.transform.position.x);
            } else {
                snapList.Add(snapList[i-1] - snapInc);
            }
        }

    }

    public void snapToNum(int id){    // Puts the menu at once on page id (0-based, six slots a page), at its first slot.
        if (isCalc){
            calculatePageSnaps();
            isCalc = false;
        }
        // Page id starts at slot id*6, clamped into the list: with 10 points, id 1 gives index 6
        // and id 2 gives 12, clamped to 9.
        snapPage = Mathf.Clamp(id * 6, 0, snapList.Count - 1);
        Vector3 pos = sl.transform.position;
        pos.x = snapList[snapPage];
        sl.transform.position = pos;
    }

    /// <summary>
    /// Glides the menu over duration seconds to the point for dotName, which must parse to a
    /// 1-based index into snapList, so dot "1" is the first point.
    /// </summary>
    public IEnumerator snapTo(string dotName){

        float stPt = sl.transform.position.x;
        startTime = Time.time;
        while (Mathf.Abs(sl.transform.position.x - snapList[int.Parse(dotName) - 1]) > 0.01f){
            // t runs from 0 to 1 over the glide and is held at 1 afterwards, so SmoothStep eases
            // in and out and then stays on the target.
            float t = (Time.time - startTime) / duration; 
            if (t > 1){
                t = 1;
            } if (t < 0) {
                t = 0;
            }
            sl.transform.position = new Vector3(Mathf.SmoothStep(stPt, snapList[int.Parse(dotName) - 1], t), 0, 0);
            yield return null;
        }
        // Setting the exact x removes the gap of up to 0.01 that the loop leaves.
        Vector3 pos = sl.transform.position;
        pos.x = snapList[int.Parse(dotName) - 1];
        sl.transform.position = pos;
        // The arm collider is turned off once the glide ends.
        arm.GetComponent<BoxCollider>().enabled = false;
    }

    public void OnMouseDown(){
        // Press, drag and release act only while isMoveMode is true.
        if (isMoveMode){
            setupToMove();
        }
    }
    public void OnMouseDrag(){
        if (isMoveMode){
            moveTarget();
        }
    }
    public void OnMouseUp(){
        if (isMoveMode){
            StartCoroutine(snapper());
        }
    }
    
    public void setupToMove(){    // Turns off all the menu's mouse events.
        autoSave.GetComponent<BoxCollider>().enabled = false;
        for (int i = 0; i < sl.transform.childCount; i++){
            sl.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
            // Children named above 4 get their sortingOrder 3 sub-colliders turned off, as snapper
            // turns them back on; every child name must parse as an integer.
            if (int.Parse(sl.transform.GetChild(i).name) > 4){
                for (int j = 0; j < sl.transform.GetChild(i).transform.childCount; j++){
                    if (sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder == 3){
                        sl.transform.GetChild(i).GetChild(j).GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }
        // Dots are disabled except those named "w".
        for (int d = 0; d < dot.transform.childCount; d++){
            if (dot.transform.GetChild(d).name != "w"){
                dot.transform.GetChild(d).GetComponent<BoxCollider>().enabled = false;
            }
        }
        // The help card's arrows are disabled too, so they can't be clicked mid-drag.
        for (int a = 0; a < helpCard.getArrowsCount(); a++){
            helpCard.getArrowMenuMover(a).GetComponent<BoxCollider>().enabled = false;
        }
        recordDragStart();
    }
    public void recordDragStart(){    // Records the position of the mouse and of the menu.
        startPos = sl.transform.position.x;
        // Screen mouse position in world units, flattened to z 0 so it compares with the menu's x.
        lastMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        lastMouse.z = 0;
        // lastMouse is moved every drag frame, while pressMouse stays at the press point so diff
        // measures the whole drag.
        pressMouse = lastMouse;
        // snapPage is fixed here at press time, and moveTarget compares the drag against that
        // point.
        posToSnap();
    }
    public void moveTarget(){    // Moves the menu based on the position of the mouse.
        Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        temp.z = 0;
        // Top-right screen corner in world units; the mouse x is held between minus and plus its
        // x.
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width, Screen.height,0));
        if (temp.x < -topRight.x){
            temp.x = -topRight.x;
        }
        if (temp.x > topRight.x){
            temp.x = topRight.x;
        }float off = temp.x - lastMouse.x;
        float diff = temp.x - pressMouse.x;
        // Moves only when the drag changed and the whole drag stays within 0.5 beyond the first and
        // last snap points, and stops beyond them; snapList must not be empty.
        bool inside = startPos + diff < snapList[0] + 0.5f && startPos + diff > snapList[snapList.Count -1] - 0.5f;
        if (off != oldOff && inside){
            // A dead zone of 1 unit around the press-time snap point. With startPos 0, that point
            // at 0 and diff -0.8, the menu stays still. At diff -1.5, target becomes off and
            // Update slides the menu by it each frame until a later drag frame changes it.
            if (Mathf.Abs(startPos + diff - snapList[snapPage]) > 1){
                startTime = Time.time;
                target = off;
                isMover = true;
            } else {
                target = 0;
                isMover = false;
            }
        } else if (!inside){
            target = 0;
            isMover = false;
        }
        // Saved so the next frame can tell whether off changed.
        oldOff = off;
        lastMouse.x = temp.x;
    }
    public void posToSnap(){    // Establishes the closest snap point to the menu's position.
        // Strict comparison keeps the earlier point on ties. With the menu at x -2.7 and points 0,
        // -2, -4, the distances are 2.7, 0.7 and 1.3, so snapPage becomes 1. An empty list leaves
        // snapPage as it was.
        float minDiff = 10000;
        for (int j = 0; j < snapList.Count; j++){
            if (Mathf.Abs(sl.transform.position.x - snapList[j]) < minDiff){
                snapPage = j;
                minDiff = Mathf.Abs(sl.transform.position.x - snapList[j]);
            }
        }
    }
    
    public IEnumerator snapper(){    // Snaps the menu to the closest page.
        // During the glide the arm collider is on and the help, review and contact flags are off;
        // all four are set back at the end.
        arm.GetComponent<BoxCollider>().enabled = true;
        help.isHelp = false;
        rev.isReview = false;
        con.isContact = false;
        // Stopping the per-frame slide first keeps Update from moving the menu under the glide.
        isMover = false;
        posToSnap();
        float stPt = sl.transform.position.x;
        startTime = Time.time;
        // Same glide as snapTo, from the current x to the nearest point over duration seconds,
        // then set exactly.
        while (Mathf.Abs(sl.transform.position.x - snapList[snapPage]) > 0.01f){
            float t = (Time.time - startTime) / duration; 
            sl.transform.position = new Vector3(Mathf.SmoothStep(stPt, snapList[snapPage], t), 0, 0);
            yield return null;
        }
        Vector3 pos = sl.transform.position;
        pos.x = snapList[snapPage];
        sl.transform.position = pos;
        
        // The autosave collider comes back only when its sprite is shown.
        if (autoSave.GetComponent<SpriteRenderer>().enabled){
            autoSave.GetComponent<BoxCollider>().enabled = true;
        }
        
        for (int i = 0; i < sl.transform.childCount; i++){
            string slotSaved = sl.transform.GetChild(i).name + "SlotSaved";
            // A slot is re-enabled only if PlayerPrefsX holds true under its name plus
            // "SlotSaved", and so are its sortingOrder 3 sub-colliders for names above 4; other
            // slots stay unclickable.
            if (PlayerPrefsX.GetBool(slotSaved)){
                sl.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                if (int.Parse(sl.transform.GetChild(i).name) > 4){
                    for (int j = 0; j < sl.transform.GetChild(i).transform.childCount; j++){
                        if (sl.transform.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder == 3){
                            sl.transform.GetChild(i).GetChild(j).GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                }
                
            }
        }
        for (int d = 0; d < dot.transform.childCount; d++){
            if (dot.transform.GetChild(d).name != "w"){
                dot.transform.GetChild(d).GetComponent<BoxCollider>().enabled = true;
            }
        }  
        for (int a = 0; a < helpCard.getArrowsCount(); a++){
            helpCard.getArrowMenuMover(a).GetComponent<BoxCollider>().enabled = true;
        }
        arm.GetComponent<BoxCollider>().enabled = false;
        help.isHelp = true;
        rev.isReview = true;
        con.isContact = true;

    }

}
