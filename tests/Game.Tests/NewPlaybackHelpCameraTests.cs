using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Level "Test" from the start (menu, slot 3, Skip): new build (job 16), playback (job 17), help
	/// overlay (job 22) and the camera (job 23), at the screen points of README's layout.
	/// </summary>
	public class NewPlaybackHelpCameraTests : Run
	{
		const float RightX = 993, PlayY = 518, NewY = 422, ShareY = 326;
		static readonly string[] Sample3 = { "Cube at (0.0, -0.5, 0.0) colour (0.67, 0.50)", "Cube at (0.0, 0.5, 0.0) colour (0.67, 0.50)",
			"Cube at (0.0, 1.5, 0.0) colour (0.67, 0.50)", "Cube at (1.0, -0.5, 0.0) colour (0.90, 0.25)" };
		static readonly string[] Model1 = { "Cube at (0.0, -0.5, 0.0) colour (0.21, 0.50)", "Cube at (1.0, -0.5, 0.0) colour (0.21, 0.50)",
			"Cube at (0.0, 0.5, 0.0) colour (0.21, 0.50)" };

		/// <summary>From the start: the menu, slot 3 with its tutorial, then Skip (or not) and the scene's load.</summary>
		Player Slot3(bool skip = true, float after = 2)
		{
			var p = Start();
			p.Wait(4.5f);
			p.Tap(964, 384, 1.5f);
			if (skip) p.Tap(100, 650, after);
			return p;
		}

		static Camera Cam => Camera.main;
		static Transform Build => GameObject.FindWithTag("Build").transform;
		static bool ConfirmShown(Player p) => p.Shown.Contains("ConfirmButton");

		[Fact]
		public void NewOpensTheConfirmPanelCancelKeepsTheBuildConfirmScattersItAndStartsFromModel1()
		{
			var p = Slot3();
			var start = Cam.transform.position;
			p.Drag(512, 650, 612, 550, button: 2);
			p.Pinch(512, 384, 400, 100);
			p.Tap(RightX, NewY, 1);
			Assert.True(ConfirmShown(p));
			p.Tap(635, 323, 1); // Cancel
			Assert.False(ConfirmShown(p));
			Assert.Equal(Sample3, Blocks(p));
			p.Tap(RightX, NewY, 1);
			CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device with a decimal comma reads model1 alike
			p.Tap(389, 323, 0.2f); // Confirm
			Assert.False(ConfirmShown(p));
			float Spread() => p.Blocks.Max(b => Vector3.Distance(b.transform.position, new Vector3(0, 0, 0)));
			float before = Spread();
			p.Wait(0.3f);
			Assert.True(p.Blocks.Count > 0 && Spread() > before + 2, "the blocks fly apart");
			p.Wait(1.5f);
			Assert.Equal(Model1, Blocks(p));
			Assert.Equal(4, Cam.orthographicSize);
			Assert.Equal(start, Cam.transform.position);
			Assert.Equal(-0.7f, GameObject.FindWithTag("ground").transform.position.y, 3);
			Assert.Equal(3, GameObject.Find("GlobalVariables").GetComponent<diagnostics>().cubeNo);
			p.Tap(RightX, NewY, 1);
			Assert.True(ConfirmShown(p)); // the locks are cleared
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		[Fact]
		public void NewIsRefusedInTheTutorialInPlaybackAndWhileTheBuyPanelIsOpen()
		{
			var p = Slot3(skip: false);
			p.Tap(RightX, NewY, 1);
			Assert.False(ConfirmShown(p));
			p.Tap(100, 650, 2);
			p.Tap(RightX, PlayY, 0.1f);
			p.Tap(RightX, NewY, 1);
			Assert.False(ConfirmShown(p));
			p.Wait(2);
			p.Tap(512, 700); // ends playback
			p.Tap(563, 54); // the unlock panel
			p.Tap(RightX, NewY, 1);
			Assert.False(ConfirmShown(p));
		}

		[Fact]
		public void PlaybackHidesTheBlocksShowsThemOneByOneWhileTheBuildTurnsAndATapEndsIt()
		{
			var p = Slot3();
			p.Drag(150, 600, 406, 600); // a quarter turn first: playback turns on from there
			p.Tap(RightX, PlayY, 0.1f);
			Assert.Empty(p.Blocks);
			Assert.InRange(Build.eulerAngles.y, 250, 290);
			var counts = new System.Collections.Generic.List<int>();
			float turn = Build.eulerAngles.y;
			for (int i = 0; i < 12; i++) { p.Wait(0.1f); counts.Add(p.Blocks.Count); }
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, counts.Distinct());
			Assert.NotEqual(turn, Build.eulerAngles.y);
			Assert.Equal(Sample3.Select(s => s.Substring(s.IndexOf("colour"))), Blocks(p).Select(s => s.Substring(s.IndexOf("colour"))));
			p.Tap(512, 700);
			turn = Build.eulerAngles.y;
			p.Wait(1);
			Assert.Equal(turn, Build.eulerAngles.y);
			Assert.False(GameObject.FindWithTag("PlaybackMode").GetComponent<PlaybackMode>().playbackOn);
			p.Tap(RightX, NewY, 1);
			Assert.True(ConfirmShown(p)); // the buttons work again
		}

		[Fact]
		public void PlaybackIsRefusedBeforeTheSceneLoadedInTheTutorialAndWhileTheParentalGateIsOpen()
		{
			var p = Slot3(skip: false);
			p.Tap(RightX, PlayY, 0.1f);
			Assert.NotEmpty(p.Blocks);
			p.Tap(100, 650, 0.1f);
			p.Tap(RightX, PlayY, 0.1f); // the scene is loaded a second after the slot
			Assert.Equal(Sample3, Blocks(p));
			p.Wait(1);
			GameObject.Find("ParentalControlManager").GetComponent<ParentalControlManager>().OpenedParentalControl = true; // as a share tap leaves it
			p.Tap(RightX, PlayY, 0.1f);
			Assert.Equal(Sample3, Blocks(p));
			p.Tap(RightX, PlayY, 0.1f); // that tap's release closed the gate
			Assert.Empty(p.Blocks);
		}

		[Fact]
		public void AfterAnAutosaveDuringPlaybackTheNextPlaybackShowsEveryBlock()
		{
			var p = Slot3();
			p.Tap(RightX, PlayY, 0.3f);
			p.Key(KeyCode.Escape, 1.5f); // autosaves (StopPlay) and opens the menu
			Assert.Equal("Menu", p.Level);
			p.Tap(964, 384, 1.5f);
			p.Tap(100, 650, 2);
			p.Tap(RightX, PlayY, 2);
			Assert.Equal(4, p.Blocks.Count);
		}

		[Fact]
		public void HelpSlidesInAndAnyTapSlidesItOutAndRemovesIt()
		{
			var p = Slot3();
			p.Tap(983, 722, 1);
			var help = GameObject.Find("Help Screen");
			Assert.Contains("Help Screen", p.Shown);
			Assert.DoesNotContain("HelpButton", p.Shown);
			Assert.Equal(new Vector3(0.5f, 0.5f, 2), help.transform.position);
			p.Tap(200, 300, 1);
			Assert.True(help == null);
			Assert.DoesNotContain("Help Screen", p.Shown);
			Assert.Contains("HelpButton", p.Shown);
		}

		[Fact]
		public void PinchZoomsBetweenTwoAndTheMaximumWithTheBackground()
		{
			var p = Slot3();
			var bg = GameObject.FindWithTag("BackgroundImage").transform;
			p.Pinch(512, 384, 100, 130);
			Assert.InRange(Cam.orthographicSize, 2.01f, 3.99f);
			Assert.Equal(5 - 4 * Cam.orthographicSize / 20, bg.localScale.x, 3);
			for (int i = 0; i < 3; i++) p.Pinch(512, 384, 100, 500);
			Assert.Equal(2, Cam.orthographicSize);
			for (int i = 0; i < 6; i++) p.Pinch(512, 384, 500, 100);
			Assert.Equal((int)GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>().maxCamSize, Cam.orthographicSize);
			Assert.Equal(5 - 4 * Cam.orthographicSize / 20, bg.localScale.x, 3);
		}

		[Fact]
		public void DragTurnsTheBuildAwayFromBlocksMiddleDragPansCentreResetsZoomButtonsAndRightDragOrbits()
		{
			var p = Slot3();
			var start = Cam.transform.position;
			p.Drag(150, 600, 406, 600); // a quarter of the screen: a quarter turn
			Assert.Equal(270, Build.eulerAngles.y, 1);
			Assert.Equal("Cube at (0.0, -0.5, 1.0) colour (0.90, 0.25)", Player.Describe(p.Blocks[3]));
			Vector3 s = Cam.WorldToScreenPoint(p.Blocks[1].transform.position);
			p.Drag(s.x, s.y, s.x + 256, s.y); // starts on a block: no turn
			Assert.Equal(270, Build.eulerAngles.y, 1);
			p.Drag(512, 650, 612, 650, button: 2);
			Assert.Equal(-100f / 1024 * 2 * 4, Cam.transform.InverseTransformDirection(Cam.transform.position - start).x, 3);
			p.Tap(RightX, ShareY); // the centre button, in the share button's place while share is locked
			Assert.Equal(start, Cam.transform.position);
			p.Hold(41, 422, 1); // zoom in
			Assert.True(Cam.orthographicSize < 4);
			p.Hold(41, 346, 2); // zoom out
			Assert.True(Cam.orthographicSize > 4);
			p.Drag(300, 600, 400, 600, button: 1); // 10 "Mouse X" of 12.5 degrees
			Assert.Equal(45 + 125, Cam.transform.eulerAngles.y, 1);
			Assert.Equal(3, Cam.transform.position.y, 3);
		}
	}
}
