/*
 * Pauses and resumes the global timer as the in-game stage is entered or left, and turns a back
 * press or application pause into the Pause popup.
 */
using UnityEngine;

public class InGame : MonoBehaviour {

	public void OnEnter() { 
		MyTime.timer.Continue();
		D.Log("InGame: OnEnter"); 
		D.ShowPub(0); 
	}
	public void OnLeave() { 
		MyTime.timer.Pause();
		D.Log("InGame: OnLeave");
	}
	public void OnBack() {
		D.track("InGame/Back");
		MyTime.timer.Pause();
		
		Automata a = Automata.Get();
		if (a.current == a.shop) {
			D.Log("InGame OnBack CANCELLED");
			return; // OK
		}
		
		D.Log("InGame OnBack FOR REAL");
		a.ShowPopup("Pause");
		a.hud.Get<HUD>().Pause();
    }

    public void OnApplicationPause()
    {
        // Only acts while InGame is the current stage.
        if(Automata.I.current == Automata.I.ingame)
            OnBack();
    }

}
