/*
 * Shows a saved texture as a GUITexture that flies from the screen center toward the top-left
 * corner. It then clears the texture and asks the save button's DisplayThumbnail to show it.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MoveSavedTexture : MonoBehaviour
{
    private Vector3 targetPos;
    /// <summary>
    /// Positions are in viewport units, 0 to 1 across the screen.
    /// </summary>
    private Vector3 destinationPos = new Vector3(0.062f, 0.95f, -1);
    private Vector3 startPos = new Vector3(0.5f, 0.5f, -1);
    private float speed = 3.5f;
    
    /// Begins moving the texture down.
    public IEnumerator SetTextureAndMove(Texture2D pTex)
    {
        GetComponent<GUITexture>().texture =pTex;
        targetPos = destinationPos;
        transform.position = startPos;
        Vector3 direction = destinationPos - startPos;
        
        while (Vector3.Distance(transform.position, targetPos) > 0.005f)
        {
            // Each frame covers speed times deltaTime of the remaining distance, about 6 percent
            // at 60 frames a second, so the motion slows near the end.
            transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
            yield return null;
        }
        // The object returns to the center with no texture, ready for the next call.
        transform.position = startPos;
        GetComponent<GUITexture>().texture = null;
        
        GameObject.FindGameObjectWithTag("SaveButton").GetComponent<DisplayThumbnail>().ShowTexture();
    }
}
