/*
 * Drives level "Test" through a Player handle and checks what a slot opens with: its blocks,
 * camera size, background texture, shown buttons, tutorial state and the lock flags on
 * GlobalVariables. A slot is reached in one of two ways: a start followed by a tap on the menu
 * carousel, or slot keys written beforehand with Prefs and then a direct open. Each screen tap is
 * projected through Camera.main, so it only works once the level's camera exists. Tutorial and
 * unlock state live in PlayerPrefs keys that begin with the slot number, such as "3TutorialNo" and
 * "12TutorialDone".
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Level "Test", opened from the menu's carousel, or as a carousel tap opens it: the slot keys in
	/// PlayerPrefs as the game writes them, "Current Slot" naming the slot, then the level.
	/// </summary>
	public class BuildLevelTests : Run
	{
		/// <summary>
		/// Colour coordinates for saved cubes; the block descriptions round them to two places, so
		/// Orange reads back as (0.21, 0.50) and Red as (0.09, 0.77).
		/// </summary>
		static readonly Vector2 Orange = new Vector2(0.207f, 0.504f), Red = new Vector2(0.09f, 0.77f);

		/// <summary>Writes PlayerPrefs to the data folder before a start, as an earlier run left them.</summary>
		void Prefs(Action change)
		{
			// persistentDataPath must point at Data before change() runs, so the writes go to the
			// folder the next start reads; Save then flushes them.
			Application.persistentDataPath = Data;
			change();
			PlayerPrefs.Save();
		}

		/// <summary>A saved slot of plain cubes (position, colour) past its tutorial.</summary>
		void Slot(int n, float camSize, int bg, params (Vector3 pos, Vector2 col)[] cubes) =>
			SaveSlot(n, camSize, bg, cubes.Select(c => (0, c.pos, Vector3.zero, c.col)).ToArray());

		Player Open(int slot) => OpenSlot(slot);

		/// <summary>The menu after its first run (the sample models in slots 1 to 7), from the start.</summary>
		Player Menu()
		{
			// 4.5 s lets start-up run into the menu; the assert stops the test at once if the
			// level has not yet changed.
			var p = Start();
			p.Wait(4.5f);
			Assert.Equal("Menu", p.Level);
			return p;
		}

		/// <summary>Taps a slot of the menu's carousel.</summary>
		static void TapSlot(Player p, string slot, float after = 1.5f)
		{
			// Finds the carousel child named by slot and projects its current world position to
			// the screen, so the tap follows wherever the carousel has moved it.
			Vector3 s = Camera.main.WorldToScreenPoint(GameObject.FindWithTag("MenuSlots").transform.Find(slot).position);
			p.Tap(s.x, s.y, after);
		}

		/// <summary>
		/// GameObject.Find sees only active objects, so a finger that exists but is inactive also
		/// reads as no tutorial.
		/// </summary>
		static bool Tutorial => GameObject.Find("Finger(Clone)") != null;

		/// <summary>Slot 3's sample (model2.txt) as the build shows it; the build stands at y -0.5.</summary>
		static readonly string[] Sample3 = { "Cube at (0.0, -0.5, 0.0) colour (0.67, 0.50)", "Cube at (0.0, 0.5, 0.0) colour (0.67, 0.50)",
			"Cube at (0.0, 1.5, 0.0) colour (0.67, 0.50)", "Cube at (1.0, -0.5, 0.0) colour (0.90, 0.25)" };

		static void TapTop(Player p, GameObject block, float after)
		{
			// Half a unit above the centre is the middle of a unit block's top face.
			Vector3 s = Camera.main.WorldToScreenPoint(block.transform.position + Vector3.up * 0.5f);
			p.Tap(s.x, s.y, after);
		}


		static GlobalVariables Global => GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();

		/// <summary>
		/// Intersect keeps Premium's order, so comparing Premium with Premium.Intersect(p.Shown)
		/// passes only when every name is shown.
		/// </summary>
		static readonly string[] Premium = { "ModelIcon5", "ModelIcon11", "ModelIcon12", "ModelIcon13", "ModelIcon14", "ModelIcon15", "ModelIcon19", "colBox", "Picker", "NatShareButton" };

		[Fact]
		public void FromTheStartASampleSlotOpensAfterItsTutorialWithItsBlocksCameraAndBackground()
		{
			var p = Menu();
			TapSlot(p, "3");
			Assert.Equal("Test", p.Level);
			Assert.True(Tutorial);
			// While the tutorial runs, the build holds 6 blocks rather than slot 3's 4.
			Assert.Equal(6, p.Blocks.Count); // the tutorial builds on slot 1's sample
			TapButton(p, "SkipButton", 1.5f);
			Assert.Equal(Sample3, Blocks(p));
			Assert.Equal(4, Camera.main.orthographicSize);
			Assert.Equal("Evening", GameObject.Find("Background").GetComponent<GUITexture>().texture.name);
		}

		[Fact]
		public void ASavedSlotOpensWithItsBlocksCameraAndBackground()
		{
			// Slot 9 is saved with camera size 6 and background index 2; the expected strings come
			// back in save order and 0.5 lower in y.
			Slot(9, 6, 2, (new Vector3(0, 0, 0), Red), (new Vector3(1, 0, 0), Orange), (new Vector3(0, 1, 0), Red));
			var p = Open(9);
			Assert.False(Tutorial);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.09, 0.77)", "Cube at (1.0, -0.5, 0.0) colour (0.21, 0.50)", "Cube at (0.0, 0.5, 0.0) colour (0.09, 0.77)" }, Blocks(p));
			Assert.Equal(6, Camera.main.orthographicSize);
			Assert.Equal("Night", GameObject.Find("Background").GetComponent<GUITexture>().texture.name);
			Assert.Contains("MenuButton", p.Shown);
			Assert.DoesNotContain("SkipButton", p.Shown);
		}

		[Fact]
		public void AnEmptySlotGivesTheOneRedCube()
		{
			// Only the tutorial flag is written and slot 12 has no saved blocks, so the level
			// falls back to its single default cube.
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.08, 0.72)" }, Blocks(p));
		}

		[Fact]
		public void WithoutTheUnlockThePremiumIconsPaletteAndShareStayHidden()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			Assert.Contains("UnlockPanel", p.Shown);
			Assert.Contains("ModelIcon1", p.Shown);
			// An empty intersection means none of the premium names is shown.
			Assert.Empty(Premium.Intersect(p.Shown));
			// The unlock panel buys nothing: the lock stays.
			TapButton(p, "UnlockPanel");
			p.Wait(2);
			Assert.False(PlayerPrefsX.GetBool("IAP"));
			Assert.Empty(Premium.Intersect(p.Shown));
		}

		[Fact]
		public void WithTheUnlockSetThePremiumIconsPaletteAndShareAreShown()
		{
			Prefs(() => { PlayerPrefsX.SetBool("12TutorialDone", true); PlayerPrefsX.SetBool("IAP", true); });
			var p = Open(12);
			Assert.Equal(Premium, Premium.Intersect(p.Shown));
			Assert.DoesNotContain("UnlockPanel", p.Shown);
		}

		[Fact]
		public void TheTutorialRunsToItsEndThenTheSlotLoads()
		{
			var p = Menu();
			TapSlot(p, "3");
			Assert.Contains("SkipButton", p.Shown);
			Assert.DoesNotContain("MenuButton", p.Shown);
			// Polls once a second for at most 60 s while the finger exists, and keeps the largest
			// block count seen.
			int most = 0;
			for (int s = 0; s < 60 && Tutorial; s++)
			{
				p.Wait(1);
				most = Math.Max(most, p.Blocks.Count);
			}
			p.Wait(1.5f);
			// A peak above the tutorial's starting 6 proves that the finger's taps added blocks.
			Assert.True(most > 6, "the finger's taps add blocks");
			Assert.Equal(Sample3, Blocks(p));
			Assert.Contains("MenuButton", p.Shown);
			Assert.DoesNotContain("SkipButton", p.Shown);
			// After one tutorial that runs to its end, the counter for slot 3 reads 1.
			Assert.Equal(1, PlayerPrefs.GetInt("3TutorialNo"));
			Assert.Empty(p.Sounds); // the tutorial's gear is gone with it
		}

		[Fact]
		public void SkipEndsTheTutorialAndTheFourthOpeningHasNone()
		{
			var p = Menu();
			for (int run = 1; run <= 4; run++)
			{
				TapSlot(p, "3");
				// The tutorial is expected on openings 1 to 3 and not on opening 4.
				Assert.Equal(run < 4, Tutorial);
				if (run < 4)
				{
					TapButton(p, "SkipButton", 1.5f);
					Assert.False(Tutorial);
				}
				Assert.Equal(Sample3, Blocks(p));
				Assert.Contains("MenuButton", p.Shown);
				Assert.DoesNotContain("SkipButton", p.Shown);
				TapButton(p, "MenuButton", 1);
				Assert.Equal("Menu", p.Level);
			}
			Assert.True(PlayerPrefsX.GetBool("3TutorialDone"));
		}

		[Fact]
		public void FaceTapLocksClearHalfASecondAfterTheLastTap()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			var g = Global;
			// Within the 0.1 s after the face tap, all six no-flags are set.
			TapTop(p, p.Blocks[0], 0.1f);
			Assert.True(g.noDel && g.noPlay && g.noColSel && g.noHelp && g.noSave && g.noMenu);
			// The menu tap lands while the locks are set, so the level stays "Test".
			TapButton(p, "MenuButton", 0.1f);
			Assert.Equal("Test", p.Level);
			p.Wait(0.5f);
			Assert.False(g.noDel || g.noPlay || g.noColSel || g.noHelp || g.noSave || g.noMenu);
			// The face tap still added one cube on top, in the default colour.
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.08, 0.72)", "Cube at (0.0, 0.5, 0.0) colour (0.08, 0.72)" }, Blocks(p));
			TapButton(p, "MenuButton");
			Assert.Equal("Menu", p.Level);
		}

		[Fact]
		public void TappingTheBuyPanelLocksTheWindows()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			// A tap on the buy panel sets every window lock and sideTouched within 0.1 s.
			TapButton(p, "UnlockPanel", 0.1f);
			var g = Global;
			Assert.True(g.noMenuWindow && g.noSaveWindow && g.noHelpWindow && g.noWindow && g.sideTouched);
			TapButton(p, "HelpButton", 0.1f);
			// Help stays closed while the locks hold.
			Assert.Null(GameObject.Find("Help Screen"));
			TapButton(p, "MenuButton", 0.1f);
			Assert.Equal("Test", p.Level);
			p.Wait(1); // the store's window closes, unpaid
			// AppStore.Said records the two store steps in order, and the unlock flag stays false.
			Assert.Equal(new[] { "asked to buy", "answered unpaid" }, AppStore.Said);
			TapButton(p, "MenuButton");
			Assert.Equal("Menu", p.Level);
			Assert.False(PlayerPrefsX.GetBool("IAP"));
		}
	}
}
