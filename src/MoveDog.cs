using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MoveDog : MonoBehaviour
{

    /// <summary>
    /// Eight horizontal probe directions around the dog, stepping around the compass; planStep
    /// casts along one of them, chosen at random, to find a neighbouring tile.
    /// </summary>
    private Vector3[] rayTable;
    /// <summary>
    /// Maximum ray length for each rayTable entry; the diagonal entries reach 0.717 and the axis
    /// entries 0.51, so a diagonal probe can still reach a tile on the diagonal.
    /// </summary>
    private float[] rayDist;
    /// <summary>
    /// Stage of planStep's tile search (0 pick, 1 type check, 2 find top centre, 3 clearance and
    /// height check); any failed stage resets it to 0.
    /// </summary>
    private int wayPointCalc;
    /// <summary>
    /// While true, Update does not call planStep; cleared after a failed search, at the end of
    /// moveTo, or when the first ground check finds a tile.
    /// </summary>
    private bool isCalculating;
    /// <summary>
    /// Set in Start and resetPos so the next Update starts the waiting coroutine once.
    /// </summary>
    private bool isWait;
    /// <summary>
    /// While true and animated movement is on, Update calls checkIfAlive, which sets it back to
    /// true, so the check repeats every such frame.
    /// </summary>
    private bool isAliveCheck;
    /// <summary>
    /// Makes checkIfAlive look for the starting tile only on its first run after Start or resetPos.
    /// </summary>
    private bool isFirstCheck;
    private GameObject build;
    private GameObject targetTile; // next destination target tile gameObj 
    private GameObject explosion;
    private Vector3 storeStartPos; // dog starting pos in build coordinates
    private GameObject currentBlock;
    private GameObject nextBlock;
    /// <summary>
    /// Index 0 is the tile under the dog, index 1 the tile being moved to; both hold the same tile
    /// when no move is pending.
    /// </summary>
    private GameObject[] tiles;
    private GlobalVariables global;
    private SoundManager soundMan;
    /// <summary>
    /// Counts planStep calls; moveTo applies global.animObjOffset only once this is above 1.
    /// </summary>
    private int updateNo;
    /// <summary>
    /// Parent position taken at each planStep; Update compares the current position with it to
    /// choose the startPropRot state.
    /// </summary>
    private Vector3 oldPosition;
    private Vector3 newPosition;
    private flurryInt flurryObj;
    /// <summary>
    /// Ensures flurryObj.dogNo is decremented only once, since both checkIfAlive and moveTo can
    /// remove the dog.
    /// </summary>
    private bool isDeleting;

    void Start()
    {
        flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
        updateNo = 0;
        soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
        global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
        tiles = new GameObject[2];
        explosion = GameObject.FindGameObjectWithTag("Explosion");
        build = GameObject.FindGameObjectWithTag("Build");
        wayPointCalc = 0;
        isWait = true;
        isCalculating = true;
        isAliveCheck = false;
        isFirstCheck = true;
        rayTable = new Vector3[8];
        rayDist = new float [8];
        rayTable[0] = new Vector3(-0.5f, 0, -0.5f);
        rayTable[1] = new Vector3(-1, 0, 0);
        rayTable[2] = new Vector3(-0.5f, 0, 0.5f);
        rayTable[3] = new Vector3(0, 0, 1);
        rayTable[4] = new Vector3(0.5f, 0, 0.5f);
        rayTable[5] = new Vector3(1, 0, 0);
        rayTable[6] = new Vector3(0.5f, 0, -0.5f);
        rayTable[7] = new Vector3(0, 0, -1);
        rayDist[0] = 0.717f;
        rayDist[1] = 0.51f;
        rayDist[2] = 0.717f;
        rayDist[3] = 0.51f;
        rayDist[4] = 0.717f;
        rayDist[5] = 0.51f;
        rayDist[6] = 0.717f;
        rayDist[7] = 0.51f;
        oldPosition = gameObject.transform.parent.transform.localPosition;
        newPosition = gameObject.transform.parent.transform.localPosition;
    }

    void Update()
    {
        newPosition = gameObject.transform.parent.transform.localPosition;

        if (isWait)
            StartCoroutine(waiting());

        // The dog counts as moving when x or z has changed by at least 0.001 since the last
        // planStep; height changes are ignored.
        if (Mathf.Abs(oldPosition.x - newPosition.x) >= 0.001f || Mathf.Abs(oldPosition.z - newPosition.z) >= 0.001f)
            ((startPropRot)this.GetComponent(typeof(startPropRot))).changeState(2);
        else
            ((startPropRot)this.GetComponent(typeof(startPropRot))).changeState(0);


        if (global.isAnimatedObjMove)
        {
            if (!isCalculating)
            {
                isCalculating = true;
                planStep();
            }

            if (isAliveCheck)
            {
                isAliveCheck = false;
                checkIfAlive();
            }
        }
    }

    public IEnumerator waiting()
    {
        isWait = false;
        // The start position is recorded one second after the wait begins, not when it is first
        // set.
        yield return new WaitForSeconds(1);
        storeStartPos = build.transform.InverseTransformPoint(this.transform.parent.transform.position);
        isAliveCheck = true;
    }

    public void resetPos()
    {
        // storeStartPos is in build-local coordinates, so the dog returns to the same spot on the
        // build even if the build has moved or rotated.
        this.transform.parent.transform.position = build.transform.TransformPoint(storeStartPos);
        wayPointCalc = 0;
        isAliveCheck = false;
        isCalculating = true;
        isFirstCheck = true;
        isWait = true;
    }

    public void checkIfAlive()
    {
        RaycastHit hit = new RaycastHit();

        // The first check raycasts 0.175 down; if nothing is hit, both tiles stay null and the dog
        // is destroyed straight away below.
        if (isFirstCheck)
        {
            isFirstCheck = false;
            if (Physics.Raycast(this.transform.position, new Vector3(0, -1, 0), out hit, 0.175f))
            {
                tiles[0] = hit.collider.gameObject;
                tiles[1] = hit.collider.gameObject;
                isCalculating = false;
            }
        }

        // A destroyed tile GameObject compares equal to null in Unity, so removing either tile
        // makes the dog explode.
        if (tiles[0] == null || tiles[1] == null)
        {
            Vector3 pointInCam = Camera.main.WorldToViewportPoint(gameObject.transform.position);

            // Viewport coordinates from 0 to 1 on both axes mean the dog is on screen, so the
            // explosion plays only where it can be seen.
            if (pointInCam.x >= 0 && pointInCam.x <= 1 && pointInCam.y >= 0 && pointInCam.y <= 1)
            {
                explosion.transform.position = this.transform.position;
                ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
            }

            if (!isDeleting)
            {
                isDeleting = true;
                flurryObj.dogNo--;
            }
            Destroy(this.transform.parent.gameObject);
        }

        isAliveCheck = true;
    }

    public void planStep()
    {
        updateNo++;
        oldPosition = gameObject.transform.parent.transform.localPosition;
        RaycastHit hit = new RaycastHit();
        int randomNum = 0;
        Vector3 rayStart = Vector3.zero;
        Vector3 footPos = new Vector3();
        Vector3 targetTop = new Vector3();

        if (wayPointCalc == 0)
        {
            if (Physics.Raycast(this.transform.position, new Vector3(0, -1, 0), out hit, 0.175f))
                tiles[0] = hit.collider.gameObject;

            // Random.Range with two ints excludes the upper bound, so this gives an index from 0
            // to 7.
            randomNum = (int)Mathf.Floor(UnityEngine.Random.Range(0, 8));
            rayStart = transform.position;
            // The probe ray starts 0.265 below the dog's centre, low enough to strike a
            // neighbouring tile's side, while footPos (0.165 below) is compared with tile tops in
            // stage 3.
            rayStart.y -= 0.265f;
            footPos = transform.position;
            footPos.y -= 0.165f;


            if (Physics.Raycast(rayStart, rayTable[randomNum], out hit, rayDist[randomNum]))
            {
                // A ray that strikes another human, tiger or dog gives no target; the search
                // simply repeats next frame.
                if (hit.collider.name != "aHuman" && hit.collider.name != "aTiger" && hit.collider.name != "aDog")
                {
                    targetTile = hit.collider.gameObject;
                    tiles[1] = targetTile;
                    wayPointCalc = 1;
                }
                else
                    isCalculating = false;
            }
            else
                isCalculating = false;
        }

        if (wayPointCalc == 1)
        {
            // Only tiles named Plane, Cube or fGrass can be walked on.
            if (targetTile.name != "Plane" && targetTile.name != "Cube" && targetTile.name != "fGrass")
            {
                tiles[1] = tiles[0];
                wayPointCalc = 0;
                isCalculating = false;
            }
            else
                wayPointCalc = 2;
        }

        Vector3 centre = new Vector3();

        if (wayPointCalc == 2)
        {
            Mesh m = ((MeshFilter)targetTile.GetComponent(typeof(MeshFilter))).mesh;
            UnityScript.Lang.Array verticesOfVolume = new UnityScript.Lang.Array();

            for (int i = 0; i < m.normals.Length; i++)
            {
                // A vertex is kept when its normal, turned into build space, equals straight up
                // (Unity's Vector3 == allows a tiny tolerance), so only top-face vertices are
                // collected.
                if (build.transform.InverseTransformDirection(targetTile.transform.TransformDirection(m.normals[i])) == new Vector3(0, 1, 0))
                    verticesOfVolume.Add(m.vertices[i]);
            }

            // At least four top vertices are needed; a, b, c and d are the first four found.
            Vector3 a = (Vector3)verticesOfVolume[0];
            Vector3 b = (Vector3)verticesOfVolume[1];
            Vector3 c = (Vector3)verticesOfVolume[2];
            Vector3 d = (Vector3)verticesOfVolume[3];
            centre = new Vector3();


            // A side of about 1.414 is a diagonal of a unit square top, so its midpoint is the
            // face centre; for a=(-0.5,0.5,-0.5), d=(0.5,0.5,0.5) the centre is (0,0.5,0).
            float lengthAB = Vector3.Magnitude(a - b);
            if (Mathf.Abs(lengthAB - 1.414f) < 0.01f)
                centre = (a + b) / 2;
            float lengthAC = Vector3.Magnitude(a - c);
            if (Mathf.Abs(lengthAC - 1.414f) < 0.01f)
                centre = (a + c) / 2;
            float lengthAD = Vector3.Magnitude(a - d);
            if (Mathf.Abs(lengthAD - 1.414f) < 0.01f)
                centre = (a + d) / 2;

            // Any distance under 0.3 means two of the four vertices sit at the same corner, and
            // the tile is given up.
            if (lengthAB < 0.3f || lengthAC < 0.3f || lengthAD < 0.3f)
            {
                tiles[1] = tiles[0];
                wayPointCalc = 0;
                isCalculating = false;
            }
            else
                wayPointCalc = 3;
        }

        if (wayPointCalc == 3)
        {
            Vector3 hCenter = targetTile.transform.TransformPoint(centre);
            // The clearance ray starts 0.02 under the top surface and goes 0.335 up; a hit means
            // something stands on the tile.
            hCenter.y -= 0.02f;

            if (Physics.Raycast(hCenter, new Vector3(0, 1, 0), 0.335f))
            {
                tiles[1] = tiles[0];
                wayPointCalc = 0;
                isCalculating = false;
            }
            else
            {

                targetTop = targetTile.transform.TransformPoint(centre);

                // Stage 3 is reached in the same call that set footPos in stage 0, so this accepts
                // only a tile whose top is level with the dog's feet, within 0.001.
                if (Mathf.Abs(footPos.y - targetTop.y) < 0.001f)
                    StartCoroutine(moveTo(targetTile.transform.TransformPoint(centre)));
                else
                {
                    tiles[1] = tiles[0];
                    wayPointCalc = 0;
                    isCalculating = false;
                }
            }
        }
    }

    public IEnumerator moveTo(Vector3 pos)
    {
        Vector3 dogTargetPos = build.transform.InverseTransformPoint(pos);
        // The dog's parent sits 0.5 above the tile top in build-local units.
        dogTargetPos.y = dogTargetPos.y + 0.5f;
        float param = 0;
        Vector3 startPos = build.transform.InverseTransformPoint(this.transform.parent.transform.position);

        // param is the distance covered; at 0.02 per frame a 1-unit move takes 50 frames. The loop
        // also stops early if the target tile is destroyed.
        while (param < Vector3.Magnitude(startPos - dogTargetPos) && targetTile != null)
        {
            if (!global.isAnimatedObjMove)
                yield return null;
            else
            {
                // The animated offset moves start and target by the same amount, so their
                // distance, and the loop's end test, stay unchanged; clearing the offset keeps it
                // from being applied twice.
                if (updateNo > 1)
                {
                    startPos = build.transform.TransformPoint(startPos);
                    startPos = startPos - global.animObjOffset;
                    startPos = build.transform.InverseTransformPoint(startPos);

                    dogTargetPos = build.transform.TransformPoint(dogTargetPos);
                    dogTargetPos = dogTargetPos - global.animObjOffset;
                    dogTargetPos = build.transform.InverseTransformPoint(dogTargetPos);

                    this.transform.parent.transform.localPosition = startPos + param * (dogTargetPos - startPos).normalized;
                    global.animObjOffset = Vector3.zero;
                }
                else
                    global.animObjOffset = Vector3.zero;

                // Steps are doubled from 0.02 to 0.04 when soundMan.tigerNo is not zero.
                if (soundMan.tigerNo == 0)
                    param = param + 0.02f;
                else
                    param = param + 0.04f;
                this.transform.parent.transform.localPosition = startPos + param * (dogTargetPos - startPos).normalized;
                this.transform.forward = build.transform.TransformDirection((dogTargetPos - startPos).normalized);
                yield return null;
            }
        }

        if (targetTile == null)
        {
            Vector3 pointInCam = Camera.main.WorldToViewportPoint(gameObject.transform.position);

            if (pointInCam.x >= 0 && pointInCam.x <= 1 && pointInCam.y >= 0 && pointInCam.y <= 1)
            {
                explosion.transform.position = this.transform.position;
                ((ParticleSystem)explosion.GetComponent(typeof(ParticleSystem))).Play();
            }

            if (!isDeleting)
            {
                isDeleting = true;
                flurryObj.dogNo--;
            }

            Destroy(this.transform.parent.gameObject);
        }
        else
            this.transform.parent.transform.position = new Vector3(targetTile.transform.position.x, this.transform.parent.transform.position.y, targetTile.transform.position.z);

        // Releases Update to plan the next step from stage 0.
        isCalculating = false;
        wayPointCalc = 0;
    }

}
