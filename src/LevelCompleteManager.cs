/*
 * Drives the level-complete screen. On start it fades in the canvas, unlocks the next story and
 * resets the music to the first song. It then shows a cross-promotion interstitial and an ad
 * interstitial. Each button plays a click sound and asks FadeManager to fade to a numbered target.
 * Next also advances the stored StorySelected index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteManager : MonoBehaviour {
	public Button NextButton;
	// Use this for initialization
	void Start () {
        GameObject.Find ("FadeManager").GetComponent<FadeManager>().FadeTransition (GameObject.Find ("Canvas"));

		// StorySelected is zero-based, so the finished story is StorySelected+1 and the next one
		// is +2; for example, StorySelected 0 (Story1) unlocks "Story2Locked".
		PlayerPrefs.SetInt ("Story" + (PlayerPrefs.GetInt ("StorySelected") + 2) + "Locked", 0);
		PlayerPrefs.Save();
		// Index 9 is Story10, the last seeded story, so there is no next story to go to.
		if (PlayerPrefs.GetInt ("StorySelected") == 9) {
			NextButton.interactable = false;
		}


        GameObject.Find("MusicManager").GetComponent<AudioSource>().volume = 1;
        // The song index and clip are reset here, but nothing in this method calls Play.
        GameObject.Find("MusicManager").GetComponent<MusicManager>().currentSong = 0;
        GameObject.Find("MusicManager").GetComponent<AudioSource>().clip = GameObject.Find("MusicManager").GetComponent<MusicManager>().songs[GameObject.Find("MusicManager").GetComponent<MusicManager>().currentSong];
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPInterstatial();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	


    }
    public void NextButtonPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().ButtonSoundClip ();

		// The index is advanced before the fade, so whatever the target loads reads the new story.
		PlayerPrefs.SetInt ("StorySelected", PlayerPrefs.GetInt ("StorySelected") + 1);
		PlayerPrefs.Save();

		// Next passes the same target, 3, as Replay; the two differ only by the incremented
		// StorySelected.
		GameObject.Find ("FadeManager").GetComponent<FadeManager> ().FadeTransition (GameObject.Find ("Canvas"), 3);
	}


	public void MainMenuButtonPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().ButtonSoundClip ();

		GameObject.Find ("FadeManager").GetComponent<FadeManager> ().FadeTransition (GameObject.Find ("Canvas"), 1);
	}
	public void ReplayButtonPressed(){

		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().ButtonSoundClip ();

		GameObject.Find ("FadeManager").GetComponent<FadeManager> ().FadeTransition (GameObject.Find ("Canvas"), 3);


	}
}
