/*
 * Picks an off and on texture pair from Resources according to the GameObject's tag and shows it
 * on the object's GUITexture. A density method sets the folder prefix and then calls Load, which
 * fills both texture fields and displays the off texture. SetTextureOn, SetTextureOff and the
 * TextureSequence coroutine later swap between the pair, so they show whatever the most recent
 * Load stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LoadGUITexture : MonoBehaviour
{
    /// <summary>
    /// Shown after Load and by SetTextureOff; it stays null until a matching tag has loaded it.
    /// </summary>
    private Texture textureOff;
    private Texture textureOn;
    /// <summary>
    /// Folder prefix set by the density methods; if Load runs before either of them, the null
    /// prefix joins as an empty string and names resolve from the Resources root.
    /// </summary>
    private string loadPath;

    public LoadGUITexture()
    {
    }

    public void Start()
    {}

    public void Load()
    {
		// Only the first branch whose tag matches runs. A tag that matches no branch, LoadButton
		// included, leaves both fields as they were, so the final assignment shows the previous
		// off texture, or null on a first load.
		if (base.tag == "CaptureScreenshot") 
		{
			// For example, "GUI_256/" + "Snap_Off" loads Resources/GUI_256/Snap_Off. A missing
			// asset gives null, and the cast lets null through.
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Snap_Off", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Snap_On", typeof (Texture2D));
		} 
		else if (!(base.tag == "LoadButton") && (base.tag == "SaveButton")) 
		{
			// This branch is reached only for the tag SaveButton, because that tag already rules
			// out LoadButton.
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Save", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Save_On2", typeof (Texture2D));
		}
		else if (base.tag == "NewButton") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Destroy_Icon", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Destroy_Icon_on", typeof (Texture2D));
		}
		else if (base.tag == "PlaybackMode") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Play_BG", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Play_On_BG", typeof (Texture2D));
		}
		else if (base.tag == "PlayButton") 
		{
			// Off and on load the same asset here and in the other single-image branches, so
			// SetTextureOn and TextureSequence cause no visible change for these tags.
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Play_Button", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Play_Button", typeof (Texture2D));
		}
		else if (base.tag == "Natshare") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Share_Icon", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Share_Icon", typeof (Texture2D));
		} 
		else if (base.tag == "MenuButton") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Home", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Home_On", typeof (Texture2D));
		} 
		else if (base.tag == "SkipButton") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "Skip_Off", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "Skip_On", typeof (Texture2D));
		} 
		else if (base.tag == "Model1") 
		{
			// Model images sit one folder deeper; for example, with the high-density prefix this
			// name resolves to GUI_256/UI_FINAL/Cube.
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Cube", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Cube", typeof (Texture2D));
		} 
		else if (base.tag == "Model2") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Plane", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Plane", typeof (Texture2D));
		} 
		else if (base.tag == "Model3") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Cylinder_New", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Cylinder_New", typeof (Texture2D));
		} 
		else if (base.tag == "Model4") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Pyramid_New", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Pyramid_New", typeof (Texture2D));
		} 
		else if (base.tag == "Model5") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Minaret", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Minaret", typeof (Texture2D));
		}
		else if (base.tag == "Model11") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Flag", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Flag", typeof (Texture2D));
		}
		else if (base.tag == "Model12") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Window", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Window", typeof (Texture2D));
		}
		else if (base.tag == "Model13") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Gear", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Gear", typeof (Texture2D));
		}
		else if (base.tag == "Model14") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Windmill", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Windmill", typeof (Texture2D));
		}
		else if (base.tag == "Model15") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Propellor", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Propellor", typeof (Texture2D));
		}
		else if (base.tag == "Model19") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Beacon_Bottom", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/Beacon_Bottom", typeof (Texture2D));
		}
		else if (base.tag == "Model28") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/CubeTransparent", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "UI_FINAL/CubeTransparent", typeof (Texture2D));
		}
		else if (base.tag == "draw") 
		{
			textureOff = (Texture2D) Resources.Load(this.loadPath + "draw", typeof (Texture2D));
			textureOn = (Texture2D) Resources.Load(this.loadPath + "drawGlow", typeof (Texture2D));
		}
		((GUITexture) base.GetComponent(typeof (GUITexture))).texture = this.textureOff;
    }

    /// <summary>
    /// Reloads under the 256 prefix and redisplays the off texture; calling it again later swaps
    /// any loaded pair for this density.
    /// </summary>
    public void LoadHighDensityTextures()
    {
        this.loadPath = "GUI_256/";
        this.Load();
    }

    /// <summary>
    /// Same as the high-density call but with the 64 prefix, so both sizes need the same asset
    /// names under their own folders.
    /// </summary>
    public void LoadLowDensityTextures()
    {
        this.loadPath = "GUI_64/";
        this.Load();
    }

    /// <summary>
    /// This is an iterator, so its body runs only when it is started as a Unity coroutine. It shows
    /// the on texture, waits 0.3 seconds of scaled game time, and then restores the off texture.
    /// </summary>
    public IEnumerator TextureSequence()
    {
        this.SetTextureOn();
        yield return new WaitForSeconds(0.3f);
        this.SetTextureOff();
    }

    public void SetTextureOn()
    {
        // Objects tagged LoadButton are never switched, which matches Load leaving their fields
        // unset. The object needs a GUITexture component, because a missing one makes the cast
        // result null and the assignment throws.
        if (base.tag != "LoadButton")
            ((GUITexture)base.GetComponent(typeof(GUITexture))).texture = this.textureOn;
    }

    public void SetTextureOff()
    {
        // Same guard and component rule as SetTextureOn, restoring the off image stored by the
        // last Load.
        if (base.tag != "LoadButton")
            ((GUITexture)base.GetComponent(typeof(GUITexture))).texture = this.textureOff;
    }

    public void Main()
    {}
}
