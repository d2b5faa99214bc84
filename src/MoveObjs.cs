/*
 * Walks this object toward a target object in straight legs of 20 units. Each frame advances 0.04
 * units along the leg, unless a collider not named Target lies within 1 unit ahead. Once the
 * object is within 0.6 of the target, the next frame moves the target to a new point 20 units
 * away, toward a random x and z.
 */
using UnityEngine;

[System.Serializable]
public class MoveObjs : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 interPoint;
    private float para;
    public GameObject targetG;
    private bool isNext;

    public void Start(){
        isNext = false;
        para = 0;
        startPos = transform.position;
        // The target is pushed to exactly 20 units from the start along its first direction.
        endPos = startPos + (targetG.transform.position -startPos).normalized*20;
        targetG.transform.position = endPos;
    }

    public void Update () {
        updatePosition();
    }

    public void updatePosition(){
        if (isNext){
            Debug.Log("changing");
            startPos = transform.position;
            // Integer Random.Range gives whole values from -10 to 9; y is kept from the previous
            // end point.
            endPos.x = Random.Range(-10,10);
            endPos.z = Random.Range(-10,10);
            targetG.transform.position = endPos;
            endPos = startPos + (targetG.transform.position -startPos).normalized*20;
            targetG.transform.position = endPos;
            para = 0;
            isNext = false;
        } else {
            para += 0.04f;
            // para is the distance along the leg, so 25 frames give 1 unit, and a 20-unit leg ends
            // near frame 485, when 0.6 remain.
            interPoint= startPos + para * (targetG.transform.position - startPos).normalized;
            RaycastHit hit;
            if (Physics.Raycast (transform.position, (targetG.transform.position - startPos).normalized, out hit, 1)) {
                if (hit.collider.name != "Target") {
                    Debug.Log("Not Moving");
                    // The blocked step is taken back, so the object goes on from where it stopped.
                    para -= 0.04f;
                } else {
                    transform.position = interPoint;
                }
            } else {
                transform.position = interPoint;
            }
            transform.LookAt(endPos);
            if (Vector3.Magnitude(targetG.transform.position - transform.position) < 0.6f){
                isNext = true;
            }
        }
    }


}
