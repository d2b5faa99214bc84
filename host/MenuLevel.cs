using UnityEngine;

namespace Host
{
	public static partial class Levels
	{
		/// <summary>
		/// Level "Menu": the save-slot carousel and its buttons. The orthographic camera looks along +z
		/// from z = -10, so a smaller z is nearer and takes the tap: gate close box (-6), gateArmor (-4),
		/// deleteBox (-1), slots, their X, dots and the raised help card (0), armor (1), smallarmor (2),
		/// MenuBg (3). GUITextures (the review, contact and help buttons, the loading cover) are hit first.
		/// </summary>
		static string BuildMenu()
		{
			MainCamera(5, new Vector3(0, 0, -10));
			Add<TextureDB>(Make("TextureDB", "allTextures"));

			var gen = Add<GenerateModelSet>(Make("GenerateModelSet"));
			TextAsset Text(string n) => Resources.Load<TextAsset>(n);
			gen.newText = Text("newText");
			gen.model1 = Text("model1"); gen.model2 = Text("model2"); gen.model3 = Text("model3");
			gen.model4 = Text("model4"); gen.model5 = Text("model5"); gen.model6 = Text("model6");
			Add<AutoSaveCountSetup>(Make("AutoSaveCountSetup"));

			// The background sprite is about 20 x 15 units; armor, gateArmor and the cover take its collider size.
			Add<MoveMenu>(SpriteObj("MenuBg", "MenuBg", null, Spr(4, 3, 4 / 20.48f), new Vector3(0, 0, 3), true, true));
			Add<BoxCollider>(Make("smallarmor", "smallarmor")).transform.position = new Vector3(0, 0, 2);
			Collider(Make("armor", "armor"), 1);
			Collider(Make("gateArmor", "gateArmor"), -4);
			var cover = GuiButton("coverup", "coverup", 0.5f, 0.5f, 1, 1, -1);
			Add<BoxCollider>(cover);

			var slots = Make("MenuSlots", "MenuSlots");
			var frame = Resources.Load<Sprite>("Plain_Thumbnail_outline");
			for (int i = 1; i <= 7; i++)
			{
				var s = SpriteObj(i.ToString(), null, slots.transform, frame, Vector3.zero, true, false);
				Add<MenuSlotUnitCube>(s);
			}
			Add<DotManager>(Make("dots", "dots"));
			var auto = SpriteObj("extraautosave", "extraautosave", null, Spr(4, 4, 4), Vector3.zero, false, false);
			Add<MenuSlotModel1>(auto);

			// Confirm panel: a sortingOrder 0 backdrop, buttons at sortingOrder 1 (colliders on once it has grown).
			var del = Make("deleteBox", "deleteBox");
			del.transform.position = new Vector3(0, 0, -1);
			Add<saveSlotDeleter>(del);
			SpriteObj("panel", null, del.transform, Spr(4, 3, 1), Vector3.zero, false);
			var ok = SpriteObj("confirm", null, del.transform, Spr(4, 4, 4), new Vector3(-1, -0.8f, 0), false, false);
			Add<SlotDeleteConfirm>(ok).GetComponent<SpriteRenderer>().sortingOrder = 1;
			var no = SpriteObj("cancel", null, del.transform, Spr(4, 4, 4), new Vector3(1, -0.8f, 0), false, false);
			Add<slotDeleteCancel>(no).GetComponent<SpriteRenderer>().sortingOrder = 1;

			Add<helpMenuManager>(SpriteObj("helpCard", "helpCard", null, Spr(4, 3, 1), Vector3.zero, true, false));
			Add<helpcard>(GuiButton("menuHelp", "menuHelp", 0.93f, 0.1f, 0.08f, 0.08f, -2));
			Add<SendToReview>(GuiButton("review", "review", 0.93f, 0.9f, 0.1f, 0.1f, -2));
			Add<SendToContact>(GuiButton("contact", "contact", 0.82f, 0.9f, 0.08f, 0.08f, -2));

			var global = Make("menuglobal", "menuglobal");
			Add<ManageUiMenu>(global);
			Add<ParentalGateActivate>(global);
			var gates = Make("gates", "gates");
			foreach (var g in new[] { "0g", "1g", "2g", "3g" })
				SpriteObj(g, null, gates.transform, Spr(4, 3, 1), new Vector3(0, 0, -5), false);
			return "Menu";
		}

		static Sprite Spr(int w, int h, float pixelsPerUnit) =>
			Sprite.Create(Blank(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), pixelsPerUnit);

		/// <summary>A sprite object at a local position; with a box collider fitted to the sprite, on or off.</summary>
		static GameObject SpriteObj(string name, string tag, Transform parent, Sprite s, Vector3 pos, bool shown, bool? collider = null)
		{
			var g = Make(name, tag, parent);
			g.transform.localPosition = pos;
			var r = Add<SpriteRenderer>(g);
			r.sprite = s; r.enabled = shown;
			if (collider.HasValue) Add<BoxCollider>(g).enabled = collider.Value;
			return g;
		}

		static void Collider(GameObject g, float z)
		{
			g.transform.position = new Vector3(0, 0, z);
			Add<BoxCollider>(g).enabled = false;
		}
	}
}
