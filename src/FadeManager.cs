using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Fades a scene's canvas in as the scene starts, and out before loading the next scene by its build
/// index (1 main menu, 3 the story scene, 5 level complete, 6 level failed). It is kept across scenes.
/// Callers may ask for the same scene on every frame, so a fade out already under way ignores them.
/// </summary>
public class FadeManager : MonoBehaviour {
	public float FadeTime = 0.5f;
	bool fadingOut;

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	//Function for fading the canvas in
	public void FadeTransition(GameObject canvas){
		StartCoroutine(Fade(canvas.GetComponent<CanvasGroup>(), 0, 1, -1));
	}

	//Function for fading the canvas out and then loading the scene
	public void FadeTransition(GameObject canvas, int scene){
		if (fadingOut)
			return;
		fadingOut = true;
		StartCoroutine(Fade(canvas.GetComponent<CanvasGroup>(), 1, 0, scene));
	}

	IEnumerator Fade(CanvasGroup group, float from, float to, int scene){
		for (float t = 0; t < FadeTime; t += Time.deltaTime) {
			group.alpha = from + (to - from) * t / FadeTime;
			yield return null;
		}
		group.alpha = to;
		if (scene >= 0) {
			fadingOut = false;
			SceneManager.LoadScene(scene);
		}
	}
}
