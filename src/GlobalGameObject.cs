/*
 * Keeps one object alive across scene loads and, on the game's first run, writes default progress
 * into PlayerPrefs. Awake destroys any later copy when an instance is already recorded; otherwise
 * it marks this object to survive scene loads and records it, and OnDestroy clears that record.
 * Start looks for a marker key. When the key is absent, Start writes the marker, locks stories 2
 * to 10 while leaving story 1 open, and sets a per-story player value. It also sets timers for
 * some stories, zeroes the animal, material and play counters, and saves.
 */
using UnityEngine;

public class GlobalGameObject : MonoBehaviour {
    static GlobalGameObject instance = null;

    void Awake() {

        // Unity's bool conversion treats a destroyed instance as false, so a new copy can register
        // once the old one is gone.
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
        // Only the presence of this key matters; the number stored under it is never read back
        // here.
        if(!PlayerPrefs.HasKey("settingsDone00029")) // check if the Player Has Already played the game,  1st time Entry
        {
            PlayerPrefs.SetInt("settingsDone00029", 24179); // set a dummy number so that next time it will load saved settings


            // A value of 0 means unlocked and 1 means locked; LevelCompleteManager later sets the
            // next story's key to 0.
            PlayerPrefs.SetInt("Story1Locked", 0);
            PlayerPrefs.SetInt("Story2Locked", 1);
            PlayerPrefs.SetInt("Story3Locked", 1);
            PlayerPrefs.SetInt("Story4Locked", 1);
            PlayerPrefs.SetInt("Story5Locked", 1);
            PlayerPrefs.SetInt("Story6Locked", 1);
            PlayerPrefs.SetInt("Story7Locked", 1);
            PlayerPrefs.SetInt("Story8Locked", 1);
            PlayerPrefs.SetInt("Story9Locked", 1);
            PlayerPrefs.SetInt("Story10Locked", 1);



            // initializing the stories
            PlayerPrefs.SetInt("Story1Player", 0);
            PlayerPrefs.SetInt("Story2Player", 1);
            PlayerPrefs.SetInt("Story3Player", 2);
            PlayerPrefs.SetInt("Story4Player", 0);
            PlayerPrefs.SetInt("Story5Player", 1);
            PlayerPrefs.SetInt("Story6Player", 0);
            PlayerPrefs.SetInt("Story7Player", 2);
            PlayerPrefs.SetInt("Story8Player", 0);
            PlayerPrefs.SetInt("Story9Player", 2);
            PlayerPrefs.SetInt("Story10Player", 1);


            // initializing Story Time
            PlayerPrefs.SetFloat("Story2Time", 200);
            PlayerPrefs.SetFloat("Story3Time", 200);
            PlayerPrefs.SetFloat("Story4Time", 120);
            PlayerPrefs.SetFloat("Story6Time", 250);
            PlayerPrefs.SetFloat("Story7Time", 250);
            PlayerPrefs.SetFloat("Story9Time", 250);
            PlayerPrefs.SetFloat("Story10Time", 300);

            // Animals
            PlayerPrefs.SetInt("Rabbit", 0);
            PlayerPrefs.SetInt("Deer", 0);
            PlayerPrefs.SetInt("Goat", 0);
            // Materials
            PlayerPrefs.SetInt("Wood", 0);
            PlayerPrefs.SetInt("Rock", 0);
            PlayerPrefs.SetInt("Medicine", 0);
            // Number Of Play
            PlayerPrefs.SetInt("NumberOfPlay", 0);
            // Save writes the defaults to storage at once, rather than waiting for the application
            // to quit.
            PlayerPrefs.Save();

        }
        DontDestroyOnLoad(gameObject);

       
       
	}

    void  OnDestroy(){
		// A destroyed duplicate never matches this check, so it leaves the surviving instance's
		// record in place.
		if (instance == this)
			instance = null;
	}
	

}
