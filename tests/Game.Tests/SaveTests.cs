using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Saving a build to a slot with its thumbnail, the timed autosave, going back to the menu (the
	/// Menu button and Escape) and the background mood, from the start, at the points of README's
	/// layout of level "Test": Save (993, 614), Playback (993, 518), Share (993, 326), Menu (51, 722),
	/// Skip (100, 650), bg0..bg5 (686 + 46 n, 722); the top of the sample's tallest block (512, 592).
	/// </summary>
	public class SaveTests : Run
	{
		static readonly string[] Moods = { "Day", "Evening", "Night", "BlackWhite", "Fog", "Rain" };

		/// <summary>From the start; with prefs, a first run makes the sample slots, the prefs change as an earlier run left them, and the game starts again.</summary>
		Player Launch(Action prefs = null)
		{
			var p = Start();
			p.Wait(4.5f);
			if (prefs == null) return p;
			prefs();
			PlayerPrefs.Save();
			p = Start();
			p.Wait(4.5f);
			return p;
		}

		/// <summary>A build of slot 3's sample saved in slot n by an earlier run (the keys SaveGame writes).</summary>
		static void Saved(int n)
		{
			foreach (var k in new[] { " Positions", " Colors", " Rotations", " Type", " Pattern", " High Point", " Low Point", " On Stairs" })
				PlayerPrefs.SetString(n + k, PlayerPrefs.GetString("3" + k));
			PlayerPrefs.SetInt(n + " Cube Count", PlayerPrefs.GetInt("3 Cube Count"));
			PlayerPrefsX.SetBool(n + "TutorialDone", true);
			PlayerPrefsX.SetBool(n + "SlotSaved", true);
		}

		static Transform Slot(string n) => GameObject.FindWithTag("MenuSlots").transform.Find(n);

		/// <summary>Drags the carousel until the slot is on screen, then taps it.</summary>
		static void Open(Player p, string n, float after = 1.5f)
		{
			for (int i = 0; i < 20 && Camera.main.WorldToScreenPoint(Slot(n).position).x > 900; i++) p.Drag(900, 650, 100, 650);
			Vector3 s = Camera.main.WorldToScreenPoint(Slot(n).position);
			p.Tap(s.x, s.y, after);
			Assert.Equal("Test", p.Level);
		}

		/// <summary>Opens slot 3 from the menu and skips its tutorial.</summary>
		static void OpenSample(Player p)
		{
			Open(p, "3", 1);
			p.Tap(100, 650, 1);
		}

		static int Count(int slot) => PlayerPrefs.GetInt(slot + " Cube Count");
		bool Thumbnail(string file) => File.Exists(Path.Combine(Data, file)) && new Texture2D(2, 2).LoadImage(File.ReadAllBytes(Path.Combine(Data, file)));
		static int ThumbnailWidth(string slot) => Slot(slot).Find("saveSpr").GetComponent<SpriteRenderer>().sprite.texture.width;

		[Fact]
		public void SaveWritesTheBuildAndThumbnailToSlotNineAndTheMenuShowsAndReopensIt()
		{
			var p = Launch();
			OpenSample(p);
			p.Tap(512, 592, 1);
			p.Drag(300, 250, 500, 250); // turns the build
			p.Tap(993, 614, 1);
			Assert.Contains("SaveThumbnail", p.Shown); // the thumbnail flies to the Menu button
			p.Wait(3);
			Assert.DoesNotContain("SaveThumbnail", p.Shown);
			Assert.Equal(0, GameObject.FindWithTag("Build").transform.rotation.y, 2); // turned to face the camera
			Assert.Equal(4, Camera.main.orthographicSize);
			string[] built = Blocks(p);
			Assert.True(Thumbnail("saveSlot9.jpg"));
			Assert.Equal(5, Count(9));
			Assert.Equal(3, PlayerPrefs.GetInt("Current Slot"));

			p.Tap(51, 722, 1);
			Assert.Equal("Menu", p.Level);
			Assert.Equal(Screen.width / 3, ThumbnailWidth("9"));
			Open(p, "9");
			Assert.Equal(built, Blocks(p));
		}

		[Fact]
		public void TheTimedAutosaveWritesSlotEightEachMinuteAndASlotAboveEightThenSavesInPlace()
		{
			var p = Launch(() => Saved(9));
			Open(p, "9");
			p.Tap(512, 592, 1);
			p.Wait(55); // a minute after the level opened
			Assert.False(File.Exists(Path.Combine(Data, "autosaveSlot.jpg")));
			p.Wait(6);
			Assert.True(Thumbnail("autosaveSlot.jpg"));
			Assert.Equal(5, Count(8));
			Assert.Equal(1, PlayerPrefs.GetInt("autosaveCount"));
			Assert.Equal(4, Count(9));

			p.Tap(993, 614, 4);
			Assert.Equal(5, Count(9));
			Assert.Equal(9, PlayerPrefs.GetInt("UsedSlots"));
			Assert.Equal(9, PlayerPrefs.GetInt("Current Slot"));
			p.Tap(51, 722, 1);
			Assert.Equal(Screen.width / 3, ThumbnailWidth("8"));
		}

		[Fact]
		public void SaveIsRefusedInTheTutorialInPlaybackAndWhileTheParentalGateIsOpen()
		{
			var p = Launch(() => PlayerPrefsX.SetBool("IAP", true));
			Open(p, "3", 1);
			p.Tap(993, 614, 4); // in the tutorial
			p.Tap(100, 650, 1);
			p.Tap(993, 518, 0.1f); // playback
			p.Tap(993, 614, 4);
			p.Tap(200, 600, 1); // ends playback
			p.Tap(993, 326, 0.1f); // share asks for the gate
			Assert.True(GameObject.Find("ParentalControlManager").GetComponent<ParentalControlManager>().OpenedParentalControl);
			p.Tap(993, 614, 4);
			Assert.False(PlayerPrefsX.GetBool("9SlotSaved"));
			Assert.DoesNotContain(p.Files, f => f.StartsWith("saveSlot"));

			p.Tap(993, 614, 4);
			Assert.True(PlayerPrefsX.GetBool("9SlotSaved"));
		}

		/// <summary>
		/// Where a save from a slot lands, with slots 9..UsedSlots saved but one left free: a slot
		/// above 8 in place; otherwise the first slot from 9 not saved, else a new slot, else (all
		/// MaxSlots used) the rotating overwrite at (MaxSlots + OverShoot) % MaxSlots, which moves
		/// OverShoot on.
		/// </summary>
		[Theory]
		[InlineData("10", 10, 0, 10, 10)] // in place
		[InlineData("3", 11, 10, 10, 11)] // first free
		[InlineData("3", 10, 0, 11, 11)] // new
		[InlineData("3", 100, 0, 12, 100)] // overwrite when full
		public void SlotChoice(string open, int used, int free, int expected, int usedAfter)
		{
			var p = Launch(() =>
			{
				PlayerPrefs.SetInt("UsedSlots", used);
				PlayerPrefsX.SetBool("3TutorialDone", true);
				foreach (int n in Enumerable.Range(9, used - 8).Where(n => n != free)) Saved(n);
				PlayerPrefs.SetInt("OverShoot", 12);
			});
			Open(p, open);
			p.Tap(512, 592, 1);
			p.Tap(993, 614, 4);
			Assert.Equal(5, Count(expected));
			Assert.True(Thumbnail("saveSlot" + expected + ".jpg"));
			Assert.Equal(usedAfter, PlayerPrefs.GetInt("UsedSlots"));
			Assert.Equal(used == 100 ? 13 : 12, PlayerPrefs.GetInt("OverShoot"));
			Assert.Equal(int.Parse(open), PlayerPrefs.GetInt("Current Slot"));
		}

		[Fact]
		public void TheMenuButtonKeepsTheBuildInSlotMinusOneAndOpensTheMenuOnTheSavedSlotsPage()
		{
			var p = Launch();
			OpenSample(p);
			p.Tap(993, 614, 4); // saved in slot 9
			p.Tap(512, 592, 1);
			p.Tap(51, 722, 1);
			Assert.Equal("Menu", p.Level);
			Assert.Equal(5, Count(-1));
			Assert.Contains("extraautosave", p.Shown);
			Assert.Equal(2, PlayerPrefs.GetInt("SnapPageNum")); // slot 9 is on the second page of six
			Assert.Equal(3, PlayerPrefs.GetInt("Current Slot"));
		}

		[Fact]
		public void EscapeInTheBuildKeepsItInSlotMinusOneAndGoesToTheMenuWhereEscapeQuits()
		{
			var p = Launch(() => Saved(9));
			Open(p, "9");
			p.Tap(512, 592, 1);
			Input.SetKey(KeyCode.Escape, true); // held for a few frames
			p.Wait(0.2f);
			Input.SetKey(KeyCode.Escape, false);
			p.Wait(1);
			Assert.Equal("Menu", p.Level);
			Assert.Equal(5, Count(-1));
			Assert.Equal(4, Count(9));
			Assert.Equal(9, PlayerPrefs.GetInt("Current Slot"));
			Assert.False(Application.QuitCalled);
			p.Key(KeyCode.Escape);
			Assert.True(Application.QuitCalled);
		}

		[Fact]
		public void EachMoodButtonSetsTheMoodAndTheSlotKeepsIt()
		{
			var p = Launch();
			OpenSample(p);
			var bg = GameObject.Find("Background").GetComponent<GUITexture>();
			var light = GameObject.Find("Light").GetComponent<Light>();
			var rain = GameObject.Find("Rain").GetComponent<ParticleSystem>();
			Assert.Equal("Evening", bg.texture.name);
			for (int i = 0; i < 6; i++)
			{
				p.Tap(686 + 46 * i, 722);
				Assert.Equal(Moods[i], bg.texture.name);
				Assert.Equal(i == 5, rain.enableEmission);
				Assert.Equal(i == 3 ? 1 : i == 4 ? 2 : 0, Shader.GetGlobalInt("_BlackOrWhite"));
				Assert.Equal(i == 1 ? LightShadows.Hard : LightShadows.None, light.shadows);
			}
			Assert.Equal(0.3f, light.intensity);
			p.Tap(686 + 46 * 2, 722); // night
			p.Tap(993, 614, 4);
			Assert.Equal(2, PlayerPrefs.GetInt("9 Bg"));
			p.Tap(686, 722); // day, not saved
			p.Tap(51, 722, 1);
			Open(p, "9");
			Assert.Equal("Night", GameObject.Find("Background").GetComponent<GUITexture>().texture.name);
			Assert.Equal(new Color(0.21f, 0.4f, 1f), GameObject.Find("Light").GetComponent<Light>().color);
		}
	}
}
