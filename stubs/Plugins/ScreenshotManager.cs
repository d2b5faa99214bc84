// Stand-in for the device screenshot plugin ScreenshotManager: Save captures the screen at the end of
// the frame (Texture2D.ReadPixels) and writes it as a PNG under persistentDataPath/albumName.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static string LastSaved { get; private set; }

	public static IEnumerator Save(string fileName, string albumName, bool callback)
	{
		yield return new WaitForEndOfFrame();
		var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		string folder = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(folder);
		LastSaved = Path.Combine(folder, fileName + ".png");
		File.WriteAllBytes(LastSaved, tex.EncodeToPNG());
	}
}
