/*
 * Opens level Test at slot 12, or from the splash, and checks the share recording behind the
 * two-finger parental gate, the screenshot with its flash, and the older load grid and save
 * button. Gate, Recorder and PlaybackOn look their objects up again on every read. Objects this
 * layout leaves inactive are turned on with Switch, which searches Engine.AllObjects instead of
 * GameObject.Find, since Find in Unity returns only active objects. After each switch a frame or a
 * tap lets the change take effect before screen rects are read.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Level "Test": the share video behind the parental gate (job 25), the screenshot with flash
	/// (26) and the older layout's load grid and save button (27), which ManagePlatform's layout
	/// switches off: their tests switch them on in their own call, as the older layout had them.
	/// </summary>
	public class ShareAndOlderLayoutTests : Run
	{
		static ParentalControlManager Gate => GameObject.Find("ParentalControlManager").GetComponent<ParentalControlManager>();
		static NatcorderManager Recorder => GameObject.Find("NatCorderManager").GetComponent<NatcorderManager>();
		static bool PlaybackOn => GameObject.Find("Playback Mode").GetComponent<PlaybackMode>().playbackOn;


		/// <summary>Two fingers across 80% (or, short, 30%) of the screen in the gate's direction, or against it.</summary>
		static void Swipe(Player p, bool right, float part = 0.8f, float after = 0.5f)
		{
			// With right set, the swipe follows the gate's own name. Otherwise the digit maps to
			// the opposite direction (0g with 3g, 1g with 2g); for example, gate 1g with right
			// false swipes as 2g.
			string dir = right ? Gate.gateName : new[] { "3g", "2g", "1g", "0g" }[Gate.gateName[0] - '0'];
			// Half-lengths measured from the screen centre (512, 384). With part 0.8, h is 307.2
			// and w is 409.6, so a 0g swipe runs from y 691.2 to 76.8.
			float h = 384 * part, w = 512 * part;
			switch (dir)
			{
				case "0g": p.Swipe2(512, 384 + h, 512, 384 - h, after: after); break;
				case "1g": p.Swipe2(512 + w, 384, 512 - w, 384, after: after); break;
				case "2g": p.Swipe2(512 - w, 384, 512 + w, 384, after: after); break;
				// The default case covers 3g, which is the 0g swipe reversed.
				default: p.Swipe2(512, 384 - h, 512, 384 + h, after: after); break;
			}
		}

		static GameObject Switch(string name, bool on)
		{
			// First returns the first object with that name, active or not, and throws if there is
			// none.
			var g = Engine.AllObjects.First(o => o.name == name);
			g.SetActive(on);
			return g;
		}

		static void TapTop(Player p, GameObject block)
		{
			// Aims half a unit above the block's centre, at its top face, so the tap places a new
			// block there; 1.5 s gives it time to appear.
			Vector3 s = Camera.main.WorldToScreenPoint(block.transform.position + Vector3.up * 0.5f);
			p.Tap(s.x, s.y, 1.5f);
		}

		[Fact]
		public void TheRightSwipeRecordsAPlaybackAndTheShareSheetGetsTheClip()
		{
			// Slot 12 with IAP set starts with one block, so the tap on its top makes two.
			var p = OpenSlot(12, true);
			TapTop(p, p.Blocks[0]);
			Assert.Equal(2, p.Blocks.Count);
			TapButton(p, "NatShareButton");
			Assert.True(Gate.OpenedParentalControl);
			// A half-length correct swipe closes the gate, starts recording, and starts playback,
			// which hides the blocks before showing them again.
			Swipe(p, true, 0.5f, 0.1f);
			Assert.False(Gate.OpenedParentalControl);
			Assert.True(Recorder.recording);
			Assert.True(PlaybackOn);
			Assert.True(p.Blocks.Count < 2, "the blocks vanish, then show one by one");
			// Both blocks are back after 1.5 s, but the clip is shared only once recording stops
			// about a second later. It is written as recording_0.mp4, with text giving 1024x768, a
			// frame count, and about two seconds.
			p.Wait(1.5f);
			Assert.Equal(2, p.Blocks.Count);
			Assert.Empty(ShareSheet.Shared);
			p.Wait(1);
			Assert.False(Recorder.recording);
			string clip = Assert.Single(ShareSheet.Shared);
			Assert.Equal(Path.Combine(Data, "recording_0.mp4"), clip);
			Assert.Matches(@"^1024x768 frames=\d+ seconds=2\.\d\d", File.ReadAllText(clip));
			TapButton(p, "CenterButton");
			Assert.False(PlaybackOn);
		}

		[Fact]
		public void ATapAfterTheLastBlockShowsStopsTheRecordingAtOnce()
		{
			var p = OpenSlot(12, true);
			TapButton(p, "NatShareButton");
			Swipe(p, true);
			p.Wait(0.5f);
			Assert.True(Recorder.recording);
			// A tap after the last block shows ends recording and playback at once, and the clip
			// is still shared.
			p.Tap(300, 400, 0.1f);
			Assert.False(Recorder.recording);
			Assert.False(PlaybackOn);
			Assert.Single(ShareSheet.Shared);
			Assert.Contains("recording_0.mp4", p.Files);
		}

		[Fact]
		public void AWrongOrShortSwipeOrATapSharesNothing()
		{
			var p = OpenSlot(12, true);
			TapButton(p, "NatShareButton");
			Assert.True(Gate.OpenedParentalControl);
			// A wrong-way swipe, a 30% swipe and a plain tap each close the gate without
			// recording. After 4 s nothing is recorded or shared, and the single block is
			// untouched.
			Swipe(p, false);
			Assert.False(Gate.OpenedParentalControl);
			TapButton(p, "NatShareButton");
			Swipe(p, true, 0.3f);
			Assert.False(Gate.OpenedParentalControl);
			TapButton(p, "NatShareButton");
			p.Tap(300, 400);
			Assert.False(Gate.OpenedParentalControl);
			p.Wait(4);
			Assert.False(Recorder.recording || PlaybackOn);
			Assert.Empty(ShareSheet.Shared);
			Assert.DoesNotContain(p.Files, f => f.StartsWith("recording"));
			Assert.Single(p.Blocks);
		}

		[Fact]
		public void WhileTheGateIsOpenPlaybackAndSaveAreBlockedAndTheirTapClosesIt()
		{
			var p = OpenSlot(12, true);
			TapButton(p, "NatShareButton");
			// While the gate is open, a Playback or Save tap closes the gate instead of acting:
			// playback stays off and slot 12 gets no positions.
			TapButton(p, "Playback Mode", 2);
			Assert.False(PlaybackOn);
			Assert.False(Gate.OpenedParentalControl);
			TapButton(p, "NatShareButton");
			TapButton(p, "SaveButton", 3);
			Assert.False(Gate.OpenedParentalControl);
			Assert.False(PlayerPrefs.HasKey("12 Positions"));
		}

		[Fact]
		public void WithoutTheUnlockNoTapOpensTheGate()
		{
			var p = OpenSlot(12, false);
			Assert.DoesNotContain("NatShareButton", p.Shown);
			// Taps at y 300, 320, 340 and 360 down the share column must never open the gate or
			// set IAP.
			for (int y = 300; y <= 360; y += 20) p.Tap(993, y);
			Assert.False(Gate.OpenedParentalControl);
			Assert.False(PlayerPrefsX.GetBool("IAP"));
		}

		[Fact]
		public void TheCaptureButtonSavesTheScreenAndFlashes()
		{
			var p = OpenSlot(12, false);
			// One frame after activation lets the capture button appear before its screen rect is
			// read.
			Switch("CaptureButton", true);
			p.Frame();
			Rect r = GameObject.Find("CaptureButton").GetComponent<GUITexture>().GetScreenRect();
			p.Tap(r.center.x, r.center.y, 0.1f);
			// The shot is saved at screen width, and FlashTex shows until it is gone a second
			// later.
			Assert.Contains(Path.Combine("Blocks", "TestShot.png"), p.Files);
			Assert.Equal(Screen.width, ImageWidth(Path.Combine(Data, "Blocks", "TestShot.png")));
			Assert.Contains("FlashTex", p.Shown);
			p.Wait(1);
			Assert.DoesNotContain("FlashTex", p.Shown);
		}

		[Fact]
		public void TheLoadGridSlidesInAndASlotOfItLoadsThatBuild()
		{
			var p = Start();
			p.Wait(4.5f);
			p.Tap(964, 384, 1.5f); // slot 3 of the carousel: its tutorial, skipped
			TapButton(p, "SkipButton", 1.5f);
			Assert.Equal(4, p.Blocks.Count);
			// Choosing icon 20 and then tapping the sky adds one bird before ModelIcon1 is chosen
			// again.
			TapButton(p, "ModelIcon20"); // a bird in the sky
			p.Tap(300, 600);
			TapButton(p, "ModelIcon1");
			Assert.Single(p.Birds);
			Switch("LoadButton", true);
			var grid = Switch("Grid", true);
			// The load button slides the grid to x 0.5. Grid slot 1, then 2_Build within the
			// load's wait, loads only slot 1: six blocks, no birds, and the grid back at -0.5.
			p.Tap(8, 726); // the load button, left of the Menu button
			Assert.Equal(0.5f, grid.transform.position.x);
			p.Tap(115, 726, 0.1f); // slot 1 of the grid, between the Menu and Red buttons
			TapButton(p, "2_Build", 2); // a second tap within the load's wait
			Assert.Equal(1, PlayerPrefs.GetInt("Current Slot"));
			Assert.Equal(6, p.Blocks.Count); // slot 1's sample
			Assert.Empty(p.Birds);
			Assert.Equal(-0.5f, grid.transform.position.x);
			// Another load-button tap and a tap elsewhere leave the grid at -0.5 and the build
			// unchanged.
			p.Tap(8, 726);
			p.Tap(500, 300);
			Assert.Equal(-0.5f, grid.transform.position.x);
			Assert.Equal(6, p.Blocks.Count);
		}

		/// <summary>The older save button in the new one's place.</summary>
		static void OlderSaveButton(Player p)
		{
			// With the new save button off, the older one takes its taps; the frame lets the
			// switch apply.
			Switch("LoadButton", true);
			Switch("SaveButton", false);
			Switch("OldSaveButton", true);
			p.Frame();
		}

		[Fact]
		public void TheOlderSaveButtonSavesAndTheThumbnailFliesToTheLoadButton()
		{
			var shot = new Texture2D(8, 6);
			// An 8x6 PNG stored as base64 under "12 Grid Image" gives slot 12 a stored thumbnail.
			var p = OpenSlot(12, false, () => PlayerPrefs.SetString("12 Grid Image", Convert.ToBase64String(shot.EncodeToPNG())));
			TapTop(p, p.Blocks[0]);
			OlderSaveButton(p);
			var load = GameObject.Find("LoadButton").GetComponent<GUITexture>();
			// The load texture is cleared so the test can see it replaced. It is still null 1.2 s
			// after saving, and holds the 8 px image two seconds later, with SaveTexture at (0.5,
			// 0.5, -1).
			load.texture = null;
			TapButton(p, "OldSaveButton", 1.2f);
			Assert.Equal(2, PlayerPrefs.GetInt("12 Cube Count"));
			Assert.Null(load.texture);
			p.Wait(2);
			Assert.Equal(8, load.texture.width);
			Assert.Equal(new Vector3(0.5f, 0.5f, -1), GameObject.Find("SaveTexture").transform.position);
			TapTop(p, p.Blocks[1]);
			// A second save after another block stores 3 cubes, so the button works again after
			// the first save.
			TapButton(p, "OldSaveButton", 3);
			Assert.Equal(3, PlayerPrefs.GetInt("12 Cube Count"));
		}

		[Fact]
		public void WithNoThumbnailStoredTheOlderSaveButtonStillUnlocks()
		{
			var p = OpenSlot(12, false);
			OlderSaveButton(p);
			// With no grid image stored, the save still writes 1 cube, the load button shows
			// New_Build, and a later save writes 2 cubes.
			TapButton(p, "OldSaveButton", 2);
			Assert.Equal(1, PlayerPrefs.GetInt("12 Cube Count"));
			Assert.Equal("New_Build", GameObject.Find("LoadButton").GetComponent<GUITexture>().texture.name);
			TapTop(p, p.Blocks[0]);
			TapButton(p, "OldSaveButton", 2);
			Assert.Equal(2, PlayerPrefs.GetInt("12 Cube Count"));
		}

		static int ImageWidth(string path)
		{
			var t = new Texture2D(2, 2);
			// LoadImage resizes the 2x2 texture to the file's own size, so its width is the
			// image's width.
			t.LoadImage(File.ReadAllBytes(path));
			return t.width;
		}
	}
}
