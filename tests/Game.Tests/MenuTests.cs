/*
 * Drives the Menu level through the host Player. Each test starts the game from the splash or
 * straight into Menu, waits for it to settle, then reads PlayerPrefs, the carousel under the
 * MenuSlots tag, and which sprites are enabled. The Menu helper can rewrite saved prefs between
 * two launches, so the second launch reads them as an earlier run left them. Carousel position is
 * judged by Centred, and taps go to a slot's world position converted to screen pixels. The tests
 * cover first-run sample slots, legacy import, parsing that does not depend on culture, dragging
 * and snapping, deleting, help, and the swipe gate.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : Run
	{
		/// <summary>
		/// Looks a slot up by its child name, which is the slot number as text.
		/// </summary>
		static GameObject Slot(string n) => GameObject.FindWithTag("MenuSlots").transform.Find(n).gameObject;
		/// <summary>
		/// The centred slot is the child whose world x is nearest zero. OrderBy is stable, so on a
		/// tie the earlier child wins.
		/// </summary>
		static string Centred => GameObject.FindWithTag("MenuSlots").transform.Cast<Transform>().OrderBy(t => Mathf.Abs(t.position.x)).First().name;
		/// <summary>
		/// Visibility is read only from the SpriteRenderer's enabled flag.
		/// </summary>
		static bool Shows(GameObject g) => g.GetComponent<SpriteRenderer>().enabled;
		/// <summary>
		/// The main camera maps the object's world position to screen pixels, so the tap lands on
		/// it wherever the strip has scrolled.
		/// </summary>
		static void Tap(Player p, GameObject g) { var s = Camera.main.WorldToScreenPoint(g.transform.position); p.Tap(s.x, s.y); }

		/// <summary>Opens the menu once (the first run), then, if asked, changes the saved prefs and opens it again.</summary>
		Player Menu(Action prefs = null)
		{
			var p = Start("Menu");
			p.Wait(1);
			// With no prefs to change, the first launch is returned as it is. Otherwise the edits
			// come after that launch has written its own prefs, so the second launch reads the
			// edited values.
			if (prefs == null) return p;
			prefs();
			PlayerPrefs.Save();
			p = Start("Menu");
			p.Wait(1);
			return p;
		}

		[Fact]
		public void FirstRunWritesTheSampleSlotsAndImportsOldSaves()
		{
			Application.persistentDataPath = Data;
			// An old-format save in slot 1 with three cubes and three positions but only two
			// colour names.
			PlayerPrefs.SetInt("1 Cube Count", 3);
			PlayerPrefsX.SetVector3Array("1 Positions", new[] { Vector3.zero, Vector3.up, Vector3.right });
			PlayerPrefsX.SetStringArray("1 Colors", new[] { "Red", "Blue" }); // one colour short
			PlayerPrefs.Save();
			var p = Start();
			p.Wait(4.5f);
			Assert.Equal("Menu", p.Level);
			Assert.True(PlayerPrefsX.GetBool("Generation Done"));
			// Slot i's sample comes from files[i - 1]. Its cube count is the file's line count
			// minus four; for example, a 9-line file gives 5 cubes.
			string[] files = { "newText", "model1", "model2", "model3", "model4", "model5", "model6" };
			for (int i = 1; i <= 7; i++)
			{
				Assert.True(PlayerPrefsX.GetBool(i + "SlotSaved"));
				Assert.Equal(File.ReadAllLines(Path.Combine(Resources.Folder, files[i - 1] + ".txt")).Length - 4, PlayerPrefs.GetInt(i + " Cube Count"));
			}
			// The legacy save lands in slot 9, after the seven samples and autosave slot 8. It
			// keeps its 3 cubes, and its colours come back as 3 Vector2 entries although only 2
			// names were stored.
			Assert.Equal(3, PlayerPrefs.GetInt("9 Cube Count"));
			Assert.Equal(3, PlayerPrefsX.GetVector2Array("9 Colors").Length);
			Assert.True(PlayerPrefsX.GetBool("9legacy"));
			Assert.False(PlayerPrefsX.GetBool("8legacy")); // slot 8 is the autosave's
			Assert.Equal(10, PlayerPrefs.GetInt("UsedSlots"));
			Assert.Equal(100, PlayerPrefs.GetInt("MaxSlots"));
			Assert.Equal(1, PlayerPrefs.GetInt("SnapPageNum"));

			// A later launch must not regenerate the samples, so slot 3's changed count of 99 has
			// to survive.
			PlayerPrefs.SetInt("3 Cube Count", 99);
			PlayerPrefs.Save();
			Start("Menu").Wait(1);
			Assert.Equal(99, PlayerPrefs.GetInt("3 Cube Count"));
		}

		[Fact]
		public void UnderACommaCultureTheSampleSlotsKeepTheirNumbers()
		{
			var p = Start();
			var culture = CultureInfo.CurrentCulture;
			// The culture is switched only while the splash writes the samples. It is restored in
			// finally, so a failing wait cannot leave later tests running under a decimal-comma
			// culture.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try { p.Wait(4.5f); }
			finally { CultureInfo.CurrentCulture = culture; }
			// Slot 1's first colour must still read as (0.09, 0.77), and all seven sample slots
			// must be saved.
			Assert.Equal(new Vector2(0.09f, 0.77f), PlayerPrefsX.GetVector2Array("1 Colors")[0]);
			Assert.Equal(7, Enumerable.Range(1, 7).Count(i => PlayerPrefsX.GetBool(i + "SlotSaved")));
		}

		[Fact]
		public void CarouselOpensOnTheLastPageShowsThumbnailsDragsAndSnaps()
		{
			// The second launch sees ten used slots, slot 10 saved, page 2 remembered, and an 8x8
			// red JPEG as slot 10's thumbnail.
			var p = Menu(() =>
			{
				PlayerPrefs.SetInt("UsedSlots", 10);
				PlayerPrefsX.SetBool("10SlotSaved", true);
				PlayerPrefs.SetInt("SnapPageNum", 2);
				var red = new Texture2D(8, 8);
				red.SetPixels(Enumerable.Repeat(Color.red, 64).ToArray());
				File.WriteAllBytes(Path.Combine(Data, "saveSlot10.jpg"), red.EncodeToJPG());
			});
			Assert.Equal("7", Centred);
			var thumb = Slot("10").transform.Find("saveSpr").GetComponent<SpriteRenderer>();
			Assert.True(thumb.enabled);
			Color c = thumb.sprite.texture.GetPixel(4, 4);
			// The loose thresholds allow for JPEG compression shifting the red pixel.
			Assert.True(c.r > 0.9f && c.g < 0.1f && c.b < 0.1f);

			// A 400 px leftward drag moves one slot on, from 7 to 8. Tapping the page dot then
			// returns to page 1, where slot 1 is centred.
			p.Drag(700, 650, 300, 650);
			Assert.Equal("8", Centred);
			p.Tap(512, 31); // the page dot
			Assert.Equal("1", Centred);
		}

		[Fact]
		public void ADragPastTheLastSlotHoldsTheStripWithinHalfAUnitOfIt()
		{
			var p = Menu(() => PlayerPrefs.SetInt("SnapPageNum", 2));
			var strip = GameObject.FindWithTag("MenuSlots").transform;
			// The strip's x with slot 9 centred is two snap increments left of its x with slot 7
			// centred.
			float last = strip.position.x - 2 * GameObject.FindWithTag("MenuBg").GetComponent<MoveMenu>().snapInc; // slot 9, two on from 7
			// Holds the button while moving from x 900 down to 100 in 80 px steps, one frame per
			// step, then keeps holding still for half a second.
			for (int x = 900; x >= 100; x -= 80) { Input.SetMouse(new Vector3(x, 650, 0), true); p.Frame(); }
			p.Wait(0.5f); // held still
			Assert.True(strip.position.x > last - 0.5f, strip.position.x + " past " + last);
			Input.SetMouse(new Vector3(100, 650, 0), false);
			p.Wait(0.5f);
			// Releasing the button snaps the strip onto slot 9.
			Assert.Equal("9", Centred);
		}

		[Fact]
		public void ADragStartedOnASlotMovesTheStripBackAndOpensNothing()
		{
			var p = Menu();
			// Each 600 px drag at y 384 starts on a slot and moves the strip two slots. The
			// rightward drag back must leave the level as Menu, so no slot is opened.
			p.Drag(800, 384, 200, 384);
			p.Drag(800, 384, 200, 384);
			Assert.Equal("5", Centred);
			p.Drag(300, 384, 900, 384);
			Assert.Equal("Menu", p.Level);
			Assert.Equal("3", Centred);
		}

		[Fact]
		public void TappingSlot3OpensItInTheBuildScene()
		{
			var p = Menu();
			Tap(p, Slot("3"));
			// The tap records slot 3 as Current Slot before the Test level loads.
			Assert.Equal(3, PlayerPrefs.GetInt("Current Slot"));
			Assert.Equal("Test", p.Level);
		}

		[Fact]
		public void DeletingASlotAsksFirstAndCancelKeepsIt()
		{
			// Slot 9 is marked saved and page 2 is remembered, so slot 9's delete cross is on
			// screen.
			var p = Menu(() => { PlayerPrefsX.SetBool("9SlotSaved", true); PlayerPrefs.SetInt("SnapPageNum", 2); });
			var x = Slot("9").transform.Find("sCircled_X").gameObject;
			var panel = GameObject.Find("panel");
			Assert.True(Shows(x));
			Tap(p, x);
			p.Wait(0.5f);
			Assert.True(Shows(panel));
			// Cancel hides the panel and leaves the slot saved with its cross still showing.
			Tap(p, GameObject.Find("cancel"));
			Assert.False(Shows(panel));
			Assert.True(PlayerPrefsX.GetBool("9SlotSaved"));
			Assert.True(Shows(x));

			Tap(p, x);
			p.Wait(0.5f);
			// Confirming clears the saved flag, hides the cross, and puts the plain outline sprite
			// back on the slot.
			Tap(p, GameObject.Find("confirm"));
			p.Wait(0.5f);
			Assert.False(PlayerPrefsX.GetBool("9SlotSaved"));
			Assert.False(Shows(x));
			Assert.Equal("Plain_Thumbnail_outline", Slot("9").GetComponent<SpriteRenderer>().sprite.name);
		}

		[Fact]
		public void HelpCardSlidesUpAndBack()
		{
			var p = Menu();
			var card = GameObject.FindWithTag("helpCard");
			// The help button raises the card to y 0. The next tap anywhere drops it below -5, and
			// only then does menuHelp count as shown.
			p.Tap(952, 77);
			Assert.Equal(0, card.transform.position.y, 3);
			Assert.DoesNotContain("menuHelp", p.Shown);
			p.Tap(512, 384);
			Assert.True(card.transform.position.y < -5);
			Assert.Contains("menuHelp", p.Shown);
		}

		/// <summary>
		/// Exactly one of the four gates must show; Single throws otherwise.
		/// </summary>
		static GameObject ShownGate() => new[] { "0g", "1g", "2g", "3g" }.Select(GameObject.Find).Single(Shows);

		/// <summary>A two-finger swipe through the screen centre along the gate's direction (or against it), a share of 500 x 400 px long.</summary>
		static void Swipe(Player p, GameObject gate, float share)
		{
			// The gate's first digit picks the direction, and share scales it, going negative to
			// swipe against it. For example, gate 1g with share 0.3 gives d = (-0.3, 0), a swipe
			// at y 384 from x 587 to 437.
			var d = new[] { new Vector2(0, -1), new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1) }[gate.name[0] - '0'] * share;
			p.Swipe2(512 - d.x * 250, 384 - d.y * 200, 512 + d.x * 250, 384 + d.y * 200);
		}

		[Fact]
		public void ReviewOpensOnlyAfterTheRightSwipe()
		{
			var p = Menu();
			p.Tap(952, 691); // review
			var gate = ShownGate();
			// A backward swipe and a 30% swipe must open nothing; only the full swipe opens the
			// store link, once, and hides the gate.
			Swipe(p, gate, -1);
			Swipe(p, gate, 0.3f);
			Assert.Empty(Application.OpenedUrls);
			Swipe(p, gate, 1);
			Assert.Equal(new[] { "market://details?id=com.examplestudio.exampleapp" }, Application.OpenedUrls);
			Assert.False(Shows(gate));
		}

		[Fact]
		public void ClosingTheGateOpensNothing()
		{
			var p = Menu();
			p.Tap(840, 691); // contact
			var gate = ShownGate();
			// Once CloseGate has hidden the gate, even a correct swipe must open nothing.
			Tap(p, gate.transform.Find("CloseGate").gameObject);
			Assert.False(Shows(gate));
			Swipe(p, gate, 1);
			Assert.Empty(Application.OpenedUrls);
		}
	}
}
