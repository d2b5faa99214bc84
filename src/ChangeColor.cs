/*
 * Acts as one radio-style colour button: a click resets every ColorButton-tagged button to its off
 * texture and normal scale, then enlarges this one with its on texture and sends its colour name
 * to GlobalVariables.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeColor : MonoBehaviour
{
	public string color;
	public Texture textureOff;
	public Texture textureOn;
	private Vector3 normalScale;
	private Vector3 selectScale;
	private GlobalVariables global;

	public void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	/// <summary>
	/// Must run before SetTextureOn or ResetTexture, since it captures normalScale; until then
	/// selectScale is zero. Scale grows by 19%, so 0.1 becomes 0.119, and z stays 0; the 1_Red
	/// button starts selected.
	/// </summary>
	public void SetTextureSize()
	{
		normalScale = transform.localScale;
		this.selectScale.x = this.normalScale.x * 1.19f;
		this.selectScale.y = this.normalScale.y * 1.19f;
		if (this.gameObject.name == "1_Red")
		{
			((GUITexture)GetComponent(typeof(GUITexture))).texture = this.textureOn;
			transform.localScale = selectScale;
		}
	}

	public void SetTextureOn()
	{
		((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOn;
		transform.localScale = selectScale;
	}

	public void ResetTexture()
	{
		((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOff;
		this.transform.localScale = this.normalScale;
	}

	public void ResetAllTextures()
	{
		// Each tagged object must carry a ChangeColor component.
		GameObject[] colorButtons = GameObject.FindGameObjectsWithTag("ColorButton");
		{
			int index = 0;
			GameObject[] buttonList = colorButtons;
			int buttonCount = buttonList.Length;
			while (index < buttonCount)
			{
				GameObject button = buttonList[index];
				((ChangeColor)button.GetComponent(typeof(ChangeColor))).ResetTexture();
				++index;
			}
		}
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && !this.global.noColSel && this.global.isSceneLoaded)
		{
			ResetAllTextures();
			SetTextureOn();
			this.global.SetCurrentColor(color);
		}
	}
}
