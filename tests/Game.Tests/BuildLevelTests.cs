using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Level "Test" opened as the menu opens it: the slot keys are in PlayerPrefs as the game writes
	/// them, "Current Slot" names the slot, then the level loads.
	/// </summary>
	public class BuildLevelTests : Run
	{
		static readonly Vector2 Orange = new Vector2(0.207f, 0.504f), Red = new Vector2(0.09f, 0.77f);

		/// <summary>Changes the saved PlayerPrefs between runs, as the menu does before it opens a slot.</summary>
		void Prefs(Action change)
		{
			Application.persistentDataPath = Data;
			change();
			PlayerPrefs.Save();
		}

		/// <summary>A saved slot, with the keys SaveAndLoadBuild.SaveGame writes; slot 1 is the tutorial's sample model.</summary>
		void Slot(int n, bool tutorialDone, float camSize, int bg, params (Vector3 pos, Vector2 col)[] cubes) => Prefs(() =>
		{
			PlayerPrefsX.SetBool("Generation Done", true);
			PlayerPrefsX.SetVector3Array(n + " Positions", cubes.Select(c => c.pos).ToArray());
			PlayerPrefsX.SetVector2Array(n + " Colors", cubes.Select(c => c.col).ToArray());
			PlayerPrefsX.SetVector3Array(n + " Rotations", new Vector3[cubes.Length]);
			PlayerPrefsX.SetIntArray(n + " Type", new int[cubes.Length]);
			PlayerPrefsX.SetIntArray(n + " Pattern", new int[cubes.Length]);
			PlayerPrefsX.SetVector3Array(n + " High Point", new Vector3[cubes.Length]);
			PlayerPrefsX.SetVector3Array(n + " Low Point", new Vector3[cubes.Length]);
			PlayerPrefsX.SetIntArray(n + " On Stairs", new int[cubes.Length]);
			PlayerPrefs.SetInt(n + " Cube Count", cubes.Length);
			PlayerPrefs.SetFloat(n + " Camera Size", camSize);
			PlayerPrefs.SetInt(n + " Bg", bg);
			PlayerPrefsX.SetBool(n + "TutorialDone", tutorialDone);
			PlayerPrefsX.SetBool(n + "SlotSaved", true);
		});

		void TutorialModel() => Slot(1, false, 5, 0, (new Vector3(0, 0, 0), Red), (new Vector3(1, 0, 0), Red), (new Vector3(-1, 0, 0), Red),
			(new Vector3(0, 1, 0), Orange), (new Vector3(1, 1, 0), Red), (new Vector3(0, 0, 1), Red));

		/// <summary>Opens a slot as a tap on the menu carousel does: "Current Slot", then level Test.</summary>
		Player Open(int slot)
		{
			Prefs(() => PlayerPrefs.SetInt("Current Slot", slot));
			var p = Start("Test");
			p.Wait(1.5f);
			return p;
		}

		static void TapButton(Player p, string name, float after = 0.5f)
		{
			Rect r = GameObject.Find(name).GetComponent<GUITexture>().GetScreenRect();
			p.Tap(r.center.x, r.center.y, after);
		}

		static void TapTop(Player p, GameObject block, float after)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(block.transform.position + Vector3.up * 0.5f);
			p.Tap(s.x, s.y, after);
		}

		static string[] Blocks(Player p) => p.Blocks.Select(Player.Describe).ToArray();

		static GlobalVariables Global => GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();

		static readonly string[] Premium = { "ModelIcon5", "ModelIcon11", "ModelIcon12", "ModelIcon13", "ModelIcon14", "ModelIcon15", "ModelIcon19", "colBox", "Picker", "NatShareButton" };

		[Fact]
		public void OpeningASavedSlotRebuildsItsBlocksWithItsCameraAndBackground()
		{
			Slot(9, true, 6, 2, (new Vector3(0, 0, 0), Red), (new Vector3(1, 0, 0), Orange), (new Vector3(0, 1, 0), Red));
			var p = Open(9);
			Assert.Equal("Test", p.Level);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.09, 0.77)", "Cube at (1.0, -0.5, 0.0) colour (0.21, 0.50)", "Cube at (0.0, 0.5, 0.0) colour (0.09, 0.77)" }, Blocks(p));
			Assert.Equal(6, Camera.main.orthographicSize);
			Assert.Equal("Night", GameObject.Find("Background").GetComponent<GUITexture>().texture.name);
			Assert.Contains("MenuButton", p.Shown);
			Assert.DoesNotContain("SkipButton", p.Shown);
		}

		[Fact]
		public void AnEmptySlotGivesTheOneRedCube()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.08, 0.72)" }, Blocks(p));
		}

		[Fact]
		public void WithoutTheUnlockThePremiumIconsPaletteAndShareStayHidden()
		{
			Slot(9, true, 5, 0, (Vector3.zero, Red));
			var p = Open(9);
			Assert.Contains("UnlockPanel", p.Shown);
			Assert.Contains("ModelIcon1", p.Shown);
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
			Slot(9, true, 5, 0, (Vector3.zero, Red));
			Prefs(() => PlayerPrefsX.SetBool("IAP", true));
			var p = Open(9);
			Assert.Equal(Premium, Premium.Intersect(p.Shown));
			Assert.DoesNotContain("UnlockPanel", p.Shown);
		}

		[Fact]
		public void AFirstRunPlaysTheTutorialOnTheSampleThenLoadsTheSlot()
		{
			TutorialModel();
			Slot(9, false, 5, 0, (Vector3.zero, Orange), (new Vector3(0, 1, 0), Orange));
			var p = Open(9);
			Assert.NotNull(GameObject.Find("Finger(Clone)"));
			Assert.Equal(6, p.Blocks.Count);
			Assert.Contains("SkipButton", p.Shown);
			Assert.DoesNotContain("MenuButton", p.Shown);
			int most = 0;
			for (int s = 0; s < 40 && GameObject.Find("Finger(Clone)") != null; s++)
			{
				p.Wait(1);
				most = Math.Max(most, p.Blocks.Count);
			}
			p.Wait(1.5f);
			Assert.True(most > 6, "the finger's taps add blocks");
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.21, 0.50)", "Cube at (0.0, 0.5, 0.0) colour (0.21, 0.50)" }, Blocks(p));
			Assert.Contains("MenuButton", p.Shown);
			Assert.DoesNotContain("SkipButton", p.Shown);
			Assert.Equal(1, PlayerPrefs.GetInt("9TutorialNo"));
		}

		[Fact]
		public void SkipEndsTheTutorialAndTheFourthRunHasNone()
		{
			TutorialModel();
			Slot(9, false, 5, 0, (Vector3.zero, Orange));
			for (int run = 1; run <= 4; run++)
			{
				var p = Open(9);
				bool tutorial = GameObject.Find("Finger(Clone)") != null;
				Assert.Equal(run < 4, tutorial);
				if (tutorial)
				{
					TapButton(p, "SkipButton", 1.5f);
					Assert.Null(GameObject.Find("Finger(Clone)"));
				}
				Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.21, 0.50)" }, Blocks(p));
				Assert.Contains("MenuButton", p.Shown);
				Assert.DoesNotContain("SkipButton", p.Shown);
				TapButton(p, "MenuButton");
				Assert.Equal("Menu", p.Level);
			}
			Assert.True(PlayerPrefsX.GetBool("9TutorialDone"));
		}

		[Fact]
		public void FaceTapLocksClearHalfASecondAfterTheLastTap()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			var g = Global;
			TapTop(p, p.Blocks[0], 0.1f);
			Assert.True(g.noDel && g.noPlay && g.noColSel && g.noHelp && g.noSave && g.noMenu);
			TapButton(p, "MenuButton", 0.1f);
			Assert.Equal("Test", p.Level);
			p.Wait(0.5f);
			Assert.False(g.noDel || g.noPlay || g.noColSel || g.noHelp || g.noSave || g.noMenu);
			Assert.Equal(new[] { "Cube at (0.0, -0.5, 0.0) colour (0.08, 0.72)", "Cube at (0.0, 0.5, 0.0) colour (0.08, 0.72)" }, Blocks(p));
			TapButton(p, "MenuButton");
			Assert.Equal("Menu", p.Level);
		}

		[Fact]
		public void TappingTheBuyPanelLocksTheWindows()
		{
			Prefs(() => PlayerPrefsX.SetBool("12TutorialDone", true));
			var p = Open(12);
			TapButton(p, "UnlockPanel");
			var g = Global;
			Assert.True(g.noMenuWindow && g.noSaveWindow && g.noHelpWindow && g.noWindow && g.sideTouched);
			TapButton(p, "HelpButton");
			Assert.Null(GameObject.Find("Help Screen"));
			TapButton(p, "MenuButton");
			Assert.Equal("Test", p.Level);
		}
	}
}
