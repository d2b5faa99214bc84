/*
 * Moves a creature over a grid of block tiles, using the build object's local frame. It wanders at
 * random, chases the nearest "aDog" or "aHuman" object in range and climbs "Singlespike" stair
 * tiles. It destroys any prey it comes within one unit of, and blows itself up once a tile it
 * stands on or is heading to is gone. Update does nothing while global.isAnimatedObjMove is false;
 * otherwise a half-second waiting coroutine records the reset position and arms checkIfAlive,
 * which finds the first tile, releases planning and then re-arms itself every enabled frame.
 * Whenever isCalculating is clear, Update calls planStep, which refreshes tiles[0], calls
 * targetLock and walks its wayPointCalc stages, each ending by starting the moveTo coroutine
 * (which clears isCalculating on arrival) or by giving up so the next frame plans again. setData,
 * getStairs and the point getters save and restore stair state, and resetPos puts the creature
 * back at its stored start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// All motion is written to transform.parent, while raycasts and distance checks start from this
/// component's own transform, so the two positions can differ by whatever offset the child has.
/// </summary>
[Serializable]
public class MoveTiger : MonoBehaviour
{
    /// <summary>
    /// Instance IDs compared against GetInstanceID of each hit in targetLock; an object whose ID is
    /// listed is never chosen as prey.
    /// </summary>
    List<int> blackList = new List<int>();

    /// <summary>
    /// Eight horizontal probe directions 45 degrees apart, going round in order from (-0.5, 0,
    /// -0.5); each index pairs with the same index of rayDist, and planStep can store a chosen
    /// index in oldIndex.
    /// </summary>
    Vector3[] rayTable;
    /// <summary>
    /// Cast length for each rayTable entry in world units, since Physics.Raycast measures distance
    /// along the normalised direction whatever the length of the vector passed.
    /// </summary>
    float[] rayDist;
    /// <summary>
    /// Stage of the current planStep decision: 0 pick a neighbour, 1 check a floor candidate's
    /// name, 2 check its geometry and height, 3 check headroom and entry height before moving;
    /// moveTo and the off-stairs give-up paths return it to 0.
    /// </summary>
    int wayPointCalc = 0;

    /// <summary>
    /// isCalculating true stops Update from calling planStep, isWait starts the waiting coroutine,
    /// isAliveCheck asks Update to run checkIfAlive, isFirstCheck makes that run look for the
    /// starting tile, and isTargetFound marks a prey lock in targetLock.
    /// </summary>
    bool isCalculating, isWait, isAliveCheck, isFirstCheck, isTargetFound;

    /// <summary>
    /// build supplies the local frame for every stored position; explosion is one shared particle
    /// object moved to each blast before Play.
    /// </summary>
    GameObject build, targetTile, explosion;
    /// <summary>
    /// Build-local point resetPos moves the parent back to; waiting, setData and the end of each
    /// moveTo overwrite it.
    /// </summary>
    Vector3 storeStartPos;
    GameObject currentBlock, nextBlock;

    /// <summary>
    /// tiles[0] is the standing tile and tiles[1] the destination; both start null, which
    /// checkIfAlive treats as death unless its first check fills them.
    /// </summary>
    GameObject[] tiles;

    GameObject prey;
    /// <summary>
    /// rayTable index skipped by the prey-directed search in planStep after a floor move that way
    /// was blocked; -1 means no index is skipped.
    /// </summary>
    int oldIndex;

    SoundManager soundMan;
    /// <summary>
    /// soundMan.tigerNo and flurryObj.tigerNo each drop by one when this creature dies; global
    /// holds isAnimatedObjMove, which pauses planning and movement, and animObjOffset, which moveTo
    /// consumes.
    /// </summary>
    GlobalVariables global;
    /// <summary>
    /// Counts planStep calls; moveTo applies global.animObjOffset to its leg only once this is
    /// above 1.
    /// </summary>
    int updateNo;
    /// <summary>
    /// isOnStairs is true while the creature is on or moving along a stair; isSavedOnStairs is set
    /// by setData and makes planStep finish a restored stair traversal before normal planning.
    /// </summary>
    bool isOnStairs, isSavedOnStairs;
    /// <summary>
    /// Set after a climbing move and cleared after a flat one; while it and isOnStairs are both
    /// true, moveTo faces the far stair end instead of the current leg's end.
    /// </summary>
    bool isOnStairsNonDoor;

    /// <summary>
    /// Build-local ends of the current stair; moveTo sorts them by height, and planStep compares
    /// the creature's distance to each to choose which end to walk to when it cannot go on.
    /// </summary>
    Vector3 stairHighPoint, stairLowPoint;
    /// <summary>
    /// storeTigerDirection is the horizontal build-local direction of the last stair leg, used as
    /// the probe direction while on stairs.
    /// </summary>
    Vector3 storeTigerDirection, storeStairLastPlace;
    /// <summary>
    /// oldPosition is taken at each planStep and newPosition every frame; Update compares their x
    /// and z to choose the animation state.
    /// </summary>
    Vector3 oldPosition, newPosition;

    /// <summary>
    /// Counter component whose dogNo, humanNo and tigerNo fields drop by one for each prey caught
    /// and for this creature's death.
    /// </summary>
    flurryInt flurryObj;

	// Use this for initialization
	public void Start ()
    {
        // Seeds the five-second lock timer used by Update. Find and FindGameObjectWithTag return
        // null when nothing matches, and calling GetComponent on that null throws, so the scene
        // must hold these tagged and named objects before Start runs.
        time = Time.time;
        flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
        isOnStairsNonDoor = false;
        updateNo = 0;
        global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
        tiles = new GameObject[2];
        explosion = GameObject.FindGameObjectWithTag("Explosion");
        build = GameObject.FindGameObjectWithTag("Build");
        soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
        wayPointCalc = 0;
        // isCalculating starts true so no planning happens until checkIfAlive has found a tile to
        // stand on; isWait true makes the first Update start the waiting coroutine.
        isWait = true;
        isCalculating = true;
        isAliveCheck = false;
        isFirstCheck = true;
        isOnStairs = false;

        rayTable = new Vector3[8];
        rayDist = new float[8];

        // Even indices are diagonals with vector length about 0.707 and odd indices the four axes
        // with length 1; because the table goes round in order, index i and i + 4 point in
        // opposite directions.
        rayTable[0] = new Vector3(-0.5f, 0, -0.5f);
        rayTable[1] = new Vector3(-1, 0, 0);
        rayTable[2] = new Vector3(-0.5f, 0, 0.5f);
        rayTable[3] = new Vector3(0, 0, 1);
        rayTable[4] = new Vector3(0.5f, 0, 0.5f);
        rayTable[5] = new Vector3(1, 0, 0);
        rayTable[6] = new Vector3(0.5f, 0, -0.5f);
        rayTable[7] = new Vector3(0, 0, -1);

        // Lengths follow the same parity: every diagonal entry casts 0.9998 and every axis entry
        // 0.71.
        rayDist[0] = 0.9998f;
        rayDist[1] = 0.71f;
        rayDist[2] = 0.9998f;
        rayDist[3] = 0.71f;
        rayDist[4] = 0.9998f;
        rayDist[5] = 0.71f;
        rayDist[6] = 0.9998f;
        rayDist[7] = 0.71f;

        // Both start equal so Update sees no horizontal movement until the first planStep and
        // move.
        oldPosition = transform.parent.transform.localPosition;
        newPosition = transform.parent.transform.localPosition;

    }

    /// <summary>
    /// Time.time at which the prey-lock timer last fired.
    /// </summary>
    float time;
    // Update is called once per frame
    public void Update ()
    {
        // Sampled every frame, while oldPosition changes only when planStep runs, so during a move
        // the test below compares against where that move was planned.
        newPosition = transform.parent.transform.localPosition;

        // The timer runs independently of when a lock was taken: a lock gained just before a
        // five-second mark is dropped almost at once, one gained just after lasts nearly five
        // seconds. Dropping prey lets the next targetLock call scan again.
        if(Time.time - time > 5)
        {
            time = Time.time;
            if(isTargetFound)
            {
                // Only the lock is dropped; a running moveTo keeps its leg but switches to the
                // slower non-chasing step once prey is null.
                isTargetFound = false;
                prey = null;
            }
        }

        // StartCoroutine runs waiting up to its first yield at once, and waiting clears isWait
        // before that yield, so only one coroutine starts per reset.
        if (isWait)
            StartCoroutine(waiting());

        // Only x and z are tested, so a purely vertical change counts as standing still; state 2
        // is sent when the parent is within 0.001 of oldPosition on both axes, state 0 otherwise.
        if (Mathf.Abs(oldPosition.x - newPosition.x) < 0.001f && Mathf.Abs(oldPosition.z - newPosition.z) < 0.001f)
            GetComponent<startPropRot>().changeState(2);
        else
            GetComponent<startPropRot>().changeState(0);


        // With the flag off nothing below runs and the moveTo loops only yield, so the creature
        // freezes mid-leg and resumes where it stopped.
        if (global.isAnimatedObjMove)
        {
            // isCalculating is set before planStep so the call is not repeated next frame;
            // planStep clears it again itself when it gives up off stairs, and moveTo clears it on
            // arrival.
            if (!isCalculating)
            {
                isCalculating = true;
                planStep();
            }

            // checkIfAlive sets isAliveCheck again at its end, so once armed by waiting it runs on
            // every frame that movement is enabled.
            if (isAliveCheck)
            {
                isAliveCheck = false;
                checkIfAlive();
            }



        }
    }

    /// <summary>
    /// Restores stair state; a non-zero onStairs means the creature is on a stair between lowPoint
    /// and highPoint, and the low point becomes the reset position.
    /// </summary>
    public void setData(int onStairs, Vector3 highPoint, Vector3 lowPoint)
    {
        
        // Only isSavedOnStairs is set here; the next planStep turns it into isOnStairs and walks
        // the stair, and checkIfAlive's first run uses it to search stair tiles by bounds when no
        // ground lies directly below.
        Debug.Log(onStairs + " " + highPoint + " " + lowPoint);
        if (onStairs == 0)
            isSavedOnStairs = false;
        else
            isSavedOnStairs = true;
        stairLowPoint = lowPoint;
        stairHighPoint = highPoint;
        storeStartPos = stairLowPoint;
    }
    /// <summary>
    /// Returns isOnStairs as 1 or 0, the encoding setData reads back; with getHighPoint and
    /// getLowPoint this is the state needed to restore a creature mid-stair.
    /// </summary>
    public int getStairs()
    {
        if (isOnStairs)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Build-local high end of the last stair climbed or restored through setData.
    /// </summary>
    public Vector3 getHighPoint()
    {
        return stairHighPoint;
    }

    /// <summary>
    /// Build-local low end, whose y moveTo keeps at or below the high end's.
    /// </summary>
    public Vector3 getLowPoint()
    {
        return stairLowPoint;
    }

    /// <summary>
    /// Sets global.isTiger and clears isWait before the first yield, then after half a second
    /// stores the parent's position in build space as the reset point and arms checkIfAlive.
    /// isCalculating stays true throughout, so no planning happens during the wait.
    /// </summary>
    public IEnumerator waiting()
    {
        global.isTiger = true;
        isWait = false;
        yield return new WaitForSeconds(0.5f);
        storeStartPos = build.transform.InverseTransformPoint(transform.parent.transform.position);
       
        isAliveCheck = true;
    }

    /// <summary>
    /// Set by resetPos so the next checkIfAlive releases planning even when the first-check ground
    /// ray misses.
    /// </summary>
    bool isReseting;
    /// <summary>
    /// Keeps the counter decrements to at most one, whether death is reached from checkIfAlive or
    /// from the end of a moveTo leg.
    /// </summary>
    bool isDeleting;
    /// <summary>
    /// Teleports the parent to storeStartPos and restores the flags Start sets, so the waiting and
    /// first-check sequence runs again before any planning; tiles keeps its old pair, which
    /// checkIfAlive relies on below.
    /// </summary>
    public void resetPos()
    {
        isReseting = true;
        transform.parent.transform.position = build.transform.TransformPoint(storeStartPos);
        wayPointCalc = 0;
        isAliveCheck = false;
        isCalculating = true;
        isFirstCheck = true;
        isWait = true;
        isTargetFound = false;
        prey = null;
        // -1 lets the prey-directed search try all eight directions again.
        oldIndex = -1;

    }

    /// <summary>
    /// Sweeps 60 casts of 5 units around the creature and locks the nearest name-matched,
    /// non-blacklisted target. Off stairs only candidates on the creature's own level count: a
    /// target's position less 0.5 must match the feet point, the pivot less 0.28, within 0.001.
    /// While a lock is held and prey still exists the call returns at once; once prey is destroyed
    /// the lock is cleared and the following call scans again.
    /// </summary>
    public void targetLock()
    {
        if(!isTargetFound)
        {
            // The start direction is the creature's facing expressed in build-local axes and
            // normalised; each pass rotates it before casting.
            Vector3 direction = build.transform.InverseTransformDirection(transform.TransformDirection(Vector3.forward)).normalized;
            Vector3 targetPosOffset = new Vector3();

            Vector3 position = transform.position;
            // Rays start 0.1 below the pivot.
            position.y -= 0.1f;
            RaycastHit[] hits = null;
            bool isTarget;

            Vector3 myPos = transform.position;
            myPos.y -= 0.28f;
            Vector3 potentialTargetPos = new Vector3();

            bool isBlackListed = false;
            // Feet reference point used for the level test and for distances: pivot height less
            // 0.28.
            myPos = transform.position;
            myPos.y -= 0.28f;
            // min is shared by all 60 rays, so a later ray only replaces prey with something
            // strictly nearer, whatever direction it lies in.
            float min = 1000000;
            for (int i = 0; i < 60; i++)// 360 /6 == 60 - radial resolution
            {
                isTarget = false;

                targetPosOffset = new Vector3(0, 6, 0);
                // Each cast turns the direction a further 6 degrees, so the 60 casts sweep the
                // circle evenly.
                direction = Quaternion.Euler(targetPosOffset.x, targetPosOffset.y, targetPosOffset.z) * direction;
                // RaycastAll reports every collider along the 5 units rather than stopping at the
                // first, so a target behind another collider is still found.
                hits = Physics.RaycastAll(position, direction, 5f);

                for (int j = 0; j < hits.Length; j++)
                {
                    // Matching is by collider name, so only objects named exactly "aDog" or
                    // "aHuman" can become prey.
                    if (hits[j].collider.name == "aDog" || hits[j].collider.name == "aHuman")
                    {
                        isBlackListed = false;
                        if (blackList.Count > 0)
                        {
                            for (int k = 0; k < blackList.Count; k++)
                            {
                                // Linear scan of blackList for each name-matched hit; the break
                                // stops at the first matching ID.
                                if (hits[j].collider.gameObject.GetInstanceID() == blackList[k])
                                {
                                    isBlackListed = true;
                                    break;
                                }
                            }
                        }



                        if (!isBlackListed)
                        {
                            potentialTargetPos = hits[j].collider.gameObject.transform.position;
                            // Worked example: pivot at y 1.28 gives myPos.y 1.0; a target at y 1.5
                            // gives 1.0 and passes the level test below, while one at y 2.5 gives
                            // 2.0 and is skipped unless the creature is on stairs.
                            potentialTargetPos.y -= 0.5f;
                            if (!isOnStairs)
                            {
                                if (Mathf.Abs(myPos.y - potentialTargetPos.y) < 0.001f)
                                {
                                    if (Vector3.Distance(myPos, potentialTargetPos) < min)
                                    {
                                        min = Vector3.Distance(myPos, potentialTargetPos);
                                        prey = hits[j].collider.gameObject;
                                        isTargetFound = true;
                                    }
                                }
                            }
                            else
                            {
                                // On stairs the level test is dropped, so the nearest target at
                                // any height within the sweep is locked.
                                if (Vector3.Distance(myPos, potentialTargetPos) < min)
                                {
                                    min = Vector3.Distance(myPos, potentialTargetPos);
                                    prey = hits[j].collider.gameObject;
                                    isTargetFound = true;
                                }
                            }


                        }
                    }
                }

            }
        }
        else
        {
            // A destroyed GameObject compares equal to null in Unity, so a caught or removed prey
            // ends the lock here; this call does not scan, the next one does.
            if(prey != null)
            {
                return;
            }
            else
            {
                isTargetFound = false;
            }
            

        }


    }

    /// <summary>
    /// tiles[0] is the tile under the creature and tiles[1] the tile it is heading to; when either
    /// has been destroyed the creature explodes and removes itself. The first call also finds the
    /// starting tile and releases planning.
    /// </summary>
    public void checkIfAlive()
    {
        RaycastHit hit = new RaycastHit();
        GameObject[] blockArr;

        // Feet point, pivot less 0.28, tested against each stair tile's collider bounds when no
        // ground is directly below.
        float min = 1000000;
        Vector3 position = transform.position;
        position.y -= 0.28f;

        // Runs once after each start or reset. For a restored stair creature, when the 0.29
        // downward ray misses, it falls back to the nearest "Singlespike" whose axis-aligned
        // collider bounds contain the feet point.
        if (isFirstCheck)
        {
            isFirstCheck = false;
            if(isSavedOnStairs)
            {
                if(Physics.Raycast(transform.position,new Vector3(0,-1,0), out hit,0.29f))
                {
                    // The same object fills both slots, so the creature starts with no separate
                    // destination.
                    tiles[0] = hit.collider.gameObject;
                    tiles[1] = hit.collider.gameObject;
                }
                else
                {
                    // Scans every object tagged "Cube"; each needs a MeshCollider, since
                    // GetComponent returns null otherwise and reading bounds from it throws.
                    blockArr = GameObject.FindGameObjectsWithTag("Cube");
                    for (int i = 0; i < blockArr.Length; i++)
                    {
                        if (blockArr[i].GetComponent<MeshCollider>().bounds.Contains(position) && blockArr[i].name == "Singlespike" && Vector3.Distance(blockArr[i].transform.position, position) <min)
                        {
                            tiles[0] = blockArr[i];
                            tiles[1] = blockArr[i];
                            min = Vector3.Distance(blockArr[i].transform.position, position);
                        }
                    }
                }
                Debug.Log("IUSBEFIUEWFB" +  tiles[0]); 
                
                // Planning is released here even if neither search found a tile; tiles then stays
                // as it was, and if still null the death branch below runs on this same call.
                isCalculating = false;
            }
            else
            {
                // If no tile is found below on the first check, isCalculating stays true and tiles
                // stays null, so the creature dies on this same call.
                if (Physics.Raycast(transform.position, new Vector3(0, -1, 0), out hit, 0.29f))
                {
                    tiles[0] = hit.collider.gameObject;
                    tiles[1] = hit.collider.gameObject;
                    isCalculating = false;
                }
            }
        }

        Vector3 viewPoint;
        // Unity's null comparison is also true for a destroyed tile, so removing the standing or
        // destination tile during play kills the creature on the next check. The explosion plays
        // only when the creature's viewport point lies within 0 to 1 on both axes, so off-screen
        // deaths show nothing, though the counters still drop.
        if (tiles[0] == null || tiles[1] == null)
        {
            viewPoint = Camera.main.WorldToViewportPoint(transform.position);
            if (!(viewPoint.x < 0 || viewPoint.x > 1 || viewPoint.y < 0 || viewPoint.y > 1))
            {

                explosion.transform.position = transform.position;
                ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
            }

            if(!isDeleting)
            {
                isDeleting = true;
                soundMan.tigerNo--;

                flurryObj.tigerNo -= 1;
            }

            // Destroy takes effect at the end of the frame, so the rest of this method, including
            // the re-arm below, still runs.
            Destroy(transform.parent.gameObject);
        }




        // After resetPos, tiles still holds the old pair, so if the first-check ray misses the
        // creature neither dies nor gets a new tile; this branch is then what clears isCalculating
        // and lets planning resume.
        if(isReseting)
        {
            isReseting = false;
            isCalculating = false;
        }
        // Re-armed unconditionally, so the check runs on every frame movement is enabled.
        isAliveCheck = true;
    }

    /// <summary>
    /// Makes one move decision and usually finishes it in the same call by falling through
    /// wayPointCalc stages 0 to 3; each stage advances, starts moveTo or gives up. Off stairs,
    /// giving up sets tiles[1] back to tiles[0], wayPointCalc to 0 and isCalculating false, so the
    /// next frame tries a new choice. On stairs, giving up starts a two-leg moveTo to the nearer
    /// stair end and on to the other end, so a failed plan on a stair still moves the creature to a
    /// stair end.
    /// </summary>
    public void planStep()
    {
        updateNo++;
        // Snapshot for Update's standing-still test; the parent changes position after this call
        // only if a move starts.
        oldPosition = transform.parent.transform.localPosition;


        RaycastHit hit = new RaycastHit();
        int dirIndex = 0;
        Vector3 direction = Vector3.zero;
        float min = 100000;



        // tileKind stays 0 unless a chasing pass finds a candidate.
        int tileKind = 0;
        Vector3 position = Vector3.zero;
        float moveDistFor;
        Vector3 entryPoint;
        Vector3 targetOffset = Vector3.zero, direct = Vector3.zero, posEnd = Vector3.zero;
        // Refreshes prey before the choice below; the prey-directed branch is taken only when this
        // leaves prey non-null.
        targetLock();

        // A creature restored mid-stair skips planning and completes the traversal; moveTo clears
        // isSavedOnStairs at the end of the second leg. targetTile is set to the standing tile so
        // moveTo's destroyed-tile check has something to watch.
        if (isSavedOnStairs)
        {
            isOnStairs = true;
            targetTile = tiles[0];
            oldIndex = -1;
            // Worked example: 0.4 from stairLowPoint and 1.2 from stairHighPoint takes the first
            // branch, walking to the low end first and then up to the high end; equal distances
            // take the second branch.
            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
            else
                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
        }
        else
        {
            if (wayPointCalc == 0)
            {
                // On a stair the standing tile is found by height: within 0.4 of the low end's y a
                // ray is cast up from just under the feet, within 0.4 of the high end's y one is
                // cast down, and otherwise the nearest "Singlespike" whose bounds contain the feet
                // point is used. If every search misses, tiles[0] keeps its previous value.
                if(isOnStairs)
                {
                    RaycastHit[] hits = null;
                    bool isDone = false;
                    if(Mathf.Abs(build.transform.InverseTransformPoint(transform.position).y - stairLowPoint.y) < 0.4f)
                    {
                        // The upward cast starts 0.285 below the pivot and reaches 0.6; only the
                        // first "Singlespike" in the returned array is taken.
                        hits = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y - 0.285f, transform.position.z), new Vector3(0, 1, 0), 0.6f);
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].collider.name == "Singlespike")
                            {
                                tiles[0] = hits[i].collider.gameObject;
                                isDone = true;
                                break;
                            }

                        }
                    }
                    else if(Mathf.Abs(build.transform.InverseTransformPoint(transform.position).y - stairHighPoint.y) < 0.4f)
                    {
                        // Near the top the stair lies below, so the cast goes down 0.6 from the
                        // pivot.
                        hits = Physics.RaycastAll(transform.position, new Vector3(0, -1, 0), 0.6f);

                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].collider.name == "Singlespike")
                            {
                                tiles[0] = hits[i].collider.gameObject;
                                isDone = true;
                                break;
                            }

                        }
                    }
                    else
                    {
                        float distance = 1000000;
                        Vector3 footPos = transform.position;
                        footPos.y -= 0.28f;
                        GameObject[] blockArr;
                        blockArr = GameObject.FindGameObjectsWithTag("Cube");
                        for (int i = 0; i < blockArr.Length; i++)
                        {
                            if (blockArr[i].GetComponent<MeshCollider>().bounds.Contains(footPos) && blockArr[i].name == "Singlespike" && Vector3.Distance(blockArr[i].transform.position, footPos) < distance)
                            {
                                tiles[0] = blockArr[i];
                                distance = Vector3.Distance(blockArr[i].transform.position, footPos);
                            }
                        }
                    }
                    

                }
                else
                {
                    // On flat ground the standing tile is whatever lies within 0.29 directly below
                    // the creature; if nothing is hit tiles[0] keeps its previous value.
                    if (Physics.Raycast(transform.position, new Vector3(0, -1, 0), out hit, 0.29f))
                    {
                        tiles[0] = hit.collider.gameObject;
                    }
                }

                // No prey: wander. On stairs the creature keeps to its stored stair direction with
                // a 0.51 reach; off stairs one of the eight table directions is drawn at random
                // each call.
                if (prey == null)
                {


                    if (isOnStairs)
                    {
                        // storeTigerDirection is build-local and is turned into world axes here
                        // for the cast.
                        direction = build.transform.TransformDirection(storeTigerDirection);
                        moveDistFor = 0.51f;
                    }
                    else
                    {
                        // Random.Range with int arguments excludes the upper bound, so dirIndex is
                        // 0 to 7 and always indexes the tables.
                        dirIndex = (int)Mathf.Floor(UnityEngine.Random.Range(0, 8));
                        direction = rayTable[dirIndex];
                        moveDistFor = rayDist[dirIndex];
                    }

                    position = transform.position;

                    // The pivot-height cast looks for a stair; hitting one skips the floor-name
                    // check of stage 1 and goes straight to the stair geometry test.
                    if (Physics.Raycast(position, direction, out hit, moveDistFor))
                    {
                        if (hit.collider.name == "Singlespike")
                        {
                            // Setting stage 2 here makes the block below, which tests wayPointCalc
                            // == 0, skip the floor casts.
                            targetTile = hit.collider.gameObject;
                            tiles[1] = targetTile;
                            wayPointCalc = 2;
                        }
                    }



                    // No stair ahead, so a second cast 0.38 lower looks for a floor tile; a
                    // creature in the way blocks the move, and any other collider becomes the
                    // candidate checked by name in stage 1.
                    if (wayPointCalc == 0)
                    {
                        position.y -= 0.38f;
                        if (Physics.Raycast(position, direction, out hit, moveDistFor))
                        {
                            if (hit.collider.name == "aHuman" || hit.collider.name == "aTiger" || hit.collider.name == "aDog")
                            {
                                if (isOnStairs)
                                {

                                    oldIndex = -1;
                                    if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                        StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                    else
                                        StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                                }
                                else
                                {
                                    // Blocked by another creature off stairs: wayPointCalc and
                                    // tiles stay as they are and the next frame draws a new random
                                    // direction.
                                    isCalculating = false;
                                }
                            }
                            else
                            {
                                // tiles[1] is updated before validation, so checkIfAlive watches
                                // this candidate until a give-up path puts tiles[0] back.
                                targetTile = hit.collider.gameObject;
                                tiles[1] = targetTile;
                                wayPointCalc = 1;
                            }
                        }

                        else
                        {
                           
                            if (isOnStairs)
                            {

                                // position is already 0.38 below the pivot from the cast above, so
                                // this third cast runs 0.55 below it.
                                position.y -= 0.17f;

                    
                                
                                    if (Physics.Raycast(position, direction, out hit, moveDistFor))
                                    {
                                        // Whatever this low cast hits, creature or not, goes to
                                        // stage 1, where a name outside the four floor names sends
                                        // the creature back along the stair.
                                        targetTile = hit.collider.gameObject;
                                        tiles[1] = targetTile;
                                        wayPointCalc = 1;
                                    }
                                    else
                                    {
                                       
                                    oldIndex = -1;

                                    if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                        StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                    else
                                        StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                                }
                            }
                            else
                            {
                                isCalculating = false;
                            }
                        }
                    }

                }
                else
                {
                    // Chasing on a stair makes two passes with a 0.51 reach, first along the
                    // stored stair direction and then along its reverse.
                    if(isOnStairs)
                    {
                        min = 100000;
                        direction = build.transform.TransformDirection(storeTigerDirection);

                        moveDistFor = 0.51f;


                        position = transform.position;
                        for (int i = 0; i < 2; i++)
                        {
                            // The candidate kept is the one closest to the target. A stair hit sets
                            // tileKind to 2, which stops the lower floor cast on later passes too.
                            if (Physics.Raycast(position, direction, out hit, moveDistFor))
                            {
                                if (Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position) < min)
                                {
                                    if (hit.collider.name == "Singlespike")
                                    {
                                        min = Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position);
                                        targetTile = hit.collider.gameObject;
                                        tiles[1] = targetTile;
                                        tileKind = 2;
                                    }
                                }
                            }

                            if(tileKind != 2)
                            {
                                // This lower cast accepts any collider that is not a creature,
                                // marking it as a floor candidate for stage 1's name check.
                                position.y -= 0.38f;
                                if (Physics.Raycast(position, direction, out hit, moveDistFor))
                                {
                                    if (Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position) < min)
                                    {
                                        if (hit.collider.name != "aHuman" && hit.collider.name != "aTiger" && hit.collider.name != "aDog")
                                        {
                                            min = Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position);
                                            targetTile = hit.collider.gameObject;
                                            tiles[1] = targetTile;
                                            tileKind = 1;
                                        }

                                    }
                                }
                            }
                            



                            // Height is restored, where the lower cast dropped it, before the
                            // direction is flipped for the second pass.
                            if (tileKind != 2)
                                position.y += 0.38f;
                            Debug.Log("Shootign rays onstairs " + direction);
                            // The flip only negates x or z components within 0.001 of plus or
                            // minus 1, so an axis-aligned direction such as (1, 0, 0) becomes (-1,
                            // 0, 0); any other component passes through unchanged.
                            if (Mathf.Abs(direction.x - 1) < 0.001f)
                                direction.x = -1;
                            else if (Mathf.Abs(direction.x - -1) < 0.001f)
                                direction.x = 1;

                            if (Mathf.Abs(direction.z - 1) < 0.001f)
                                direction.z = -1;
                            else if (Mathf.Abs(direction.z - -1) < 0.001f)
                                direction.z = 1;
                            Debug.Log("Shootign rays onstairs " + direction);
                        }
                    }
                    else
                    {
                        // Chasing on flat ground scores every table direction except oldIndex by
                        // how close the hit object's centre lies to the prey. At pivot height a
                        // stair counts directly, a person or dog there leads to a floor cast 0.38
                        // lower in the same direction, a miss also falls to that lower cast, and
                        // any other hit drops the direction. Example: with prey at (3, 0, 0), a
                        // tile at (1, 0, 0) scores 2 and beats one at (0, 0, 1) scoring about
                        // 3.16.
                        min = 100000;
                        for (int i = 0; i < 8; i++)
                        {
                            if (i != oldIndex)
                            {
                                // position is reset each pass because the lower casts below move
                                // it down.
                                position = transform.position;
                                if (Physics.Raycast(position, rayTable[i], out hit, rayDist[i]))
                                {
                                    // The distance is compared before the name check, so a closer
                                    // hit of the wrong kind leaves min unchanged rather than
                                    // blocking later candidates.
                                    if (Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position) < min)
                                    {
                                        if (hit.collider.name == "Singlespike")
                                        {
                                            // dirIndex records the winning direction so a later
                                            // blocked move can exclude it through oldIndex.
                                            dirIndex = i;
                                            min = Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position);
                                            targetTile = hit.collider.gameObject;
                                            tiles[1] = targetTile;
                                            tileKind = 2;
                                        }
                                        else if (hit.collider.name == "aHuman" || hit.collider.name == "aDog")
                                        {
                                            position.y -= 0.38f;
                                            if (Physics.Raycast(position, rayTable[i], out hit, rayDist[i]))
                                            {
                                                if (Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position) < min)
                                                {
                                                    if (hit.collider.name != "aHuman" && hit.collider.name != "aTiger" && hit.collider.name != "aDog")
                                                    {
                                                        {
                                                            dirIndex = i;
                                                            min = Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position);
                                                            targetTile = hit.collider.gameObject;
                                                            tiles[1] = targetTile;
                                                            tileKind = 1;
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    position.y -= 0.38f;
                                    if (Physics.Raycast(position, rayTable[i], out hit, rayDist[i]))
                                    {
                                        if (Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position) < min)
                                        {
                                            if (hit.collider.name != "aHuman" && hit.collider.name != "aTiger" && hit.collider.name != "aDog")
                                            {
                                                {
                                                    dirIndex = i;
                                                    min = Vector3.Distance(hit.collider.gameObject.transform.position, prey.transform.position);
                                                    targetTile = hit.collider.gameObject;
                                                    tiles[1] = targetTile;
                                                    tileKind = 1;
                                                }
                                            }

                                        }
                                    }
                                }
                             

                            }
                        }
                    }

                    

                    // tileKind records what won: 1 a floor tile, 2 a stair tile, 0 nothing reachable.
                    if (tileKind == 1)
                    {
                        wayPointCalc = 1;
                    }
                    else if (tileKind == 2)
                    {

                        wayPointCalc = 2;
                    }

                    

                    

                    else
                    {
                        
                        if (isOnStairs)
                        {
                           
                            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                            else
                                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                        }
                        else
                        {
                            
                            isCalculating = false;
                        }
                    }


                }

            }

            

            // Only "Plane", "Cube", "Singlespike" and "fGrass" count as walkable here; any other
            // collider name is treated as an obstacle.
            if (wayPointCalc == 1)
            {
                if (targetTile.name != "Plane" && targetTile.name != "Cube" && targetTile.name != "Singlespike" && targetTile.name != "fGrass")
                {
                    if (isOnStairs)
                    {
      
                        oldIndex = -1;
                        if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                            StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                        else
                            StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                    }
                    else
                    {
                        // Resetting the destination to the standing tile means destroying the
                        // rejected candidate later does not kill the creature in checkIfAlive.
                        tiles[1] = tiles[0];
                        wayPointCalc = 0;
                        isCalculating = false;
                    }

                }
                else
                {
                    wayPointCalc = 2;
                }
            }

            // Stage 2 measures the target. For a stair it reads the up-facing treads of the child
            // named "Stairs" to find the run axis, which end is high, and whether the creature's
            // approach and height allow climbing or descending. For a floor tile it finds the
            // centre of the top face and checks its height. On success it sets wayPointCalc to 3
            // with posEnd and direct, or targetOffset, filled in.
            if (wayPointCalc == 2)
            {
                targetOffset = Vector3.zero;
                direct = Vector3.zero;
                posEnd = Vector3.zero;
                Mesh mesh = null;
                float tMin = 0;
                float tMax = 0;
                Vector3 vertex = Vector3.zero;
                Vector3 topCentre = Vector3.zero;
                Vector3 footCentre = Vector3.zero;
                bool isBlockade = false;

                ArrayList verts = new ArrayList();
                float dist1;
                float dist2;
                float dist3;
                if (targetTile.name == "Singlespike")
                {
                    // Turning toward the tile at the creature's own height keeps the facing
                    // horizontal, so direct below has y near 0 and can be matched against an axis.
                    transform.LookAt(new Vector3(targetTile.transform.position.x, transform.position.y, targetTile.transform.position.z));

                    // direct is the facing in build-local axes; it is compared against unit axes
                    // with a 0.04 tolerance to tell which way the creature approaches.
                    direct = build.transform.InverseTransformDirection(transform.forward).normalized;

                    
                    Vector3 stairRotate = targetTile.transform.localEulerAngles;
                    if (Mathf.Abs(stairRotate.x - 0) < 0.01f && Mathf.Abs(stairRotate.y - 0) < 0.01f && Mathf.Abs(stairRotate.z - 0) < 0.01f)
                    {
                        stairRotate = new Vector3(270, 180, 0);
                    }

                    // The chained calls throw if the tile has no child named "Stairs" or that
                    // child has no MeshFilter.
                    mesh = targetTile.transform.Find("Stairs").gameObject.GetComponent<MeshFilter>().mesh;

                    tMin = 0;
                    tMax = 0;
                    vertex = new Vector3();
                    topCentre = Vector3.zero;
                    footCentre = Vector3.zero;
                    isBlockade = false;

                    for (int i = 0; i < mesh.normals.Length; i++)
                    {
                        // Normals are taken into build-local axes through the "Stairs" child's
                        // transform and compared with straight up using Unity's Vector3 equality,
                        // which tolerates tiny float differences; only those vertices are treated
                        // as tread corners.
                        if (build.transform.InverseTransformDirection(targetTile.transform.Find("Stairs").transform.TransformDirection(mesh.normals[i])) == new Vector3(0, 1, 0)) // Up comparison
                        {
                            verts.Add(mesh.vertices[i]);
                        }
                    }

                    for (int i = 0; i < verts.Count; i++)
                    {
                        vertex = (Vector3)verts[i];
                        vertex = build.transform.InverseTransformPoint(targetTile.transform.Find("Stairs").transform.TransformPoint(vertex));
                        // The first vertex seeds both extremes; with no up-facing vertices both
                        // stay 0 and both centres come from empty sums.
                        if (i == 0)
                        {
                            tMin = vertex.y;
                            tMax = vertex.y;
                        }
                        else
                        {
                            if (vertex.y < tMin)
                            {
                                tMin = vertex.y;
                            }

                            if (vertex.y > tMax)
                            {
                                tMax = vertex.y;
                            }
                        }

                    }

                    for (int i = 0; i < verts.Count; i++)
                    {
                        vertex = (Vector3)verts[i];
                        vertex = build.transform.InverseTransformPoint(targetTile.transform.Find("Stairs").transform.TransformPoint(vertex));
                        // A 0.0001 tolerance groups the vertices sharing the highest and the
                        // lowest tread height.
                        if (Mathf.Abs(vertex.y - tMax) < 0.0001f)
                        {
                            topCentre += vertex;
                        }

                        if (Mathf.Abs(vertex.y - tMin) < 0.0001f)
                        {
                            footCentre += vertex;
                        }
                    }

                    // Each extreme tread is assumed to contribute four vertices, so multiplying by
                    // 0.25 gives the centres of the top and the bottom tread.
                    // footCentre is then dropped by one sixth, a third of the half-unit lift moveTo
                    // adds, to get the floor level at the foot.
                    topCentre = topCentre * 0.25f;
                    footCentre = footCentre * 0.25f;
                    footCentre.y -= 0.166666667f;

                    Debug.Log("--------------");
                    Debug.Log(direct);
                    Debug.Log(topCentre.x + " " + footCentre.x);
                    Debug.Log(topCentre.z + " " + footCentre.z);
                    Debug.Log(Mathf.Abs(topCentre.x - footCentre.x) + " " + Mathf.Abs(topCentre.z - footCentre.z));
                    // The axis with the larger top-to-bottom spread is the stair's run; topCentre
                    // beyond footCentre on that axis says which way is up.
                    if (Mathf.Abs(topCentre.x - footCentre.x) > Mathf.Abs(topCentre.z - footCentre.z)) // East West
                    {
                        
                        // Worked example: topCentre (1, 1, 0) and footCentre (0, 0, 0) spread 1 on
                        // x and 0 on z, so this is an x run rising toward +x; facing (1, 0, 0) is
                        // a climb and facing (-1, 0, 0) a descent.
                        if (topCentre.x > footCentre.x)
                        {

                            // Approach must be within 0.04 of the run direction. Walking toward
                            // the high side climbs, so footCentre must be within 0.21 of the
                            // feet height (0.28 below the pivot); walking toward the low side
                            // descends, so the top must match instead.
                            if (Mathf.Abs(direct.x - 1) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 0) < 0.04f)
                            {

                                Debug.Log(Mathf.Abs(footCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f));
                                // Example: footCentre.y 0.83 with the pivot at build-local y 1.2
                                // gives |0.83 - 1.2 + 0.28| = 0.09, under 0.21, so the climb is
                                // accepted.
                                if (Mathf.Abs(footCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Up");
                                    // After acceptance posEnd holds the end to walk to first and
                                    // direct the far end, both build-local; stage 3 and moveTo use
                                    // them in that order.
                                    direct = topCentre;

                                    posEnd = footCentre;
                                    wayPointCalc = 3;// Go Up
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }


                            }
                            else if (Mathf.Abs(direct.x - (-1)) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 0) < 0.04f)
                            {
                                
                                if (Mathf.Abs(topCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Down");
                                    posEnd = topCentre;
                                    direct = footCentre;

                                    Debug.Log(direct + " " + posEnd);

                                    wayPointCalc = 3;// Go Down
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }

                            }
                            else
                            {
                                Debug.Log("Cant go");
                                isBlockade = true;
                            }
                        }
                        else
                        {
                            // Here the top lies toward -x, so facing +x walks down from the top
                            // and facing -x walks up from the foot.
                            if (Mathf.Abs(direct.x - 1) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 0) < 0.04f)
                            {
                                
                                if (Mathf.Abs(topCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Down");
                                    posEnd = topCentre;
                                    direct = footCentre;

                                    wayPointCalc = 3;// Go Down
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }
                            }
                            else if (Mathf.Abs(direct.x - (-1)) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 0) < 0.04f)
                            {
                                
                   
                                if (Mathf.Abs(footCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Up");
                                    direct = topCentre;
                                    posEnd = footCentre;
                                    wayPointCalc = 3;// Go Up
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }

                            }
                            else
                            {
                                Debug.Log("Cant go");
                                isBlockade = true;
                            }
                        }
                    }
                    else
                    {
                        // The same tests as the x branch, with z as the run axis.
                        if (topCentre.z > footCentre.z)
                        {

                            if (Mathf.Abs(direct.x - 0) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 1) < 0.04f)
                            {


                                if (Mathf.Abs(footCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Up");

                                    direct = topCentre;
                                    posEnd = footCentre;
                                    wayPointCalc = 3;// Go Up
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }

                            }
                            else if (Mathf.Abs(direct.x - 0) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - (-1)) < 0.04f)
                            {
            
                                if (Mathf.Abs(topCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Down");
                                    posEnd = topCentre;
                                    direct = footCentre;

                                    wayPointCalc = 3;// Go Down
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }

                            }
                            else
                            {
                                Debug.Log("Cant go");
                                isBlockade = true;
                            }
                        }
                        else
                        {
                            // The top lies toward -z: facing +z descends from the top and facing
                            // -z climbs from the foot.
                            if (Mathf.Abs(direct.x - 0) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - 1) < 0.04f)
                            {
                                
                                if (Mathf.Abs(topCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Down");
                                    posEnd = topCentre;
                                    direct = footCentre;
                                    Debug.Log(direct + " " + posEnd);
                                    wayPointCalc = 3;// Go Down
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }
                            }
                            else if (Mathf.Abs(direct.x - 0) < 0.04f && Mathf.Abs(direct.y - 0) < 0.04f && Mathf.Abs(direct.z - (-1)) < 0.04f)
                            {

                                
               
                                if (Mathf.Abs(footCentre.y - build.transform.InverseTransformPoint(transform.position).y + 0.28f) < 0.21f)
                                {
                                    Debug.Log("Going Up");
                                    direct = topCentre;
                                    posEnd = footCentre;
                                    wayPointCalc = 3;// Go Up
                                }
                                else
                                {
                                    Debug.Log("Cant go");
                                    isBlockade = true;
                                }

                            }
                            else
                            {
                                Debug.Log("Cant go");
                                isBlockade = true;
                            }
                        }
                    }

                    // Any facing off the run axis or any height mismatch lands here; on a stair
                    // the creature walks along its current stair instead of standing still.
                    if (isBlockade)
                    {
                        if (isOnStairs)
                        {
                            oldIndex = -1;
                            Debug.Log("Source block     :" + tiles[0].gameObject.name + " " + tiles[0].gameObject.transform.GetInstanceID());
                            Debug.Log("Destination block:" + tiles[1].gameObject.name + " " + tiles[1].gameObject.transform.GetInstanceID());
                            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                            else
                                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                        }
                        else
                        {
                            tiles[1] = tiles[0];
                            wayPointCalc = 0;
                            isCalculating = false;
                        }

                    }

                }
                else 
                {
                    // Floor tile: its own mesh supplies the up-facing vertices, and at least four
                    // are needed since verts[0] to verts[3] are read; fewer makes the ArrayList
                    // indexer throw.
                    mesh = targetTile.GetComponent<MeshFilter>().mesh;


                    for (int i = 0; i < mesh.normals.Length; i++)
                    {
                        // Unlike the stair case, the vertices stay in the tile's own space; only
                        // the normals are taken into build-local axes for the up test.
                        if (build.transform.InverseTransformDirection(targetTile.transform.TransformDirection(mesh.normals[i])) == new Vector3(0, 1, 0)) // Up comparison
                        {

                            verts.Add(mesh.vertices[i]);
                        }
                    }


                    // A pair about 1.414 apart, within 0.01, is taken as opposite corners and
                    // their midpoint as the face centre. Example: corners (0, 0, 0) and (1, 0, 1)
                    // are 1.414 apart and give (0.5, 0, 0.5). If no pair matches, targetOffset
                    // stays zero, the tile's local origin.
                    dist1 = Vector3.Magnitude((Vector3)verts[0] - (Vector3)verts[1]);
                    if (Mathf.Abs(dist1 - 1.414f) < 0.01f)
                        targetOffset = ((Vector3)verts[0] + (Vector3)verts[1]) * 0.5f;

                    dist2 = Vector3.Magnitude((Vector3)verts[0] - (Vector3)verts[2]);
                    if (Mathf.Abs(dist2 - 1.414f) < 0.01f)
                        targetOffset = ((Vector3)verts[0] + (Vector3)verts[2]) * 0.5f;

                    dist3 = Vector3.Magnitude((Vector3)verts[0] - (Vector3)verts[3]);
                    if (Mathf.Abs(dist3 - 1.414f) < 0.01f)
                        targetOffset = ((Vector3)verts[0] + (Vector3)verts[3]) * 0.5f;

                    // Any corner pair closer than 0.3 rejects the tile outright.
                    if (dist1 < 0.3f || dist2 < 0.3f || dist3 < 0.3f)
                    {
                        if(isOnStairs)
                        {
                            oldIndex = -1;
                            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                            else
                                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                        }
                        else
                        {
                            tiles[1] = tiles[0];
                            wayPointCalc = 0;
                            isCalculating = false;
                        }
                      
                    }
                    else
                    {
                        // Height test: the face centre's build-local y must lie within 0.21 of the
                        // pivot's y less 0.35. Example: a face at 1.0 with the pivot at 1.3 gives
                        // |1.0 - 1.3 + 0.35| = 0.05 and passes; with the pivot at 2.3 it gives
                        // 0.95 and fails.
                        if (Mathf.Abs(build.transform.InverseTransformPoint(targetTile.transform.TransformPoint(targetOffset)).y - build.transform.InverseTransformPoint(transform.position).y + 0.35f) < 0.21f)
                        {
                            wayPointCalc = 3;
                        }
                        else
                        {
                            if (isOnStairs)
                            {

                                oldIndex = -1;
                                if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                    StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                else
                                    StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                            }
                            else
                            {
                                tiles[1] = tiles[0];
                                wayPointCalc = 0;
                                isCalculating = false;
                            }


                        }
                    }
                    
                }

            }


            // Stage 3 checks headroom above the destination and that the creature's feet match the
            // entry height before any movement starts.
            if (wayPointCalc == 3)
            {
                Vector3 rayCastPoint;
                float castDist = 0.4f;

                if (targetTile.name == "Singlespike")
                {
                    // For a stair the midpoint of its two ends is probed upward 0.6; any collider
                    // there blocks the move, creatures included.
                    rayCastPoint = build.transform.TransformPoint((posEnd + direct) * 0.5f);
                    castDist = 0.6f;


                    if(Physics.Raycast(rayCastPoint, new Vector3(0,1,0),out hit, castDist))
                    {
                        if (isOnStairs)
                        {

                            oldIndex = -1;
                            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                            else
                                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                        }
                        else
                        {
                            tiles[1] = tiles[0];
                            wayPointCalc = 0;
                            isCalculating = false;
                        }
                    }
                    else
                    {
                        // posEnd is build-local, so it is taken to world space before comparing
                        // with the world-space feet point.
                        entryPoint = build.transform.TransformPoint(posEnd);

                        position = transform.position;
                        position.y -= 0.28f;

                        // Entry is strict off stairs, feet within 0.01 of posEnd's world height,
                        // and looser on stairs at 0.08.
                        if ((Mathf.Abs(position.y - entryPoint.y) < 0.01f && !isOnStairs) || (Mathf.Abs(position.y - entryPoint.y) < 0.08f && isOnStairs))
                        {
                            isOnStairs = true;
                            oldIndex = -1;
                            // Stair moves here use climb 1: walk to posEnd, then along to direct.
                            StartCoroutine(moveTo(posEnd, direct, 1));
                        }
                        else
                        {
                            print("Cant Move");
                            if (isOnStairs)
                            {
                                if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                    StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                else
                                    StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                            }
                            else
                            {
                                tiles[1] = tiles[0];
                                wayPointCalc = 0;
                                isCalculating = false;
                            }

                        }
                    }

                }
                else
                {
                    // For a floor the probe starts 0.05 below the face centre and looks 0.4 up.
                    rayCastPoint = targetTile.transform.TransformPoint(targetOffset);
                    rayCastPoint.y -= 0.05f;
                    castDist = 0.4f;

                    RaycastHit blockHit = new RaycastHit();
                    if (Physics.Raycast(rayCastPoint, new Vector3(0, 1, 0), out blockHit, castDist))
                    {
                        // A person or dog above the tile does not block the move; any other
                        // collider does.
                        if (blockHit.collider.name != "aHuman" && blockHit.collider.name != "aDog")
                        {
                            if (isOnStairs)
                            {
                                oldIndex = -1;
                                if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                    StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                else
                                    StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                            }
                            else
                            {
                                tiles[1] = tiles[0];
                                wayPointCalc = 0;
                                // Off stairs a blocked direction is stored in oldIndex so the next
                                // prey-directed search skips it; a wandering choice does not
                                // consult oldIndex.
                                oldIndex = dirIndex;
                                isCalculating = false;
                            }
                        }
                        else
                        {
                            // Only a person or dog was above the tile, so the move goes ahead if
                            // the entry height matches.
                            entryPoint = targetTile.transform.TransformPoint(targetOffset);
                            position = transform.position;
                            position.y -= 0.28f;
                            if ((Mathf.Abs(position.y - entryPoint.y) < 0.01f && !isOnStairs) || (Mathf.Abs(position.y - entryPoint.y) < 0.08f && isOnStairs))
                            {
                                oldIndex = -1;
                                isOnStairs = false;
                                // A flat move uses climb 0: one leg to the face centre in
                                // build-local space, which moveTo lifts by 0.5, with isOnStairs
                                // cleared first.
                                StartCoroutine(moveTo(build.transform.InverseTransformPoint(targetTile.transform.TransformPoint(targetOffset)), Vector3.zero, 0));
                            }
                            else if (isOnStairs)
                            {
                                if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                    StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                                else
                                    StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));
                            }
                            else
                            {
                                tiles[1] = tiles[0];
                                wayPointCalc = 0;
                                oldIndex = dirIndex;
                                isCalculating = false;
                            }
                        }
                    }
                    else
                    {
                        entryPoint = targetTile.transform.TransformPoint(targetOffset);


                        position = transform.position;
                        position.y -= 0.28f;

                        // Same entry test as above, against the floor face centre.
                        if ((Mathf.Abs(position.y - entryPoint.y) < 0.01f && !isOnStairs) || (Mathf.Abs(position.y - entryPoint.y) < 0.08f && isOnStairs))
                        {
                            oldIndex = -1;
                            isOnStairs = false;
                            StartCoroutine(moveTo(build.transform.InverseTransformPoint(targetTile.transform.TransformPoint(targetOffset)), Vector3.zero, 0));
                        }
                        else if (isOnStairs)
                        {
                            if (Vector3.Distance(stairHighPoint, build.transform.InverseTransformPoint(transform.position)) > Vector3.Distance(stairLowPoint, build.transform.InverseTransformPoint(transform.position)))
                                StartCoroutine(moveTo(stairLowPoint, stairHighPoint, 1));
                            else
                                StartCoroutine(moveTo(stairHighPoint, stairLowPoint, 1));

                        }
                        else
                        {
                            tiles[1] = tiles[0];
                            wayPointCalc = 0;
                            oldIndex = dirIndex;
                            isCalculating = false;

                        }

                    }
                }
            }


        }
     

    }

    /// <summary>
    /// Moves the parent along a straight line in build-local space, advancing param by a fixed
    /// amount per frame. climb &gt; 0 walks to pos and then on to posOpt as a two-leg stair
    /// traversal and records both ends as the stair's low and high points; climb 0 walks a single
    /// leg at half the speed. Every path ends by clearing isCalculating, so planStep runs again on
    /// the next frame that movement is enabled.
    /// </summary>
    public IEnumerator moveTo(Vector3 pos, Vector3 posOpt, int climb)
    {
        
        // speed is the build-local distance added to param per enabled frame and is not scaled by
        // frame time, so the pace follows the frame rate.
        float speed;

        // Climbing records the sorted stair ends up front so they are current while the legs run,
        // and sets the Animator on this object to double speed.
        if (climb > 0)
        {
            speed = 0.04f;
            ((Animator)transform.GetComponent(typeof(Animator))).speed = 2.0f;


            // Sorting by height keeps stairLowPoint the lower end whichever way the traversal
            // runs; when pos is the higher point the second leg descends.
            if(pos.y > posOpt.y)
            {
                stairHighPoint = pos;
                stairLowPoint = posOpt;
            }
            else
            {
                stairLowPoint = pos;
                stairHighPoint = posOpt;
            }
        }
        else
        {
            // Flat moves use the slower 0.02 step and normal Animator speed.
            speed = 0.02f;
            ((Animator)transform.GetComponent(typeof(Animator))).speed = 1.0f;
        }

        Vector3 endPos = new Vector3();
        float param = 0;
        Vector3 startPos = new Vector3();
        Vector3 facePoint = new Vector3();

        endPos = pos;

        // With climb 0 or 1, as planStep passes, the 0.5 lift applies: pos at y 1.0 puts the
        // parent at y 1.5.
        if(climb >= 0)
            endPos.y += 0.5f;

        param = 0;

        // Each frame the parent is placed at startPos plus param along the unit direction, so
        // param is build-local distance travelled. The loop stops on the first frame param reaches
        // the leg length: a 1.0 leg at a step of 0.06 takes 17 frames and ends at param 1.02.
        startPos = build.transform.InverseTransformPoint(transform.parent.transform.position);

        Vector3 pointInCam = Camera.main.WorldToViewportPoint(transform.position);

        while (param < Vector3.Magnitude(startPos - endPos))
        {
            // While movement is paused the leg neither advances nor reads the offset.
            if (!global.isAnimatedObjMove)
            {
                yield return null;
            }

            else
            {
                // From the second planned move on, global.animObjOffset, a world-space shift, is
                // subtracted from both ends; moving both by the same vector keeps the leg's length
                // and direction. The offset is then zeroed, so in any frame only the first
                // coroutine to reach this point applies it.
                if(updateNo > 1)
                {
                    startPos = build.transform.TransformPoint(startPos);
                    startPos -= global.animObjOffset;
                    startPos = build.transform.InverseTransformPoint(startPos);


                    endPos = build.transform.TransformPoint(endPos);
                    endPos -= global.animObjOffset;
                    endPos = build.transform.InverseTransformPoint(endPos);

                    transform.parent.transform.localPosition = startPos + param * (endPos - startPos).normalized;

                    global.animObjOffset = Vector3.zero;
                }
                else
                    global.animObjOffset = Vector3.zero;
               
               
               
                
                // Chasing adds 0.04 per frame: 0.02 becomes 0.06 on flat moves and 0.04 becomes
                // 0.08 on stairs.
                if (prey == null)
                    param += speed;
                else
                    param += speed + 0.04f;

                transform.parent.transform.localPosition = startPos + param * (endPos - startPos).normalized;

                // After a climb, while still on stairs, the creature faces the far stair end
                // lifted by 0.5 rather than the current leg's end.
                if (isOnStairsNonDoor && isOnStairs)
                {
                    facePoint = posOpt;
                    facePoint.y += 0.5f;
                }
                else
                    facePoint = endPos;

                // Facing is measured from startPos rather than the current position, so it holds
                // one direction for the whole leg apart from offset shifts.
                transform.forward = build.transform.TransformDirection((facePoint - startPos).normalized);
                // A catch happens on any frame the creature's transform comes within 1.0 world
                // unit of the prey: explosion if the prey is on screen, a counter drop by name,
                // then Destroy. Destroy is deferred to the end of the frame and from the next
                // frame prey compares equal to null, so this coroutine counts each prey once.
                if (prey != null)
                {
                    if (Vector3.Distance(transform.position, prey.transform.position) < 1.0f)
                    {
                        pointInCam = Camera.main.WorldToViewportPoint(prey.transform.position);
                        if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
                        {

                            explosion.transform.position = prey.transform.position;
                            ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
                        }

                        // Only "aDog" and "aHuman" have counters; a prey with any other name is
                        // destroyed without a count.
                        switch (prey.name)
                        {
                            case "aDog":
                                flurryObj.dogNo -= 1;
                                break;

                            case "aHuman":
                                flurryObj.humanNo -= 1;
                                break;
                        }
                        Destroy(prey);

                    }
                }
                
                

                yield return null;
            }
            
            
        }

        // A destination tile destroyed during the leg kills the creature on arrival, with the same
        // on-screen explosion and single counter decrement as checkIfAlive.
        if(targetTile == null)
        {
            pointInCam = Camera.main.WorldToViewportPoint(transform.position);
            if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
            {

                explosion.transform.position = transform.position;
                ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
            }

            if (!isDeleting)
            {
                isDeleting = true;
                soundMan.tigerNo--;
                flurryObj.tigerNo -= 1;
            }
            Destroy(transform.parent.gameObject);
        }

        // The catch test is repeated once at arrival, after the last yield.
        if (prey != null)
        {
            if (Vector3.Distance(transform.position, prey.transform.position) < 1.0f)
            {
                pointInCam = Camera.main.WorldToViewportPoint(prey.transform.position);
                if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
                {

                    explosion.transform.position = prey.transform.position;
                    ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
                }

                switch (prey.name)
                {


                    case "aDog":
                        flurryObj.dogNo -= 1;
                        break;

                    case "aHuman":
                        flurryObj.humanNo -= 1;
                        break;
                }
                Destroy(prey);

            }
        }



       

        // Second stair leg: from pos to posOpt. The stored direction is flattened onto the target
        // height so later stair planning in planStep casts horizontally.
        if (climb > 0)
        {
            // posOpt is lifted like pos so both legs end at the same clearance above their points.
            endPos = posOpt;
            endPos.y += 0.5f;

            param = 0;

            // The second leg starts from wherever the first actually ended, including any step
            // past endPos.
            startPos = build.transform.InverseTransformPoint(transform.parent.transform.position);
            storeTigerDirection = (endPos - new Vector3(startPos.x, endPos.y, startPos.z)).normalized;
            while (param < Vector3.Magnitude(startPos - endPos))
            {
                if (!global.isAnimatedObjMove)
                {
                    yield return null;
                }

                else
                {
                    if (updateNo > 1)
                    {
                        startPos = build.transform.TransformPoint(startPos);
                        startPos -= global.animObjOffset;
                        startPos = build.transform.InverseTransformPoint(startPos);


                        endPos = build.transform.TransformPoint(endPos);
                        endPos -= global.animObjOffset;
                        endPos = build.transform.InverseTransformPoint(endPos);

                        transform.parent.transform.localPosition = startPos + param * (endPos - startPos).normalized;

                        global.animObjOffset = Vector3.zero;
                    }
                    else
                        global.animObjOffset = Vector3.zero;


                    if (soundMan.tigerNo == 0)
                        param += speed;
                    else
                        param += speed + 0.04f;

                    transform.parent.transform.localPosition = startPos + param * (endPos - startPos).normalized;

                // Same facing rule as the first leg.
                if (isOnStairsNonDoor && isOnStairs) {
                    facePoint = posOpt;
                    facePoint.y = facePoint.y + 0.5f;
                } else {
                    facePoint = endPos;
                }

              transform.forward = build.transform.TransformDirection((facePoint - startPos).normalized);


                    if (prey != null)
                    {
                        if (Vector3.Distance(transform.position, prey.transform.position) < 1.0f)
                        {
                            pointInCam = Camera.main.WorldToViewportPoint(prey.transform.position);
                            if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
                            {

                                explosion.transform.position = prey.transform.position;
                                ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
                            }

                            switch (prey.name)
                            {
                                case "aDog":
                                    flurryObj.dogNo -= 1;
                                    break;

                                case "aHuman":
                                    flurryObj.humanNo -= 1;
                                    break;
                            }
                            Destroy(prey);

                        }
                    }

                    yield return null;
                }
            }

            // The destroyed-tile and catch tests repeat after the second leg.
            if(targetTile == null)
            {
                pointInCam = Camera.main.WorldToViewportPoint(transform.position);
                if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
                {

                    explosion.transform.position = transform.position;
                    ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
                }

                if (!isDeleting)
                {
                    isDeleting = true;
                    soundMan.tigerNo--;
                    flurryObj.tigerNo -= 1;
                }
                Destroy(transform.parent.gameObject);
            }

            if (prey != null)
            {
                if (Vector3.Distance(transform.position, prey.transform.position) < 1.0f)
                {
                    pointInCam = Camera.main.WorldToViewportPoint(prey.transform.position);
                    if (!(pointInCam.x < 0 || pointInCam.x > 1 || pointInCam.y < 0 || pointInCam.y > 1))
                    {

                        explosion.transform.position = prey.transform.position;
                        ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
                    }

                    switch (prey.name)
                    {


                        case "aDog":
                            flurryObj.dogNo -= 1;
                            break;

                        case "aHuman":
                            flurryObj.humanNo -= 1;
                            break;
                    }
                    Destroy(prey);

                }
            }

            // The stair ends are sorted by height so stairLowPoint.y is always at most
            // stairHighPoint.y, which planStep relies on to choose which end to retreat to.
            storeStairLastPlace = pos;

            if (pos.y > posOpt.y)
            {
                stairHighPoint = pos;
                stairLowPoint = posOpt;
            }
            else
            {
                stairLowPoint = pos;
                stairHighPoint = posOpt;
            }


            // Once a restored traversal has run both legs, planStep stops replaying it and plans
            // normally.
            if(isSavedOnStairs)
            {
                isSavedOnStairs = false;
            }
        }

        // Records whether the last move was a climb, which selects the facing rule in the next
        // moveTo.
        if(climb > 0)
        {
            isOnStairsNonDoor = true;
        }
        else
        {
            isOnStairsNonDoor = false;
        }
        // The end of the last leg becomes the reset point, so resetPos returns the parent to where
        // its latest move finished, including the 0.5 lift.
        storeStartPos = endPos;
        wayPointCalc = 0;
        // With wayPointCalc at 0 and isCalculating clear, Update starts a fresh planStep on the
        // next enabled frame.
        isCalculating = false;




    }

    


}
