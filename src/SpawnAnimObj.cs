/*
 * Spawns a bird where the left mouse button is released. When GlobalVariables.animObjSpawn is set
 * and the release falls inside a central screen region, SpawnLife flashes the birdGlow texture
 * there for 0.1 s. It then casts a camera ray down to height y = 10 and instantiates AnimObjType's
 * bird prefab at that point. The clone gets its wing meshes set and its rotation started, is
 * parented under the Bird-tagged object, and raises both birdNo counters.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SpawnAnimObj : MonoBehaviour
{
    private GlobalVariables global;
    private AnimObjType anobjs;
    private GameObject bird;
    private GameObject birdGlow;
    private SoundManager soundMan;
    private flurryInt flurryObj;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        this.flurryObj = (flurryInt)GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
        this.birdGlow = GameObject.FindGameObjectWithTag("birdGlow");
        this.global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
        this.anobjs = (AnimObjType)GameObject.Find("Blks").GetComponent(typeof(AnimObjType));
        this.bird = GameObject.FindGameObjectWithTag("Bird");
        this.soundMan = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
    }

    public virtual void Update()
    {
        // A new coroutine starts every frame. When no qualifying release happened, it ends at once
        // without yielding, so only a qualifying frame leaves one running through the 0.1 s wait.
        StartCoroutine(SpawnLife());
    }

    public virtual IEnumerator SpawnLife()
    {
        if (this.global.animObjSpawn)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Accepts releases with y between 20% and 90% of screen height and x between 10%
                // and 90% of width. On a 1000 by 800 screen, that means x in 100..900 and y in
                // 160..720.
                if (Input.mousePosition.y > Screen.height * 0.2f)
                {
                    if (Input.mousePosition.y < Screen.height * 0.9f)
                    {
                        if (Input.mousePosition.x > Screen.width * 0.1f)
                        {
                            if (Input.mousePosition.x < Screen.width * 0.9f)
                            {
                                Vector3 glowPos = this.birdGlow.transform.position;
                                // GUITexture positions are in viewport units, so the pixel
                                // coordinates are divided by the screen size.
                                glowPos.x = Input.mousePosition.x / Screen.width;
                                this.birdGlow.transform.position = glowPos;
                                glowPos = this.birdGlow.transform.position;
                                glowPos.y = Input.mousePosition.y / Screen.height;
                                this.birdGlow.transform.position = glowPos;

                                ((GUITexture)this.birdGlow.GetComponent(typeof(GUITexture))).enabled = true;

                                yield return new WaitForSeconds(0.1f);

                                ((GUITexture)this.birdGlow.GetComponent(typeof(GUITexture))).enabled = false;

                                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                // For example, a ray from y = 30 with direction.y = -0.5 gives (10
                                // - 30) / -0.5 = 40, and the spawn point's y is 30 + 40 * -0.5 =
                                // 10.
                                float spawnPointDist = (10f - ray.origin.y) / ray.direction.y;//finds distance along ray at which the y is 10
                                Vector3 spawnPoint = ray.origin + spawnPointDist * ray.direction;//multiplies that distance by the distance the ray travels
                                GameObject clone = Instantiate(anobjs.bird, spawnPoint, Quaternion.identity);
                                clone.SetActive(true);
                                clone.name = "aBird";

                                ((MeshFilter)clone.transform.Find("Bird").transform.GetChild(0).transform.Find("not_the_right_wing").GetComponent(typeof(MeshFilter))).mesh = anobjs.birdMeshL;
                                ((MeshFilter)clone.transform.Find("Bird").transform.GetChild(0).transform.Find("Right_wing").GetComponent(typeof(MeshFilter))).mesh = anobjs.birdMeshR;
                                ((startPropRot)clone.transform.Find("Bird").transform.GetChild(0).gameObject.GetComponent(typeof(startPropRot))).startRot();

                                //plays only the anim and not the bird sound
                                clone.transform.parent = bird.transform;
                                // Raising soundMan.birdNo above zero makes SoundManager.Update
                                // start the seagull source on its next frame.
                                this.soundMan.birdNo = this.soundMan.birdNo + 1;
                                this.flurryObj.birdNo = this.flurryObj.birdNo + 1;
                            }
                        }
                    }
                }
            }
        }
    }
}
