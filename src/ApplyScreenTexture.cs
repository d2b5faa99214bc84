/*
 * Captures a save slot's thumbnail in two steps. SaveGridTexture stores the slot number, finds
 * that slot's "_Build" child under the Grid-tagged object and arms a flag. On the camera's next
 * OnPostRender, the centre of the screen is read, stored as Base64 PNG in PlayerPrefs under the
 * slot's key, and LoadTexture is called on the button's GridBuildSelect.
 */
using UnityEngine;

[System.Serializable]
public class ApplyScreenTexture : MonoBehaviour {

	public	Shader	        testShader;

	private	bool            grab = false;
	private	GameObject      grid;
	private	GameObject      button;
	private	int             currentSlot;
	private	Texture2D       texture;

	// Use this for initialization
	public virtual void Start () {
		grid             = GameObject.FindGameObjectWithTag("Grid");
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public virtual void SaveGridTexture (int pSlot) {
		currentSlot  = pSlot;
		button       = grid.transform.Find(currentSlot+"_Build").gameObject;
		grab = true;
	}
	
	public virtual void OnPostRender () {
		if (grab) {
			
			int width = Screen.width/2;
			int height = Screen.height/2;
		
			// Create a texture the size of the screen
			texture = new Texture2D (width,height, TextureFormat.RGB24, true);
			// On a 1024x768 screen this copies the 512x384 block starting at (256, 192), which is
			// the centre quarter.
			texture.ReadPixels (new Rect(width/2, height/2, width, height), 0, 0);
			texture.Apply ();

			SaveTextureToString(texture);
			// Only its PNG is kept, so the capture is released.
			Destroy(texture);

			grab = false;
		}
	}
	
	public virtual void SaveTextureToString (Texture2D texture) {
		byte[] bytes = texture.EncodeToPNG();
		string imageString = System.Convert.ToBase64String(bytes);
		PlayerPrefs.SetString(currentSlot+" Grid Image", imageString);
		((GridBuildSelect) button.GetComponent(typeof(GridBuildSelect))).LoadTexture();
		
	}
	
	public virtual void SaveTextureToFile(Texture2D texture,string fileName){
	}
	
	public virtual void Main (){}
}
