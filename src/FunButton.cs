/*
 * Gives a GameObject a click handler that runs the assigned action and then plays a sound, the
 * Button2 sound unless another is set.
 */
using UnityEngine;
using System;

public class FunButton : MonoBehaviour {
	public AudioSource sound;
	public string description;
	public Action run;
	public bool has_sound = true;

	public FunButton WithSound(AudioSource s) {
		sound = s;
		return this;
	}

	public FunButton NoSound() {
		has_sound = false;
		return this;
	}

	void Start () {
		if (sound == null) sound = Sounds.I.Button2;
	}
	
	/// <summary>
	/// run must be assigned before a click; the sound plays after it only while has_sound is true.
	/// </summary>
	public void OnClick() { 
		run(); 
		if(has_sound) sound.P();
	}
}

public static class GameObjectExtension {
	public static FunButton OnClick(this GameObject g) { 
		return g.Add<FunButton>(); 
	}
	public static FunButton OnClick(this GameObject g, string descr) { 
		FunButton f = g.Add<FunButton>(); 
		f.description = descr; 
		return f; 
	}
}
