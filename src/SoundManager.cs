/*
 * Keeps a single sound player alive across scenes for button clicks and bite effects, using a
 * static instance: later copies destroy themselves. Each clip method swaps the AudioSource clip
 * and restarts it, cutting off any sound already playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    static SoundManager instance = null;
	public AudioClip ButtonSound;
    public AudioClip BiteSound;

    void Awake() {

        if (instance)
          DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

    }


    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}

    void  OnDestroy(){
		if (instance == this)
			instance = null;
	}

	public void ButtonSoundClip(){
		GetComponent<AudioSource> ().clip = ButtonSound;
		GetComponent<AudioSource> ().Play ();
	}

    public void BiteSoundClip()
    {
        GetComponent<AudioSource>().clip = BiteSound;
        GetComponent<AudioSource>().Play();
    }
}
