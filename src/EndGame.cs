/*
 * Fills the end-of-round panel. Start looks up the labels, stars and buttons by name and readies a
 * slide-in animation, so it must have run before Init. Init reads the HUD clock to choose between
 * a time-over screen and a win screen with zero to three stars. It then records the result in
 * Stats, awards money and refreshes the labels from the updated stats. Next and OnBack restart the
 * InGame stage, while Exit returns to Home.
 */
using UnityEngine;

public class EndGame : MonoBehaviour {
	public GameObject next;
	public GameObject exit;
	public UILabel title;

	public EndGameStar[] stars;
	public UILabel money;
	public UILabel words_record;
	public UILabel stars_record;
	public UILabel words_in_a_row;
	public UILabel stars_in_a_row;

	public GameObject end_game;
	public UILabel total_time;
	public UILabel total_words;
	public UILabel record_time;
	public UILabel record_words;

	public bool is_endgame = false;
	bool is_timeover = false;

	void Start () {
		GameObject panel = SuckLess.RecChild(gameObject, "Panel");
		exit = SuckLess.Get(gameObject, "Exit");
		next = SuckLess.Get(gameObject, "Next");
		title = SuckLess.Get<UILabel>(SuckLess.Get(gameObject, "Title"), "Label");
		money = SuckLess.FindFirst<UILabel>(gameObject, "Money");
		words_record = SuckLess.FindFirst<UILabel>(gameObject, "Words Record");
		stars_record = SuckLess.FindFirst<UILabel>(gameObject, "Stars Record");
		words_in_a_row = SuckLess.FindFirst<UILabel>(gameObject, "Words in a row");
		stars_in_a_row = SuckLess.FindFirst<UILabel>(gameObject, "Stars in a row");
		end_game = SuckLess.RecChild(gameObject, "Time Over");
		total_time = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Total Time"), "Label");
		total_words = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Total Words"), "Label");
		record_time = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Record Time"), "Label");
		record_words = SuckLess.Get<UILabel>(SuckLess.RecChild(end_game, "Record Words"), "Label");
		
		GameObject starsParent = SuckLess.RecChild(gameObject, "Stars");
		stars = new EndGameStar[] {
			SuckLess.Get<EndGameStar>(starsParent, "Star 1"),
			SuckLess.Get<EndGameStar>(starsParent, "Star 2"),
			SuckLess.Get<EndGameStar>(starsParent, "Star 3"),
		};
		D.Log("stars: " + stars);

		next.OnClick().run = () => { D.track("EndGame/Next"); Next(); };
		exit.OnClick().run = () => { D.track("EndGame/Exit"); Automata.SetStage("Home");};

		// Prepare is given a start position one panel-width left of where the panel sits, so the
		// panel slides in from off-screen.
		Vector3 panelSize = SuckLess.Size(panel, false);
		StdAnim anim = SuckLess.Add<StdAnim>(gameObject);
		anim.target = panel;
		anim.from = panel.transform.localPosition.WithX(-panelSize.x);
		anim.Prepare();
	}

	void Next() { 
		// is_timeover is set by Init, so the tracked event tells a new game after a time-out apart
		// from continuing to the next word; both paths reset InGame.
		if (is_timeover) D.track("EndGame/NewGame");
		else D.track("EndGame/Continue");
		Automata.Get().ResetStage("InGame"); 
	}

	// this function is called by the dropZone in its update
	public void Init() {
		is_endgame = true;
		Stats.I.StepTimer();
		// Adds this round's moved-letter count to the running total before the result is recorded
		// below.
		Stats.I.all_moved_letters.v += Stats.I.current_letters_moved;

		Automata a = Automata.Get();
		HUD hud = SuckLess.Get<HUD>(a.hud);
		bool timeover = hud.clock.timeover;
		// display stars in function of which drag/drop has been done
		foreach (EndGameStar star in stars) NGUITools.SetActive(star.gameObject, !timeover);

		int completed_stars = 0;
		for(int i = 0; i < 3; i++) {
			// On time-over the loop does nothing, leaving completed_stars at 0 and the stars
			// already deactivated above.
			if (timeover) continue;
			// A star is earned when the clock's state for it is false; states false, true, false
			// give stars 0 and 2 and completed_stars 2.
			bool win_star = !hud.clock.stars.state[i];
			if (win_star) {
				stars[i].MakeAppear(i);
				completed_stars++;
			}
			else
				stars[i].Invisible();
		}
		is_timeover = timeover;
		end_game.SetActive(is_timeover);
		if(is_timeover) {
			D.track("EndGame/TimeOver");
			completed_stars = 0;
			title.text = Translate.Of("time_over", true);
            total_time.text = Stats.I.current_completed_time.ShowTime();
			record_time.text = Stats.I.accumulated_time.v.ShowTime();
			record_words.text = ""+Stats.I.accumulated_words.v;
			total_words.text = ""+Stats.I.current_completed_words;
		}
		else if(completed_stars == 3) {
			D.track("EndGame/Win/3");
			title.text = Translate.Of("good_job_3", true);
		}
		else if(completed_stars == 2) {
			D.track("EndGame/Win/2");
			title.text = Translate.Of("good_job_2", true);
		}
		else if(completed_stars == 1) {
			D.track("EndGame/Win/1");
			title.text = Translate.Of("good_job_1", true);
		}
		else if(completed_stars == 0) {
			D.track("EndGame/Win/0");
			title.text = Translate.Of("good_job_0", true);
		}
        else {
			D.Log("EndGame: unknown score " + completed_stars);
		}

		// Stats are bumped here, before the labels below read them, so the in-a-row and record
		// labels include this round.
		if (is_timeover) {
			// bump some stat variables
			Stats.I.Fail();
			next.Get<OldButton>().text = Translate.Of("new_game", true);
		}
		else {
			Sounds.I.Applause.P();
			Stats.I.CompletedWord(completed_stars);
			next.Get<OldButton>().text = Translate.Of("continue", true);
		}

		// And finally, update some labels
		Stats s = Stats.Get();
		words_in_a_row.text = ""+s.current_completed_words;
		stars_in_a_row.text = ""+s.current_completed_stars;
		words_record.text = ""+s.accumulated_words.v;
		stars_record.text = ""+s.accumulated_stars.v;

		// Money is (difficulty + 1) times the stars earned; difficulty 2 with three stars adds 9,
		// and a time-over adds 0.
		hud.money.Add( (Loader.difficulty + 1)*completed_stars );
		money.text = "" + hud.money.quantity.v;

		// Stops the global timer; InGame.OnEnter continues it when play resumes.
		MyTime.timer.Pause();

		Achiev.Instance.Win();
	}

	/// <summary>
	/// Silences every playing sound when this screen becomes current and shows D.ShowPub slot 1.
	/// </summary>
	public void OnEnter() {
		Sounds.instance.KillAll();
		D.ShowPub(1);
	}

	public void OnLeave() {
		is_endgame = false;
	}
	/// <summary>
	/// Back behaves like the Next button after tracking its own event.
	/// </summary>
	public void OnBack() { 
		D.track("EndGame/Back");
		Next();
	}
}
