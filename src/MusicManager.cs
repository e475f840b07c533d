using UnityEngine;

/// <summary>
/// This class keeps the first instance across scenes and plays its songs in turn on the object's
/// AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour {
    static MusicManager instance = null;
	public AudioClip[] songs;
	public int currentSong;

    void Awake() {

        if (instance)
          DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

    }

    void  OnDestroy(){
		if (instance == this)
			instance = null;
	}

	// Moves on to the next song, back to the first after the last, and plays it.
	public void changeMusic(){
		currentSong = (currentSong + 1) % songs.Length;
		GetComponent<AudioSource> ().clip = songs[currentSong];
		GetComponent<AudioSource> ().Play ();
	}
}
