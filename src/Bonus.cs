/*
 * Counts one kind of bonus, stored under the key "bonus " plus its name, and shows the count with
 * sprites and a label. Use spends one charge and sets a flag shared by every Bonus; while that
 * flag is set, no bonus can be used. Add, OnPress and CloudLoad change the count or the sprite
 * names and then call UpdateSprites to redraw.
 */
using UnityEngine;
using System;
using System.IO;

public class Bonus : MonoBehaviour {
	public string bonus_name;
	public int initial_quantity = 2;
	private Color color_off = SuckLess.Color(0xFF1D9100);
	private Color color_empty = SuckLess.Color(0xFF89D800);
	public string bg_on, bg_off, bg_empty, bg_lbl_on, bg_lbl_off, bg_lbl_empty;
	public Persistant<int> quantity;
	private UISprite bg;
	private UILabel lbl;
	private UISprite bg_lbl;
	public static bool active_bonus = false;

	// Use this for initialization
	private void Start () {
        // Overrides any inspector value: 2 charges, or 10 for the bonus named Shop.
        initial_quantity = 2;
        if (bonus_name == "Shop") initial_quantity = 10;
        quantity = new Persistant_int("bonus " + bonus_name, initial_quantity);
		bg = SuckLess.Child<UISprite>(this, "BG");
		lbl = SuckLess.Child<UILabel>(this, "Label");
		bg_lbl = SuckLess.Child<UISprite>(this, "BG Label");
		UpdateSprites();
	}

	/// <summary>
	/// A bonus is unusable once the game has ended or when its object is off the HUD layer.
	/// </summary>
	public bool Inactive() { return Automata.I.EndGame.is_endgame || gameObject.layer != LayerMask.NameToLayer("HUD"); }

	public bool Use() {
		if (Inactive()) return false;
		if (active_bonus) return false;
		if (quantity.v == 0) return false;
		quantity.v--;
		active_bonus = true;
		Stats.I.UseBonus();
		UpdateSprites();
		return true;
	}

	public void Add(int c) {
		quantity.v += c;
		UpdateSprites();
	}

	public void UpdateSprites() {
		int c = quantity.v;
		lbl.text = "" + c;
		bool a = c > 0;
		// A positive count shows the off sprites; OnPress swaps the names, so the pressed look
		// comes from bg_on.
		bg.spriteName = a ? bg_off : bg_empty;
		bg_lbl.spriteName = a ? bg_lbl_off : bg_lbl_empty;
		lbl.color = a ? color_off : color_empty;
	}

	private void Update() {
        Vector2 pad = new Vector2(8, 3);
        Vector2 left = new Vector2(8, 3);
        if (bonus_name == "Shop") {
            pad = new Vector2(25, 3);
        }
		// Sizes the label background to the text plus padding: a 40x20 label gives 56x26, or 73x26
		// for Shop.
		bg_lbl.transform.localScale = SuckLess.LabelSize(lbl) + pad + left;
		bg_lbl.transform.localPosition = lbl.transform.localPosition - SuckLess.InvY(pad);
	}

	public void OnPress(bool pressed) {
		if (Inactive()) return;
		// Each press event swaps the pair, so a press followed by a release restores the original
		// names.
		Swap(ref bg_on, ref bg_off);
		Swap(ref bg_lbl_on, ref bg_lbl_off);
		UpdateSprites();
	}

	private void Swap(ref Color a, ref Color b) { Color c = a; a = b; b = c; }
	private void Swap(ref string a, ref string b) { string c = a; a = b; b = c; }

	public void CloudSave(BinaryWriter s) {
		s.Write(quantity.v);
	}

	public void CloudLoad(BinaryReader s) {
		// Keeps the larger of the local and cloud counts, so 3 local and 5 saved gives 5. It reads
		// one Int32, matching what CloudSave writes.
		quantity.v = Math.Max(quantity.v, s.ReadInt32());
		UpdateSprites();
	}
}
