using UnityEngine;

namespace Host
{
	/// <summary>
	/// The UI of level "Test": GUITexture buttons in viewport units, with their scripts and
	/// Inspector fields. ManagePlatform.kinderPosAndScaleUi places and sizes most right-hand and
	/// corner buttons; the shape icons sit in two rows at the bottom left (outside the drawing area),
	/// the palette at the bottom right, the background and draw buttons in the top row.
	/// </summary>
	public static partial class Levels
	{
		class TestUi { public GameObject colBox; }

		static GameObject Button<T>(string name, string tag, float x, float y, float w = 0.06f, float h = 0.08f, float z = 1) where T : Component
		{
			var g = GuiButton(name, tag, x, y, w, h, z);
			Add<LoadGUITexture>(g);
			g.AddComponent(typeof(T));
			return g;
		}

		static Texture2D Named(string name) => new Texture2D(4, 4) { name = name };

		static TestUi BuildTestUi(TestPrefabs p)
		{
			var ui = new TestUi();
			var bg = GuiButton("Background", "BackgroundImage", 0.5f, 0.5f, 1, 1, -10);
			Add<ZoomBG>(bg);
			GuiButton("Foreground", "foreImage", 0.5f, 0.5f, 1, 1, -9);

			Button<menuSelector>("MenuButton", "MenuButton", 0.05f, 0.94f);
			Button<SkipTutorial>("SkipButton", "SkipButton", 0.06f, 0.91f);
			var help = Add<HelpButton>(GuiButton("HelpButton", "HelpButton", 0.96f, 0.94f, 0.07f, 0.09f));
			help.helpScreen = p.HelpScreen();
			help.textureOn = Named("Help_On"); help.textureOff = Named("Help");
			var newButton = Button<RestartBuild>("NewButton", "NewButton", 0.97f, 0.55f).GetComponent<RestartBuild>();
			newButton.model1 = Resources.Load<TextAsset>("model1");
			GameObject Arrow(string n) { var a = GuiButton(n, null, 0.5f, 0.5f, 0.05f, 0.07f, 4); a.SetActive(false); return a; }
			newButton.PUp = Arrow("PUp"); newButton.PDown = Arrow("PDown"); newButton.PLeft = Arrow("PLeft"); newButton.PRight = Arrow("PRight");
			Button<PlaybackMode>("Playback Mode", "PlaybackMode", 0.97f, 0.675f);
			Button<PlayButton>("PlayButton", "PlayButton", 0.97f, 0.675f, z: 2);
			Button<NatCoderShareButton>("NatShareButton", "Natshare", 0.97f, 0.425f);
			Button<CenterCamera>("CenterButton", "centerize", 0.97f, 0.3f);
			foreach (var (n, y, dir) in new[] { ("ZoomInButton", 0.55f, -0.005), ("ZoomOutButton", 0.45f, 0.005) }) // held: ZoomButton adds dir to the size each frame
				Add<ZoomButton>(GuiButton(n, null, 0.04f, y, 0.06f, 0.08f)).dir = dir;
			var save = Button<SaveGameToSlot>("SaveButton", "SaveButton", 0.97f, 0.8f);
			var autosaveText = GuiButton("AutosaveText", null, 0.5f, 0.9f, 0.2f, 0.05f, 9);
			autosaveText.SetActive(false);
			save.GetComponent<SaveGameToSlot>().autosaveText = autosaveText;
			var unlock = GuiButton("UnlockPanel", "unlock", 0.55f, 0.07f, 0.325f, 0.08f, 3);
			Add<OnBuyPanelDisabler>(unlock);
			Add<AppStore>(unlock); // the store's purchase window that the panel opens

			// Older layout, switched off by ManagePlatform on tablets.
			var capture = Button<TakeScreenshot>("CaptureButton", "CaptureScreenshot", 0.59f, 0.175f);
			Add<CameraFlash>(capture).flashTex = p.FlashTexture();
			Button<OpenLoadMenu>("LoadButton", "LoadButton", 0.03f, 0.945f);
			var grid = GuiButton("Grid", "Grid", -0.5f, 0.933f, 0.9f, 0.12f, 1); // z 1, as MoveGrid moves it
			Add<MoveGrid>(grid);
			for (int i = 1; i <= 6; i++)
			{
				var slot = GuiButton(i + "_Build", null, -0.42f + 0.168f * (i - 1), 0, 0.15f, 0.9f, 1);
				slot.transform.SetParent(grid.transform, false);
				Add<GridBuildSelect>(slot).slot = i;
			}
			// Its save button (SaveButton, DisplayThumbnail) in the new one's place, with the
			// thumbnail that flies to the load button; not in this layout, so built off.
			var oldSave = Button<SaveButton>("OldSaveButton", "SaveButton", 0.97f, 0.8f);
			Add<DisplayThumbnail>(oldSave);
			var snap = GuiButton("SaveTexture", null, 0, 0, 0.33f / 0.06f, 0.33f / 0.08f, 0);
			snap.GetComponent<GUITexture>().texture = null;
			snap.transform.SetParent(oldSave.transform, false);
			Add<MoveSavedTexture>(snap);
			oldSave.SetActive(false);
			Add<RotatableGuiItem>(Make("LoadingIcon", "LoadingIcon")).enabled = false;
			GuiButton("SaveThumbnail", "test", 0.5f, 0.5f, 0.33f, 0.33f, 8).GetComponent<GUITexture>().enabled = false;
			GuiButton("BirdGlow", "birdGlow", 0.5f, 0.5f, 0.05f, 0.07f, 8).GetComponent<GUITexture>().enabled = false;
			GuiButton("Glow", "glow", 0.5f, 0.5f, 0.08f, 0.1f, 10);

			// New-build confirmation, out of view until MoveConfirm.MoveIn.
			var confirm = Make("ConfirmDestroy", "ConfirmDestroy");
			Add<MoveConfirm>(confirm);
			confirm.transform.position = new Vector3(0, -2.8f, 0);
			GuiButton("DestroyIcon", null, 0.5f, 0.5f, 0.5f, 0.4f, 5).transform.SetParent(confirm.transform, false);
			var yes = GuiButton("ConfirmButton", null, 0.38f, 0.42f, 0.12f, 0.09f, 6);
			Add<ConfirmDestroy>(yes); yes.transform.SetParent(confirm.transform, false);
			var no = GuiButton("CancelButton", null, 0.62f, 0.42f, 0.12f, 0.09f, 6);
			Add<CancelDestroy>(no); no.transform.SetParent(confirm.transform, false);

			// Palette and picker (behind the purchase lock), named colour buttons.
			ui.colBox = GuiButton("colBox", null, 0.85f, 0.0823f, 0.27f, 0.15f, 2);
			ui.colBox.GetComponent<GUITexture>().texture = new Texture2D(64, 64) { name = "Palette" };
			Add<ColorSelect>(ui.colBox);
			GuiButton("Picker", "picker", 0.7393f, 0.1228f, 0.03f, 0.04f, 3);
			string[] colours = { "Red", "Blue", "Green", "Yellow" };
			for (int i = 0; i < colours.Length; i++)
			{
				var c = Add<ChangeColor>(GuiButton((i + 1) + "_" + colours[i], "ColorButton", 0.2f + 0.11f * i, 0.94f, 0.1f, 0.13f));
				c.color = colours[i];
				c.textureOff = Named(colours[i]); c.textureOn = Named(colours[i] + "_On");
			}

			// Background moods bg0..bg5 and the draw-mode toggle, under the changeBg object.
			var draw = Make("BgButtons", "draw");
			var moods = Add<changeBg>(draw);
			moods.texture1 = Named("Day"); moods.texture2 = Named("Evening"); moods.texture3 = Named("Night");
			moods.texture4 = Named("BlackWhite"); moods.texture5 = Named("Fog"); moods.texture6 = Named("Rain");
			bg.GetComponent<GUITexture>().texture = moods.texture1;
			var toggle = Button<SwitchDrawMode>("DrawMode", "draw", 0.62f, 0.94f, 0.04f, 0.05f, 2);
			toggle.transform.SetParent(draw.transform, false);
			for (int i = 0; i < 6; i++)
				Add<SetBg>(GuiButton("bg" + i, null, 0.67f + 0.045f * i, 0.94f, 0.04f, 0.05f, 2)).transform.SetParent(draw.transform, false);

			// Shape icons: "ModelIcon<n>" tagged "Model<n>", each with its "buttonbg" highlight.
			var icons = Make("Icons", "uiIcon");
			int[] row2 = { 1, 2, 3, 4, 28, 5, 11 }, row1 = { 12, 13, 14, 15, 19, 20, 27 };
			for (int r = 0; r < 2; r++)
				for (int i = 0; i < 7; i++)
				{
					int n = r == 0 ? row2[i] : row1[i];
					var icon = Button<AssignBlock>("ModelIcon" + n, "Model" + n, 0.05f + 0.09f * i, r == 0 ? 0.2f : 0.07f, 0.09f, 0.12f, 2);
					icon.transform.SetParent(icons.transform, false);
					var hl = GuiButton("buttonbg", null, 0, 0, 1, 1, -1);
					hl.transform.SetParent(icon.transform, false);
				}
			return ui;
		}
	}
}
