/*
 * Drives the in-game heads-up display. Init must be called with the game's Init object; it finds
 * the clock and four bonus buttons by name, sizes the clock from the letter count and wires each
 * button's click action. Solve and hint act only on letters that still have a Drag component, and
 * the timer bonus pauses the clock through a coroutine. Update rewrites the star labels every
 * frame from Stats.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour {
	public Init global;
	public Clock clock;
	public Bonus solve;
	public Bonus hint;
	public Bonus timer;
	public Bonus money;
	public BonusClock big_bonus_time;
	public BonusClock big_bonus_hint;

	public UILabel lbl_record;
	public UILabel lbl_stars;

	public void RefreshInfos() {
		solve.UpdateSprites();
		hint.UpdateSprites();
		timer.UpdateSprites();
		money.UpdateSprites();
	}

	public void Init(Init global) {
		this.global = global;
		GameObject game = Automata.Get().ingame;
		Init o = SuckLess.FindFirst<Init>(game);
		big_bonus_time = SuckLess.FindFirst<BonusClock>(game, "Bonus Clock: Timer");
		big_bonus_hint = SuckLess.FindFirst<BonusClock>(game, "Bonus Clock: Hint");
		lbl_record = SuckLess.FindFirst<UILabel>(gameObject, "Label Record");
		lbl_stars = SuckLess.FindFirst<UILabel>(gameObject, "Label Stars");

		clock = SuckLess.FindFirst<Clock>(gameObject);
		// initialized is cleared so clock.Init sets up again with a maximum of 10 per letter, for
		// example 60 for six letters.
		clock.initialized = false;
		clock.maximum = 10 * o.gs.Length;
		clock.Init();

		// SHOP MONEY
		money = SuckLess.FindFirst<Bonus>(gameObject, "Shop");
		money.gameObject.AddSingle<FunButton>().NoSound().run = () => {
			// Inactive buttons do nothing; otherwise both the global timer and the HUD clock are
			// paused while the Shop popup shows.
			if (money.Inactive()) return;
			D.track("HUD/Shop");
			Sounds.I.Button1.P();
			MyTime.timer.Pause();
			Automata a = Automata.Get();
			a.ShowPopup("Shop");
			a.hud.Get<HUD>().Pause();
		};

		// PAUSE
		SuckLess.Get(gameObject, "Back").AddSingle<FunButton>().run = () => {
			D.track("HUD/Pause");
			Automata.Get().OnBack();
		};


		// AUTOSOLVE
		solve = SuckLess.FindFirst<Bonus>(gameObject, "Solve");
		// NoSound clears has_sound and WithSound only sets the clip, so the button stays silent
		// and the handler plays the bonus sound only when Use succeeds.
		solve.gameObject.AddSingle<FunButton>().NoSound().WithSound(Sounds.I.Bonus).run = () => {
			if (!solve.Use()) return;
			D.track("HUD/UseBonus/Solve");
			Sounds.I.Bonus.P();
			DropZone drop = global.dropZone.Get<DropZone>();
			foreach (Letter g in global.gs)
				if(g.gameObject.Get<Drag>() != null) g.gameObject.Add<AutoSolve>().Init(drop, global.gs);
		};


		// HINT
		hint = SuckLess.FindFirst<Bonus>(gameObject, "Hint");
		hint.gameObject.AddSingle<FunButton>().NoSound().run = () => {
			if (!hint.Use()) return;
			D.track("HUD/UseBonus/Hint");
			Sounds.I.Bonus.P();
			big_bonus_hint.Use(10f);
			DropZone drop = global.dropZone.Get<DropZone>();
			foreach (Letter g in global.gs)
				if(g.gameObject.Get<Drag>() != null) g.gameObject.Add<ShowHints>().Init(drop);
		};

		// TIMER
		timer = SuckLess.FindFirst<Bonus>(gameObject, "Timer");
		timer.gameObject.AddSingle<FunButton>().NoSound().run = () => {
			if (!timer.Use()) return;
			D.track("HUD/UseBonus/Timer");
			Sounds.I.Bonus.P();
			big_bonus_time.Use(40f);
			StartCoroutine(DoTimeStop());
		};
	}

	/// <summary>
	/// Pauses the HUD clock for 40 seconds of Time.time, ending early once the end-game stage is
	/// current, then resumes the clock and clears the shared active-bonus flag.
	/// </summary>
	IEnumerator DoTimeStop() {
		Blink blink = SuckLess.Add<Blink>(clock.elapsing);
		blink.scale = 40;
		blink.min_alpha = 0.35f;
		blink.steps = 30;
		clock.timer.Pause();
		float start = Time.time;
		while (Time.time - start < 40 && Automata.I.current != Automata.I.endgame)
			yield return 0;
		clock.timer.Continue();
		Bonus.active_bonus = false;
	}


	public void Update() {
		// Looks the labels up by name each frame, showing accumulated stars as the record and the
		// current run's stars beside it.
		UILabel lbl_record = SuckLess.RecChild(gameObject, "Infos").Get<UILabel>("Label Record");
		lbl_record.text = ""+Stats.I.accumulated_stars.v;
		UILabel lbl_stars = SuckLess.RecChild(gameObject, "Infos").Get<UILabel>("Label Stars");
		lbl_stars.text = ""+Stats.I.current_completed_stars;
	}

	public void Pause() {
		clock.timer.Pause();
	}

	public void OnEnter() {
	}

	public void OnLeave() {
	}
}
