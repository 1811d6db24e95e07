/*
 * Holds the game's audio sources and exposes the most recently awakened instance statically. Play
 * looks up an AudioSource on that object using the given string, sets it fully 2D and plays it
 * through P. P plays only while the sound preference is on. KillAll stops the clock sound.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

	public AudioSource Bouh;
	public AudioSource Block;
	public AudioSource Bonus;
	public AudioSource Button1;
	public AudioSource Button2;
	public AudioSource Clock;
	public AudioSource Dong;
	public AudioSource Applause;
	public AudioSource Star1;
	public AudioSource Star2;
	public AudioSource Star3;
	public AudioSource[] Stars;

    public static Sounds instance = null;
    public static Sounds I
    {
        get
        {
            return instance;
        }
    }

	public void KillAll(){
		if (Clock.isPlaying == true)
			Clock.Stop ();
	}
    
    void Awake ()
    {
        // Each Awake overwrites the static instance, so the last Sounds to awake is the one used.
        // Play does nothing until an instance exists.
        instance = this;
    }

	void Start () {
	
	}

	public static void Play(string sound){
        if (instance == null)
            return;
        instance.gameObject.
            Get<AudioSource> (sound)
            .spatialBlend = 0f;
        instance.gameObject.Get<AudioSource> (sound).P ();
    }
}

public static class Extend_AudioSource {
	public static void P(this AudioSource a){
		// Every play routed through P is skipped while Pref.I.sound.v is false.
		if (Pref.I.sound.v == true)
			a.Play ();
	}
}
