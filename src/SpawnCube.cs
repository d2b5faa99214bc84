/*
 * Places a new building block against a face of the block this component sits on, and keeps the
 * camera and light fitted to the growing build. Spawn is the entry point. It adds this block's
 * half-size to the selected block's half-size, turns the touched side into a world target, and
 * gates animals and boats by the shape of the touched face. It then instantiates the selected
 * prefab from BlockType, swaps in its meshes, bumps several counters and hands the target to
 * MoveToPosition. Every call then destroys Glow objects, plays a click and re-parents all
 * Cube-tagged objects to the build pivot. MoveCamOut and the ZoomOut coroutine share camSizeMin,
 * camSizeMax and timePassed, and every method relies on the references Start caches.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawnCube : MonoBehaviour
{
    /// <summary>
    /// The private fields below carry no SerializeField, so Unity does not overwrite them from
    /// saved data and they keep these starting values. With camSizeMin and camSizeMax both at 4, a
    /// ZoomOut started before MoveCamOut has run snaps a smaller camera to size 4 in one frame. It
    /// leaves a camera already at 4 or more unchanged.
    /// </summary>
    public SpawnCube() : base()
    {
        isAbsent = true;
        camSizeMin = 4f;
        camSizeMax = 4f;
        // Half a second. ZoomOut divides timePassed by this, so its Lerp fraction reaches 1 after
        // 0.5 s of accumulated frame time.
        accelerateTime = 0.5f;
    }

    /// <summary>
    /// Only its orthographicSize is read and written here, by MoveCamOut and ZoomOut.
    /// </summary>
    private Camera cam;

    /// <summary>
    /// Pivot for the whole build. Cubes are parented to it, and its inverse transform turns the
    /// target point and the face normal into build space. Its y angle is added to the side
    /// rotations in Spawn.
    /// </summary>
    private GameObject build;

    /// <summary>
    /// Shared state on the GlobalVariables object. This class writes offS (the averaged center in
    /// CalculateBuildCenter, zero at the end of Spawn) and clears sideTouched.
    /// </summary>
    private GlobalVariables global;

    /// <summary>
    /// Holds the selected type as blockModelType, an int cast to BLOCK_TYPE. It also supplies every
    /// prefab and mesh Spawn instantiates or assigns, and the color passed to ColorUVMap.
    /// </summary>
    private BlockType blcks;

    /// <summary>
    /// Raised one unit at a time by CheckLightHeight when a block is placed on a top face above
    /// height 20.
    /// </summary>
    private GameObject topLight;

    /// <summary>
    /// Used only to store the light height right after CheckLightHeight moves the light.
    /// </summary>
    private SaveAndLoadBuild save;

    /// <summary>
    /// Placement gate for Spawn. Each call on a block whose name does not start with a sets it to
    /// true, and only the dog, human, tiger and boat checks can lower it. Every other selected type
    /// is therefore placed whenever Spawn runs.
    /// </summary>
    private bool isAbsent;

    public GameObject cube;

    public Mesh cubeMesh;

    private GameObject bCube;

    /// <summary>
    /// Played at this block's position at the end of every Spawn call, whether or not a block was
    /// placed.
    /// </summary>
    public AudioClip click;

    /// <summary>
    /// Counter component on GlobalVariables. Spawn adds one to cubeNo for cube, transparent cube,
    /// plane, pyramid, cylinder, chimney, minaret, wedge, quadspike, singlespike, door and arch,
    /// and to fbxNo for the remaining non-animal types. Dog, tiger, human and boat change neither.
    /// </summary>
    private diagnostics cubeInc;

    /// <summary>
    /// Start of the current zoom. MoveCamOut sets it to the camera size rounded to one decimal.
    /// </summary>
    private float camSizeMin;

    /// <summary>
    /// End of the current zoom, one unit above camSizeMin and never above 20.
    /// </summary>
    private float camSizeMax;

    private float accelerateTime;

    private float currentSpeed;

    /// <summary>
    /// Seconds elapsed in the running ZoomOut. It is a field rather than a local, so it persists
    /// across the coroutine's frames and must go back to 0 when the loop ends.
    /// </summary>
    private float timePassed;

    /// <summary>
    /// Receives each new orthographic size during ZoomOut.
    /// </summary>
    private ZoomBG bg;

    /// <summary>
    /// Its counters are bumped only for water, propeller, windmill, gear and tiger placements.
    /// </summary>
    private SoundManager soundMan;

    /// <summary>
    /// Holds one placement counter per block type. Every placement branch in Spawn adds one to
    /// exactly one of these fields.
    /// </summary>
    private flurryInt flurryObj;

    /// <summary>
    /// Caches every collaborator by tag or by object name. Each lookup must find an object carrying
    /// that component, or the cast or a later call throws. This has to run before any other method
    /// here, since they all use these references.
    /// </summary>
    public virtual void Start()
    {
        flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
        cam = (Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera));
        bg = (ZoomBG)GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent(typeof(ZoomBG));
        build = GameObject.FindGameObjectWithTag("Build");
        // diagnostics, GlobalVariables and SaveAndLoadBuild are all taken from the same object
        // named GlobalVariables.
        cubeInc = (diagnostics)GameObject.Find("GlobalVariables").GetComponent(typeof(diagnostics));
        global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
        save = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
        blcks = (BlockType)GameObject.Find("Blks").GetComponent(typeof(BlockType));
        topLight = GameObject.FindGameObjectWithTag("Light");
        soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
    }

    //Coroutine to zoom the camera out
    public virtual System.Collections.IEnumerator ZoomOut()
    {
        // Runs once per frame until the camera reaches camSizeMax. If the size is already at or
        // above it, the body never runs and only timePassed is reset.
        while (cam.orthographicSize < camSizeMax)//camera limit up to which it can zoom out
        {

            // Real frame time accumulates here, so the zoom lasts about accelerateTime seconds at
            // any frame rate.
            timePassed += Time.deltaTime;

            // Start and end are re-read from the fields on every frame, so a MoveCamOut call that
            // changes them while this runs reshapes the remaining steps.
            float startVal = this.camSizeMin;
            float endVal = this.camSizeMax;

            // Mathf.Lerp clamps its fraction to 0..1, so once timePassed reaches accelerateTime
            // the size equals camSizeMax and the loop ends. For example, with min 4.4 and max 5.4,
            // 0.25 s in gives 4.4 + 0.5 × 1.0 = 4.9.
            cam.orthographicSize = Mathf.Lerp(startVal, endVal, timePassed / accelerateTime);
            // The background is zoomed to the same size on each step, so the two stay in step.
            bg.Zoom(cam.orthographicSize);
            yield return null;
        }
        timePassed = 0; //reset timer

    }

    //zooms camera out if cubes are spawned outside of camera limits
    public virtual void MoveCamOut()
    {
        // anyOutside is set if any single cube reports it is outside the camera. Every tagged
        // object must carry CheckIfVisible, or the cast throws.
        bool anyOutside = false;
        // Fetched fresh on each call, so blocks placed since the last call are checked too. An
        // empty result leaves anyOutside false and the camera unchanged.
        var cubes = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject piece in cubes)
        {
            // The loop does not stop at the first cube found outside; it still asks every
            // remaining cube.
            if (!((CheckIfVisible)piece.GetComponent(typeof(CheckIfVisible))).isInsideCamera())//checkifvisible script attached to single cubes
            {
                anyOutside = true;
            }
        }

        if (anyOutside)
        {
            // Rounds the current size to one decimal before zooming: 4.37 → Round(43.7) = 44 →
            // 4.4. The first Lerp step then starts at 4.4, so the size can shift by up to 0.05 at
            // once.
            camSizeMin = Mathf.Round(cam.orthographicSize * 10) / 10;
            // Each call widens the view by one unit. From 19.6 the target would be 20.6, so it is
            // capped to 20 below.
            camSizeMax = camSizeMin + 1;
            // At a size of 20 or more, both the cap and ZoomOut's loop condition leave the camera
            // as it is.
            if (camSizeMax > 20)
            {
                camSizeMax = 20;
            }
            // The coroutine belongs to this component, so destroying it or deactivating its object
            // stops the zoom partway, with timePassed not reset.
            StartCoroutine(ZoomOut());
        }

    }

    //calculates the center position of all cubes 
    public virtual void CalculateBuildCenter()
    {

        // minX and minZ first hold running sums of the x and z positions, then the mean of each.
        float minX = 0;
        float minZ = 0;

        // At least one Cube-tagged object must exist: with none, both divisions below are 0/0 and
        // the center becomes NaN.
        var allObjects = GameObject.FindGameObjectsWithTag("Cube");

        foreach (GameObject cb in allObjects)
        {
            minX += cb.transform.position.x;
            minZ += cb.transform.position.z;
        }

        // For example, cubes at x = 0, 2 and 7 sum to 9, and dividing by 3 gives 3.
        minX /= allObjects.Length;
        minZ /= allObjects.Length;

        // Only x and z follow the cubes; the pivot's y is always set to -0.5.
        build.transform.position = new Vector3(minX, -0.5f, minZ);

        global.offS = new Vector3(minX, -0.5f, minZ);//storing the center as offset value
    }

    //parent the cubes to the build pivot object
    public virtual void ConnectAllCubes()
    {
        // Assigning transform.parent keeps each object's world position, so cubes do not jump when
        // attached. They move only when the pivot moves afterwards.
        var allObjects = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject cb in allObjects)
        {
            cb.transform.parent = build.transform;
        }
    }

    //unparent all cubes
    public virtual void DisconnectAllCubes()
    {
        // Moves every Cube-tagged object to the scene root, again keeping world positions, so
        // later pivot moves no longer carry them.
        var allObjects = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject cb in allObjects)
        {
            cb.transform.parent = null;
        }
    }

    //look for new spawned cubes, parent them to their pivot object and then move the pivot object to world axis origin
    public virtual void CenterAndConnect()
    {
        // Parenting must come first, so whatever StartTicking does to the pivot applies to every
        // cube, including a newly placed one if it carries the Cube tag.
        ConnectAllCubes();
        // The routine comes from the build object's MoveToOrigin, but it is started on this
        // component, so it stops if this block is destroyed or deactivated.
        StartCoroutine(((MoveToOrigin)build.GetComponent(typeof(MoveToOrigin))).StartTicking());
    }

    //move the top light above the build to fit the build
    public virtual void CheckLightHeight(float height)
    {
        // The height must be strictly greater than 20. Each qualifying call lifts the light
        // exactly one unit however high the block is, so heights 21 and 35 both add 1.
        if (height > 20)//LightPosition above the bottom augmented cube (5x5x5)
        {
            float tmp;
            Vector3 tmpVector;

            // transform.position returns a copy of the struct. The new y is set on a local
            // Vector3, and the whole vector is written back.
            tmp = topLight.transform.position.y + 1;
            tmpVector = topLight.transform.position;
            tmpVector.y = tmp;
            topLight.transform.position = tmpVector;

            // Saved straight after each raise, so the stored height follows every step.
            save.SaveLightHeight();
        }
    }

    /// <summary>
    /// side must be Top, Bottom, Front, Back, Left or Right; any other string leaves w1 at zero and
    /// sends the new block to the world origin. faceNormal is treated as world space. vertPos must
    /// hold at least three Vector3 values whenever a dog, human, tiger or boat is selected.
    /// </summary>
    public virtual void Spawn(string side, UnityScript.Lang.Array vertPos, Vector3 faceNormal)
    {
        // Blocks whose name starts with a, the prefix given below to dog, tiger, human and boat,
        // never place a neighbor; they only clear sideTouched. Substring(0, 1) throws if the name
        // is empty.
        if (name.Substring(0, 1) != "a")
        {
            // w1 is the world target and w2 the same point in build space. e2 collects the summed
            // half-sizes. w3, e1, e3, e4, dir and axis hold the vertPos points for the triangle
            // test, and dir is later reused for the face direction.
            Vector3 w1 = new Vector3();
            Vector3 w2 = new Vector3();
            Vector3 w3 = new Vector3();
            Vector3 e1 = new Vector3();
            Vector3 e2 = new Vector3();
            Vector3 e3 = Vector3.zero;
            Vector3 e4 = Vector3.zero;
            Vector3 normal = new Vector3();
            Vector3 dir = new Vector3();
            Vector3 axis = new Vector3();
            float eps = 0;
            float eps2 = 0;
            float eps3 = 0;
            BLOCK_TYPE modelType;

            // Reset on each call, so a false left by an earlier animal or boat check cannot block
            // this placement.
            isAbsent = true;

            // e2 starts as this block's own half-size per axis, chosen by its name. A name not in
            // the chain leaves it zero, so only the new block's size counts. For example, Cube
            // gives 0.5 on each axis and a tree gives 0.7, 1.26, 0.7.
            string shapeName = name;
            //calculate offset for different shapes
            if (shapeName == "Cube")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "CubeTransparent")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "fTree1")
                e2 = new Vector3(0.7f, 1.26f, 0.7f);
            else if (shapeName == "fTree2")
                e2 = new Vector3(0.7f, 1.26f, 0.7f);
            else if (shapeName == "fTree3")
                e2 = new Vector3(0.7f, 1.26f, 0.7f);
            else if (shapeName == "Cylinder")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "fChimney")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "Pyramid")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "Plane")
                e2 = new Vector3(0.5f, 0.1f, 0.5f);
            else if (shapeName == "fGrass")
                e2 = new Vector3(0.5f, 0.1f, 0.5f);
            else if (shapeName == "fGear")
                e2 = new Vector3(1.25f, 0.5f, 1.25f);
            else if (shapeName == "fWheel")
                e2 = new Vector3(1f, 0.25f, 1f);
            else if (shapeName == "fBecon")
                e2 = new Vector3(0.5f, 0.375f, 0.5f);
            else if (shapeName == "fPropeller")
                e2 = new Vector3(0.5f, 0.75f, 0.5f);
            else if (shapeName == "fWater")
                e2 = new Vector3(0.5f, 0.1f, 0.5f);
            else if (shapeName == "Minarat")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "Wedge")
                e2 = new Vector3(0.5f, 0.25f, 0.5f);
            else if (shapeName == "Quadspike")
                e2 = new Vector3(0.5f, 0.25f, 0.5f);
            else if (shapeName == "Singlespike")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "Door")
                e2 = new Vector3(0.5f, 0.1125f, 0.5f);
            else if (shapeName == "Arch")
                e2 = new Vector3(0.5f, 0.04f, 0.5f);
            else if (shapeName == "fFlag")
                e2 = new Vector3(0.5f, 0.5f, 0.5f);
            else if (shapeName == "fWindow")
                e2 = new Vector3(0.5f, 0.25f, 0.5f);
            else if (shapeName == "fWindmill")
                e2 = new Vector3(0.5f, 0.667f, 0.5f);
            //workaround for floating point error to adjust offset correctly for jetty mode
            if ((name == "Plane" || name == "fWater" || name == "fGrass") && !(transform.position.y >= -0.5f) && !(Mathf.Abs(transform.position.y - -0.5f) <= 0.001f) && side != "Top")
            {
                // For a Plane, fWater or fGrass lower than world y -0.501, touched on any side but
                // Top, a flat half-size (0.5, 0.1, 0.5) is added whatever type is selected. For
                // example, a Plane at y -0.6 ends with e2 = (1, 0.2, 1).
                e2 += new Vector3(0.5f, 0.1f, 0.5f);
            }
            else
            {
                // Otherwise the selected type's half-size is added, so e2 becomes the
                // center-to-center distance. Cube on cube gives (1, 1, 1), and a tree on a cube
                // gives 0.5 + 1.26 = 1.76 per axis. A selected type missing from this chain adds
                // nothing.
                modelType = (BLOCK_TYPE)this.blcks.blockModelType;
                //correction value seems to be half of the current scale value 
                //cube scale: 1    =    0.5   x,y and z positive
                if (modelType == BLOCK_TYPE.CUBE)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.CUBETRASPARENT)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.CYLINDER)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.CHIMNEY)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.PYRAMID)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.PROPELLER)
                    e2 += new Vector3(0.75f, 0.75f, 0.75f);
                else if (modelType == BLOCK_TYPE.WINDMILL)
                    e2 += new Vector3(0.667f, 0.667f, 0.667f);
                else if (modelType == BLOCK_TYPE.GEAR)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.WHEEL)
                    e2 += new Vector3(0.25f, 0.25f, 0.25f);
                else if (modelType == BLOCK_TYPE.BECON)
                    e2 += new Vector3(0.375f, 0.375f, 0.375f);
                else if (modelType == BLOCK_TYPE.MINARAFT)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.FLAG)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.DOG)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.HUMAN)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.TIGER)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.BOAT)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.TREE1)
                    e2 += new Vector3(1.26f, 1.26f, 1.26f);
                else if (modelType == BLOCK_TYPE.TREE2)
                    e2 += new Vector3(1.26f, 1.26f, 1.26f);
                else if (modelType == BLOCK_TYPE.TREE3)
                    e2 += new Vector3(1.26f, 1.26f, 1.26f);
                else if (modelType == BLOCK_TYPE.GRASS)
                {
                    // For grass, wedge, quadspike, door, arch, window and plane the amount depends
                    // on this block. If it is one of the eight flat shapes, x and z get 0.5 and
                    // only y gets the thin value; otherwise the thin value goes on every axis. For
                    // example, grass beside a Cube makes each axis 0.5 + 0.1 = 0.6.
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.1f, 0.5f);
                    else
                        e2 += new Vector3(0.1f, 0.1f, 0.1f);
                }
                else if (modelType == BLOCK_TYPE.WEDGE)
                {
                    // Wedge on a Plane gives (0.5 + 0.5, 0.1 + 0.25, 0.5 + 0.5) = (1, 0.35, 1).
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.25f, 0.5f);
                    else
                        e2 += new Vector3(0.25f, 0.25f, 0.25f);
                }
                else if (modelType == BLOCK_TYPE.QUADSPIKE)
                {
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.25f, 0.5f);
                    else
                        e2 += new Vector3(0.25f, 0.25f, 0.25f);
                }
                else if (modelType == BLOCK_TYPE.SINGLESPIKE)
                    e2 += new Vector3(0.5f, 0.5f, 0.5f);
                else if (modelType == BLOCK_TYPE.DOOR)
                {
                    // Door on a Plane gives (1, 0.1 + 0.1125, 1) = (1, 0.2125, 1).
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.1125f, 0.5f);
                    else
                        e2 += new Vector3(0.1125f, 0.1125f, 0.1125f);
                }
                else if (modelType == BLOCK_TYPE.ARCH)
                {
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.04f, 0.5f);
                    else
                        e2 += new Vector3(0.04f, 0.04f, 0.04f);
                }
                else if (modelType == BLOCK_TYPE.WINDOW || modelType == BLOCK_TYPE.WATER)
                {
                    // Window first adds its own 0.11 (in y only, or on every axis) and then takes
                    // the same addition as water, so both amounts stack. For example, a window on
                    // a Plane gives y = 0.1 + 0.11 + 0.1 = 0.31 and x = z = 0.5 + 0 + 0.5 = 1.
                    if (modelType == BLOCK_TYPE.WINDOW)
                    {
                        if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                            e2 += new Vector3(0.0f, 0.11f, 0.0f);
                        else
                            e2 += new Vector3(0.11f, 0.11f, 0.11f);
                    }
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.1f, 0.5f);
                    else
                        e2 += new Vector3(0.1f, 0.1f, 0.1f);
                }
                else if (modelType == BLOCK_TYPE.PLANE)
                {
                    if (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        e2 += new Vector3(0.5f, 0.1f, 0.5f);
                    else
                        e2 += new Vector3(0.1f, 0.1f, 0.1f);
                }
            }
            // Front offsets along this block's local -z, Back along +z, Left along +x, Right along
            // -x, and Top and Bottom along ±y. TransformPoint applies this block's scale, rotation
            // and position, so the target turns with the block. For beacon, trees and door the
            // offset is first divided by localScale to cancel that scale: e2.z = 1 with scale 0.5
            // gives local -2, which scales back to 1.
            if (side == "Front")
            {
                // On the four side faces, propeller targets are lowered by 0.25 and windmill
                // targets by 0.18 in local y.
                if (name == "fPropeller")
                    w1 = transform.TransformPoint(new Vector3(0f, -0.25f, -e2.z));
                else if (name == "fWindmill")
                    w1 = transform.TransformPoint(new Vector3(0f, -0.18f, -e2.z));
                else if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(0f / transform.localScale.x, 0f / transform.localScale.y, -e2.z / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(0f, 0f, -e2.z));
                // Only the four side faces set normal. Top and Bottom leave it zero, which later
                // skips the 90-degree tip.
                normal = transform.TransformDirection(new Vector3(0f, 0f, -1f));
            }
            else if (side == "Top")
            {
                // On a top face, a Quadspike with a flag selected gets a target 0.25 lower.
                if (name == "Quadspike" && blcks.blockModelType == (int)BLOCK_TYPE.FLAG)
                    w1 = transform.TransformPoint(new Vector3(0f, e2.y - 0.25f, 0f));
                else if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(0f / transform.localScale.x, e2.y / transform.localScale.y, 0f / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(0f, e2.y, 0f));
                // Only top-face placements can raise the light, and they pass the new block's
                // world height.
                CheckLightHeight(w1.y);
            }
            else if (side == "Bottom")
            {
                if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(0f / transform.localScale.x, -e2.y / transform.localScale.y, 0f / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(0f, -e2.y, 0f));
            }
            else if (side == "Back")
            {
                if (name == "fPropeller")
                    w1 = transform.TransformPoint(new Vector3(0f, -0.25f, e2.z));
                else if (name == "fWindmill")
                    w1 = transform.TransformPoint(new Vector3(0f, -0.18f, e2.z));
                else if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(0f / transform.localScale.x, 0f / transform.localScale.y, e2.z / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(0f, 0f, e2.z));
                normal = transform.TransformDirection(new Vector3(0f, 0f, 1f));
            }
            else if (side == "Left")
            {
                if (name == "fPropeller")
                    w1 = transform.TransformPoint(new Vector3(e2.x, -0.25f, 0f));
                else if (name == "fWindmill")
                    w1 = transform.TransformPoint(new Vector3(e2.x, -0.18f, 0f));
                else if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(e2.x / transform.localScale.x, 0f / transform.localScale.y, 0f / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(e2.x, 0f, 0f));
                normal = transform.TransformDirection(new Vector3(1f, 0f, 0f));
            }
            else if (side == "Right")
            {
                if (name == "fPropeller")
                    w1 = transform.TransformPoint(new Vector3(-e2.x, -0.25f, 0f));
                else if (name == "fWindmill")
                    w1 = transform.TransformPoint(new Vector3(-e2.x, -0.18f, 0f));
                else if (name == "fBecon" || name == "fTree1" || name == "fTree2" || name == "fTree3" || name == "Door")
                    w1 = transform.TransformPoint(new Vector3(-e2.x / transform.localScale.x, 0f / transform.localScale.y, 0f / transform.localScale.z));
                else
                    w1 = transform.TransformPoint(new Vector3(-e2.x, 0f, 0f));
                normal = transform.TransformDirection(new Vector3(-1f, 0f, 0f));
            }

            // Replaces the face normal with a horizontal axis perpendicular to it and to this
            // block's up. For an unrotated block, Front gives Cross(up, -forward) = (-1, 0, 0).
            // The new block is later turned 90 degrees about this axis.
            if (normal != Vector3.zero)
                normal = Vector3.Cross(transform.TransformDirection(Vector3.up), normal);

            var allCubes = GameObject.FindGameObjectsWithTag("Cube");

            // The target in the pivot's local space; its y decides jetty placement below.
            w2 = build.transform.InverseTransformPoint(w1);
            // The face check runs only when the selected type is dog, human or tiger. For other
            // types isAbsent stays true.
            if (blcks.blockModelType == (int)BLOCK_TYPE.DOG || blcks.blockModelType == (int)BLOCK_TYPE.HUMAN || blcks.blockModelType == (int)BLOCK_TYPE.TIGER)
            {
                // The first three entries of vertPos are cast to Vector3. Entry 0 fills w3 and e3,
                // entry 1 fills e4 and dir, and entry 2 fills e1 and axis.
                w3 = (Vector3)vertPos[0];
                e1 = (Vector3)vertPos[2];
                e3 = (Vector3)vertPos[0];
                e4 = (Vector3)vertPos[1];
                dir = (Vector3)vertPos[1];
                axis = (Vector3)vertPos[2];

                // The three magnitudes are the side lengths of the triangle through those points:
                // 0 to 2, 0 to 1 and 1 to 2.
                eps = Vector3.Magnitude(w3 - e1);
                eps2 = Vector3.Magnitude(e3 - e4);
                eps3 = Vector3.Magnitude(dir - axis);

                // Unity's Vector3 comparison tolerates differences of about 1e-5, so the face must
                // point along build-space up almost exactly. Any side or bottom face refuses the
                // animal.
                if (build.transform.InverseTransformDirection(faceNormal.normalized) != new Vector3(0f, 1f, 0f))//Fix for "Is Absent"
                {
                    isAbsent = false;
                }
                else if (name == "Cube")
                {
                    // On a Cube's top face an animal is always allowed, whatever the edge lengths.
                    isAbsent = true;
                }
                else
                {//highest calculated it is 0.2816242f for multi cube and empty top sides
                    // On any other top face, the animal is placed only on Plane or fGrass with all
                    // three edges longer than 0.3. Edges of 1, 1 and 1.41 pass, and a single edge
                    // of 0.3 or less refuses.
                    if (!(eps <= 0.3f) && !(eps2 <= 0.3f) && !(eps3 <= 0.3f) && (name == "Plane" || name == "fGrass"))
                    {
                        isAbsent = true;
                    }
                    else
                    {
                        isAbsent = false;
                    }
                }
            }
            // The boat uses the same upward and edge tests but accepts only an fWater face, with
            // no Cube exception.
            if (blcks.blockModelType == (int)BLOCK_TYPE.BOAT)
            {
                w3 = (Vector3)vertPos[0];
                e1 = (Vector3)vertPos[2];
                e3 = (Vector3)vertPos[0];
                e4 = (Vector3)vertPos[1];
                dir = (Vector3)vertPos[1];
                axis = (Vector3)vertPos[2];

                eps = Vector3.Magnitude(w3 - e1);
                eps2 = Vector3.Magnitude(e3 - e4);
                eps3 = Vector3.Magnitude(dir - axis);

                if (build.transform.InverseTransformDirection(faceNormal.normalized) != new Vector3(0f, 1f, 0f))
                    isAbsent = false;
                else if (!(eps <= 0.3f) && !(eps2 <= 0.3f) && !(eps3 <= 0.3f) && name == "fWater")
                    isAbsent = true;
                else
                    isAbsent = false;
            }
            //Check if jetty mode is activated for the current block
            if (isAbsent)
            {
                // nM must be set by one of the branches below, because every step after them
                // dereferences it.
                GameObject nM;//variable to store new instantiated gameobject
                nM = null;
                // Jetty placement applies when the touched block is Plane, fWater, fGrass or
                // fFlag, w2 lies more than 0.001 below the pivot's y = 0, and the side is not Top.
                // These blocks get no tip or side rotation, so they keep this block's orientation.
                if ((name == "Plane" || name == "fWater" || name == "fGrass" || name == "fFlag") && !(w2.y >= 0f) && !(Mathf.Abs(w2.y - 0f) <= 0.001f) && side != "Top")
                {//Jetty Mode config
                    if (blcks.blockModelType == (int)BLOCK_TYPE.WATER)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;//add to the object counter
                        flurryObj.waterNo = flurryObj.waterNo + 1;
                        // Each prefab is instantiated at this block's own position and rotation
                        // with no parent. MoveToPosition receives the real target w1 afterwards.
                        nM = GameObject.Instantiate(blcks.water, transform.position, transform.rotation);
                        nM.SetActive(true);
                        // Later Spawn calls on the new block match this name to pick its
                        // half-size, so each name set in this method must agree with the strings
                        // in the e2 chain.
                        nM.name = "fWater";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.waterMesh;
                        this.soundMan.waterNo = this.soundMan.waterNo + 1;
                    }
                    else if (blcks.blockModelType == (int)BLOCK_TYPE.GRASS)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.grassNo = flurryObj.grassNo + 1;
                        nM = GameObject.Instantiate(blcks.grass, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fGrass";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.grassMesh;
                        nM.GetComponent<SwitchPatterns>().randInd();
                        nM.GetComponent<SwitchPatterns>().switchTex();
                    }
                    else if (blcks.blockModelType == (int)BLOCK_TYPE.PLANE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.planeNo = flurryObj.planeNo + 1;
                        nM = GameObject.Instantiate(blcks.plane, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Plane";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.planeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else
                    {
                        // Any other selected type, a flag included, becomes a Plane here, counted
                        // under fbxNo and flagNo.
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.flagNo = flurryObj.flagNo + 1;
                        nM = GameObject.Instantiate(blcks.plane, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Plane";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.planeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                }
                else
                {
                    // Normal placement has one branch per selected type. Each instantiates the
                    // prefab, swaps BlockType meshes onto the named children, applies the current
                    // color where the prefab has ColorUVMap, and bumps the counters.
                    modelType = (BLOCK_TYPE)blcks.blockModelType;
                    //Instantiate all different model types
                    if (modelType == BLOCK_TYPE.CUBE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;//count cube up by one
                        flurryObj.cubeNo = flurryObj.cubeNo + 1;
                        nM = GameObject.Instantiate(blcks.cube, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Cube";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.cubeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        // Wherever SwitchPatterns is used in this method, randInd is called before
                        // switchTex.
                        nM.GetComponent<SwitchPatterns>().randInd();
                        nM.GetComponent<SwitchPatterns>().switchTex();
                    }
                    else if (modelType == BLOCK_TYPE.CUBETRASPARENT)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.cubeTransNo = flurryObj.cubeTransNo + 1;
                        nM = GameObject.Instantiate(blcks.cubeTrans, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "CubeTransparent";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.cubeTransparentMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        nM.GetComponent<SwitchPatterns>().randInd();
                        nM.GetComponent<SwitchPatterns>().switchTex();
                    }
                    else if (modelType == BLOCK_TYPE.PLANE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.planeNo = flurryObj.planeNo + 1;
                        nM = GameObject.Instantiate(blcks.plane, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Plane";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.planeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.PYRAMID)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.pyramidNo = flurryObj.pyramidNo + 1;
                        nM = GameObject.Instantiate(blcks.pyramid, transform.position, transform.rotation);
                        nM.SetActive(true);
                        // Paths such as PyramidSet/Plane_Cube must exist in the prefab;
                        // Transform.Find returns null otherwise and the mesh assignment throws.
                        nM.name = "Pyramid";
                        ((MeshFilter)nM.transform.Find("PyramidSet").Find("Plane_Cube").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.pyramidMesh1;
                        ((MeshFilter)nM.transform.Find("PyramidSet").Find("Pyramid_New").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.pyramidMesh;
                        ((MeshFilter)nM.transform.Find("PyramidSet").Find("Pyramid_New_Sphere").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.pyramidMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.CYLINDER)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.cylinderNo = flurryObj.cylinderNo + 1;
                        nM = GameObject.Instantiate(blcks.cylinder, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Cylinder";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.cylinderMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.CHIMNEY)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.chimneyNo = flurryObj.chimneyNo + 1;
                        nM = GameObject.Instantiate(blcks.chimney, transform.position, transform.rotation);
                        nM.SetActive(true);
                        // fChimney is given the cylinder mesh, not a mesh of its own.
                        nM.name = "fChimney";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.cylinderMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.MINARAFT)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.minaretNo = flurryObj.minaretNo + 1;
                        nM = GameObject.Instantiate(blcks.minarat, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Minarat";
                        ((MeshFilter)nM.transform.Find("MinaretSet").Find("Minaret").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.minaratMesh;
                        ((MeshFilter)nM.transform.Find("MinaretSet").Find("Minaret_Plane").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.minaratMesh1;
                        ((MeshFilter)nM.transform.Find("MinaretSet").Find("Minaret_Sphere_Tip").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.minaratMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.WEDGE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.wedgeNo = flurryObj.wedgeNo + 1;
                        nM = GameObject.Instantiate(blcks.wedge, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Wedge";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.wedgeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        nM.GetComponent<SwitchPatterns>().randInd();
                        nM.GetComponent<SwitchPatterns>().switchTex();
                    }
                    else if (modelType == BLOCK_TYPE.QUADSPIKE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.quadspikeNo = flurryObj.quadspikeNo + 1;
                        nM = GameObject.Instantiate(blcks.quadspike, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Quadspike";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.quadspikeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.SINGLESPIKE)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        // Singlespike is counted under stairsNo, and its mesh goes on a child
                        // named Stairs.
                        flurryObj.stairsNo = flurryObj.stairsNo + 1;
                        nM = GameObject.Instantiate(blcks.singlespike, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Singlespike";
                        ((MeshFilter)nM.transform.Find("Stairs").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.singlespikeMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.DOOR)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.doorNo = flurryObj.doorNo + 1;
                        nM = GameObject.Instantiate(blcks.door, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Door";
                        ((MeshFilter)nM.transform.Find("DoorSet").Find("Door").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.doorMesh;
                        ((MeshFilter)nM.transform.Find("DoorSet").Find("Door_Body").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.doorMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.ARCH)
                    {
                        cubeInc.cubeNo = cubeInc.cubeNo + 1;
                        flurryObj.archNo = flurryObj.archNo + 1;
                        nM = GameObject.Instantiate(blcks.arch, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "Arch";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.archMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.PROPELLER)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.propNo = flurryObj.propNo + 1;
                        nM = GameObject.Instantiate(blcks.propeller, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fPropeller";
                        ((MeshFilter)nM.transform.Find("Propellor").Find("pCube4").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.propellerMesh;
                        ((MeshFilter)nM.transform.Find("Propellor").Find("polySurface1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.propellerMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        this.soundMan.propNo = this.soundMan.propNo + 1;
                    }
                    else if (modelType == BLOCK_TYPE.FLAG)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.flagNo = flurryObj.flagNo + 1;
                        nM = GameObject.Instantiate(blcks.flag, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fFlag";
                        ((MeshFilter)nM.transform.Find("FlagSet").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.flagMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.WINDOW)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.windowNo = flurryObj.windowNo + 1;
                        nM = GameObject.Instantiate(blcks.window, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fWindow";
                        ((MeshFilter)nM.transform.Find("WindowSet").Find("Window_Center").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.windowMesh1;
                        ((MeshFilter)nM.transform.Find("WindowSet").Find("Window_Left").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.windowMesh2;
                        ((MeshFilter)nM.transform.Find("WindowSet").Find("Window_Right").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.windowMesh3;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.WINDMILL)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.windmillNo = flurryObj.windmillNo + 1;
                        nM = GameObject.Instantiate(blcks.windmill, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fWindmill";
                        ((MeshFilter)nM.transform.Find("WindmillSet").Find("Windmill").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.windmillMesh1;
                        ((MeshFilter)nM.transform.Find("WindmillSet").Find("Windmill_Cube").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.windmillMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        this.soundMan.windmillNo = this.soundMan.windmillNo + 1;
                    }
                    else if (modelType == BLOCK_TYPE.GEAR)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.gearNo = flurryObj.gearNo + 1;
                        nM = GameObject.Instantiate(blcks.gear, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fGear";
                        ((MeshFilter)nM.transform.Find("Gear").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.gearMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                        this.soundMan.gearNo = this.soundMan.gearNo + 1;
                    }
                    else if (modelType == BLOCK_TYPE.WHEEL)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.wheelNo = flurryObj.wheelNo + 1;
                        nM = GameObject.Instantiate(blcks.wheel, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fWheel";
                        ((MeshFilter)nM.transform.Find("Wheel").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.wheelMesh;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.BECON)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.beaconNo = flurryObj.beaconNo + 1;
                        nM = GameObject.Instantiate(blcks.becon, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fBecon";
                        ((MeshFilter)nM.transform.Find("BeaconSet").Find("Beacon").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.beconMesh;
                        ((MeshFilter)nM.transform.Find("BeaconSet").Find("Beacon_Base").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.beconMesh2;
                        ((ColorUVMap)nM.GetComponent(typeof(ColorUVMap))).SetColor(blcks.getColorUV());
                    }
                    else if (modelType == BLOCK_TYPE.TREE1)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.tree1No = flurryObj.tree1No + 1;
                        nM = GameObject.Instantiate(blcks.tree1, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fTree1";
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Trunk;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Top;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Branch1;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Branch2;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_3").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Branch3;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_4").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree1Branch4;
                    }
                    else if (modelType == BLOCK_TYPE.TREE2)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.tree2No = flurryObj.tree2No + 1;
                        nM = GameObject.Instantiate(blcks.tree2, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fTree2";
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Trunk;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top1;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top2").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top2;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top3").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top3;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top4").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top4;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top5").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top5;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top6").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top6;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top7").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top7;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top8").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top8;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top9").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top9;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top10").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top10;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top11").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top11;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top12").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top12;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top13").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top13;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top14").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top14;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Top15").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Top15;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Branch1;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree2Branch2;
                    }
                    else if (modelType == BLOCK_TYPE.TREE3)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.tree3No = flurryObj.tree3No + 1;
                        nM = GameObject.Instantiate(blcks.tree3, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fTree3";
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Trunk").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Trunk;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_2").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch2;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_3").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch3;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_4").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch4;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_5").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch5;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_6").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch6;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_7").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch7;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_8").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch8;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_10").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch10;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_11").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch11;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_12").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch12;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_13").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch13;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_14").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch14;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_15").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch15;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_16").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch16;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_17").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch17;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_18").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch18;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_19").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch19;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_20").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch20;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_21").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch21;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_22").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch22;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_23").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch23;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_24").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch24;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_25").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch25;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_26").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch26;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_27").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch27;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_28").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch28;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_29").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch29;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_30").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch30;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_31").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch31;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_32").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch32;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_33").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch33;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_34").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch34;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_35").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch35;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_36").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch36;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_37").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch37;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_38").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch38;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_39").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch39;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_40").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch40;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_41").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch41;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_42").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch42;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_43").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch43;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_44").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch44;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_45").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch45;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_46").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch46;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_47").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch47;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_48").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch48;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_49").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch49;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_50").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch50;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_51").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch51;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_52").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch52;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_53").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch53;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_54").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch54;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_55").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch55;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_56").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch56;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_57").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch57;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_58").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch58;
                        ((MeshFilter)nM.transform.Find("TreeSet").Find("Tree_Branch_59").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tree3Branch59;
                    }
                    else if (modelType == BLOCK_TYPE.GRASS)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.grassNo = flurryObj.grassNo + 1;
                        nM = GameObject.Instantiate(blcks.grass, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fGrass";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.grassMesh;
                        nM.GetComponent<SwitchPatterns>().randInd();
                        nM.GetComponent<SwitchPatterns>().switchTex();
                    }
                    else if (modelType == BLOCK_TYPE.WATER)
                    {
                        cubeInc.fbxNo = cubeInc.fbxNo + 1;
                        flurryObj.waterNo = flurryObj.waterNo + 1;
                        nM = GameObject.Instantiate(blcks.water, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "fWater";
                        ((MeshFilter)nM.GetComponent(typeof(MeshFilter))).mesh = blcks.waterMesh;
                        this.soundMan.waterNo = this.soundMan.waterNo + 1;
                    }
                    else if (modelType == BLOCK_TYPE.DOG)
                    {
                        // Dog, tiger, human and boat bump only their flurryObj counter and leave
                        // cubeInc unchanged.
                        flurryObj.dogNo = flurryObj.dogNo + 1;
                        nM = GameObject.Instantiate(blcks.dog, transform.position, transform.rotation);
                        nM.SetActive(true);
                        // The a prefix makes any later Spawn call on this block skip placement.
                        // The dog's child objects live under SheepSet.
                        nM.name = "aDog";
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Left_Back_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogBackLLegMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Right_Back_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogBackRLegMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Left_Front_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogFrontLLegMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Right_Front_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogFrontRLegMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Body").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogBodyMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Head").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogHeadMesh;
                        ((MeshFilter)nM.transform.Find("SheepSet").Find("Sheep_Head").Find("Sheep_Nose").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.dogNoseMesh;
                    }
                    else if (modelType == BLOCK_TYPE.TIGER)
                    {
                        flurryObj.tigerNo = flurryObj.tigerNo + 1;
                        nM = GameObject.Instantiate(blcks.tiger, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "aTiger";
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Left_Back_Leg1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerBackLLegMesh;
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Right_Back_Leg1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerBackRLegMesh;
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Left_Front_Leg1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerFrontLLegMesh;
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Right_Front_Leg4").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerFrontRLegMesh;
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Body1").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerBodyMesh;
                        ((MeshFilter)nM.transform.Find("TigerSet").Find("Tiger_Head").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.tigerHeadMesh;
                        this.soundMan.tigerNo = this.soundMan.tigerNo + 1;
                    }
                    else if (modelType == BLOCK_TYPE.HUMAN)
                    {
                        flurryObj.humanNo = flurryObj.humanNo + 1;
                        nM = GameObject.Instantiate(blcks.human, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "aHuman";
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Body").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanBodyMesh;
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Head").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanHeadMesh;
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Left_Hand").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanLHandMesh;
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Right_Hand").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanRHandMesh;
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Left_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanLLegMesh;
                        ((MeshFilter)nM.transform.Find("HumanSet").Find("Human_Right_Leg").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.humanRLegMesh;
                    }
                    else if (modelType == BLOCK_TYPE.BOAT)
                    {
                        flurryObj.boatNo = flurryObj.boatNo + 1;
                        nM = GameObject.Instantiate(blcks.boat, transform.position, transform.rotation);
                        nM.SetActive(true);
                        nM.name = "aBoat";
                        ((MeshFilter)nM.transform.Find("BoatSet").gameObject.GetComponent(typeof(MeshFilter))).mesh = blcks.boatMesh;
                    }
                    //apply special rotation to jetty mode objects
                    if ((name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        && (blcks.blockModelType == (int)BLOCK_TYPE.PLANE || blcks.blockModelType == (int)BLOCK_TYPE.WATER || blcks.blockModelType == (int)BLOCK_TYPE.WEDGE || blcks.blockModelType == (int)BLOCK_TYPE.QUADSPIKE || blcks.blockModelType == (int)BLOCK_TYPE.DOOR || blcks.blockModelType == (int)BLOCK_TYPE.ARCH || blcks.blockModelType == (int)BLOCK_TYPE.WINDOW || blcks.blockModelType == (int)BLOCK_TYPE.GRASS))
                    {
                        // Skips the tip when this block is one of the eight flat shapes and the
                        // selected type is one of the eight flat types. Otherwise, if a side face
                        // set normal, the new block is turned 90 degrees about that axis around
                        // its own position.
                        Debug.Log("do nothing");
                    }
                    else if (normal != Vector3.zero)
                        nM.transform.RotateAround(nM.transform.position, normal, 90);

                    // dir is the face normal in build space. Unless a flat block meets a flat
                    // block on a non-bottom side, a normal along build -x, +x, -z or +z replaces
                    // the tip with angles (270, 90, 270, 0 or 180 plus build yaw, 0). nM has no
                    // parent yet, so these are world angles: yaw 30 with normal -x gives (270,
                    // 120, 0). A Singlespike still at zero angles afterwards is set to (270, 180,
                    // 0).
                    dir = build.transform.InverseTransformDirection(faceNormal.normalized);
                    //apply side rotations to front, back, left/right sides
                    if (side != "Bottom"
                        && (name == "Plane" || name == "fWater" || name == "Wedge" || name == "Quadspike" || name == "Door" || name == "Arch" || name == "fWindow" || name == "fGrass")
                        && (blcks.blockModelType == (int)BLOCK_TYPE.PLANE || blcks.blockModelType == (int)BLOCK_TYPE.WATER || blcks.blockModelType == (int)BLOCK_TYPE.WEDGE || blcks.blockModelType == (int)BLOCK_TYPE.QUADSPIKE || blcks.blockModelType == (int)BLOCK_TYPE.DOOR || blcks.blockModelType == (int)BLOCK_TYPE.ARCH || blcks.blockModelType == (int)BLOCK_TYPE.WINDOW || blcks.blockModelType == (int)BLOCK_TYPE.GRASS))
                    {
                        //good meshes
                        Debug.Log("Do Nothing");
                    }
                    else if (dir == new Vector3(-1f, 0f, 0f))
                        nM.transform.localEulerAngles = new Vector3(270f, 90 + build.transform.localEulerAngles.y, 0f);
                    else if (dir == new Vector3(1f, 0f, 0f))
                        nM.transform.localEulerAngles = new Vector3(270f, 270 + build.transform.localEulerAngles.y, 0f);
                    else if (dir == new Vector3(0f, 0f, -1f))
                        nM.transform.localEulerAngles = new Vector3(270f, 0 + build.transform.localEulerAngles.y, 0f);
                    else if (dir == new Vector3(0f, 0f, 1f))
                        nM.transform.localEulerAngles = new Vector3(270f, 180 + build.transform.localEulerAngles.y, 0f);

                    //Rotation for Singlespike
                    if (nM.name == "Singlespike" && nM.transform.localEulerAngles == new Vector3(0f, 0f, 0f))
                        nM.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
                }
                ((MoveToPosition)nM.GetComponent(typeof(MoveToPosition))).SetTargetPosition(w1);
                // Every spawned prefab must have a MoveToPosition component, just given w1, and a
                // child named Shadow, which starts hidden.
                nM.transform.Find("Shadow").gameObject.SetActive(false);
                // Moving pieces start the startPropRot on the child that holds it, matched by
                // nM.name. A jetty Plane or fWater matches none of these names and starts nothing.
                if (nM.name == "fPropeller")
                    ((startPropRot)nM.transform.Find("Propellor").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "fGear")
                    ((startPropRot)nM.transform.Find("Gear").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "fWheel")
                    ((startPropRot)nM.transform.Find("Wheel").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "fFlag")
                    ((startPropRot)nM.transform.Find("FlagSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                //fFlag, fWindow, fWindmill, aDog, aHuman, aBoat, aTiger
                if (nM.name == "fWindow")
                    ((startPropRot)nM.transform.Find("WindowSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "fWindmill")
                    ((startPropRot)nM.transform.Find("WindmillSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "aDog")
                    ((startPropRot)nM.transform.Find("SheepSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                // The human also receives w1 through MoveHuman.setPos on HumanSet, besides
                // MoveToPosition.
                if (nM.name == "aHuman")
                {
                    ((startPropRot)nM.transform.Find("HumanSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                    ((MoveHuman)nM.transform.Find("HumanSet").gameObject.GetComponent(typeof(MoveHuman))).setPos(w1);
                }
                if (nM.name == "aBoat")
                    ((startPropRot)nM.transform.Find("BoatSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
                if (nM.name == "aTiger")
                    ((startPropRot)nM.transform.Find("TigerSet").gameObject.GetComponent(typeof(startPropRot))).startRot();
            }
            //Reset Emissiveness
            if (!isAbsent)
                global.sideTouched = false;
        }
        else
            global.sideTouched = false;

        // These steps run on every call, including on blocks whose name starts with a.
        var gObjects = GameObject.FindGameObjectsWithTag("Glow");

        // Destroy takes effect at the end of the frame, so these objects still exist for the rest
        // of this call.
        foreach (GameObject gl in gObjects) Destroy(gl);

        // PlayClipAtPoint plays the click from a temporary audio source at this block's position.
        AudioSource.PlayClipAtPoint(click, transform.position);

        // Runs after instantiation, so a newly placed block is parented too if it carries the Cube
        // tag.
        CenterAndConnect();


        // offS is cleared after every spawn; only CalculateBuildCenter sets it to a center.
        global.offS = Vector3.zero;
    }

    /// <summary>
    /// Has an empty body, so calling it changes nothing.
    /// </summary>
    public virtual void Main()
    {
    }
}
