/*
 * Drives the in-game HUD: each frame it copies saved resource counts from PlayerPrefs into the
 * counter labels and drains an injured friend's health bar. The hit, pick-up and weapon-change
 * buttons share three busy flags, so only one action runs at a time. Each handler sets its flag,
 * starts MoveAgain and cross-fades an animation on every active player listed by the GameManager's
 * LevelManager. MoveAgain waits out that action, applies its effect and then clears all three
 * flags. The pause, resume, replay, menu and store buttons toggle panels, time scale and music
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameUIControl : MonoBehaviour
{

	/// <summary>
	/// Set by the button handlers and cleared together at the end of MoveAgain; while any of them
	/// is true, the action buttons do nothing.
	/// </summary>
	public bool IsHitting;
	public bool IsPickingUp;
	public bool WeaponChanging;

	public GameObject[] WeaponChangeAndHitButton;
	public GameObject PickUpButton;

	public Image EnergyLevel;
	public GameObject FriendHealthContainer;
	public Image FriendHealth;
	/// <summary>
	/// While true, FriendHealthDecrease drains friendHealthFloat and shows the bar; LevelManager
	/// switches it on for its injured-friend stories.
	/// </summary>
	public bool FriendInjuredLevel;
	public float friendHealthFloat;

	public GameObject PauseContainer;
	public GameObject StoreContainer;

	public Text DeerText;
	public Text RabbitText;
	public Text GoatText;
	public Text BerriesText;
	public Text WoodText;
	public Text RockText;

	public GameObject InGamePopup;
	public Text InGamePopupText;

	/// <summary>
	/// Cleared by LevelManager.MissionFailed, after which every action button is ignored.
	/// </summary>
	public bool isAlive=true;

	public int HoldingWeaponInHand; // 0 = just hand , 1 = hand+Hammer , 2 = hand+Shovel

	public Button StoreButton;


	// Use this for initialization
	void Start ()
	{
		PickUpButton.SetActive(false);

		GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(GameObject.Find("Canvas"));

		// Music plays at 0.2 during play; PauseButtonPressed raises it to 1 and
		// ResumeButtonPressed restores 0.2.
		GameObject.Find("MusicManager").GetComponent<AudioSource>().volume=0.2f;
	}

	void Update()
	{

		// Rewritten every frame, so a count changed elsewhere shows on the next frame; a missing
		// key reads as 0. The berries label shows the "Medicine" key.
		DeerText.text = "X "+ PlayerPrefs.GetInt ("Deer").ToString();
		RabbitText.text = "X "+ PlayerPrefs.GetInt ("Rabbit").ToString();
		GoatText.text = "X " + PlayerPrefs.GetInt ("Goat").ToString();
		BerriesText.text = "X " + PlayerPrefs.GetInt ("Medicine").ToString();
		WoodText.text = "X "+ PlayerPrefs.GetInt ("Wood").ToString();
		RockText.text = "X "+ PlayerPrefs.GetInt ("Rock").ToString();

		FriendHealthDecrease();
	}




	// Function for decreasing health of injured friend in the stories with an injured friend only.
	void FriendHealthDecrease()
	{
		if(FriendInjuredLevel)
		{
			// The drain is per frame, not per second: starting from 1 it takes 10000 frames, about
			// 167 s at 60 fps.
			friendHealthFloat=friendHealthFloat-0.0001f;
			FriendHealth.fillAmount=friendHealthFloat;
			FriendHealthContainer.SetActive(true);

			if(friendHealthFloat<=0)
			{
				// Clamped so the bar never shows a negative fill. The drain stops so the mission fails
				// once.
				friendHealthFloat=0;
				FriendInjuredLevel=false;
				GetComponent<LevelManager>().MissionFailed();
			}
		}
		// A separate check rather than an else, so the bar hides in the same frame that health
		// reaches zero.
		if(!FriendInjuredLevel)
		{
			FriendHealthContainer.SetActive(false);
		}
	}



	//Function for InGamePopup Displaying Before Every Story Strated
	public IEnumerator InGamePopupShow()
	{
		InGamePopup.SetActive(true);
		InGamePopup.GetComponent<Animation>().CrossFade("InGamePopup",0.01f);
		// WaitForSeconds uses scaled time, so while timeScale is 0 the popup stays up until play
		// resumes.
		yield return new WaitForSeconds(1.5f);
		InGamePopup.SetActive(false);

	}
	//Function for closing popup panel
	public void ClosePopupPressed()
	{
		InGamePopup.SetActive(false);
	}


	//Function for changing weapon when button is pressed
	public void WeaponChangingButtonPressed()
	{
		// Refuses a new action while another is running or after the player has died.
		if(!IsHitting && !IsPickingUp && !WeaponChanging && isAlive)
		{
			WeaponChanging=true;

			// The flag must be set before this call, because MoveAgain picks its branch by
			// checking which flag is true.
			StartCoroutine(MoveAgain());

			// Deciding weapon changing Animation
			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<Animation>().CrossFade("Change_Weapon",0.9f);
				}
			}

		}
	}





	//Function for check when hit button is pressed
	public void IsHittingButtonPressed()
	{
		if(!IsHitting && !IsPickingUp && !WeaponChanging && isAlive)
		{
			IsHitting=true;

			StartCoroutine(MoveAgain());

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					// Deciding hitting Animation
					player.GetComponent<Animation>().CrossFade("Hit",0.3f);

					// Playing Sound Clip of HIt
					player.GetComponent<PlayerMovementControl>().AttackSoundClip();
				}
			}
		}
	}





	//Function for check when pick up button is pressed
	public void IsPickingupObjectButtonPressed()
	{
		if(!IsHitting && !IsPickingUp && !WeaponChanging && isAlive)
		{
			IsPickingUp=true;

			StartCoroutine(MoveAgain());

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					// Deciding picking-up animation
					player.GetComponent<Animation>().CrossFade("PickUp",0.3f);
				}
			}
		}
	}




	//Function for Checking Eah Condition and Intiliasing Value Again
	IEnumerator MoveAgain()
	{
		// The guard lets only one flag be set at a time, so exactly one branch runs. The weapon
		// swap happens 1 s into the animation, and the flags clear 0.2 s after idle, 1.2 s in all.
		if(WeaponChanging)
		{
			yield return new WaitForSeconds(1.0f);
			PickUpWeaponControl();
			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<Animation>().CrossFade("Idle",0.9f);
				}
			}
			yield return new WaitForSeconds(0.2f);
			WeaponChanging=false;
			IsHitting=false;
			IsPickingUp=false;
		}
		else if(IsHitting)
		{
			// Hit timeline: 0.5 s of wind-up, then the colliders of the active weapons under Hand
			// are on for 0.5 s, then off. The flags clear 0.2 s later, 1.2 s after the press.
			yield return new WaitForSeconds(0.5f);

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					// Deciding weapon of Right hand or Left hand for hitting and seeting his colider to true
					foreach (Transform weapon in player.GetComponent<PlayerMovementControl>().Hand.transform) 
					{
						if(weapon.gameObject.activeInHierarchy)
						{
							weapon.GetComponent<BoxCollider>().enabled=true;
						}
					}
				}
			}
			yield return new WaitForSeconds(0.5f);

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<Animation>().CrossFade("Idle",0.9f);
					foreach (Transform weapon in player.GetComponent<PlayerMovementControl>().Hand.transform) 
					{
						if(weapon.gameObject.activeInHierarchy)
						{
							weapon.GetComponent<BoxCollider>().enabled=false;
						}
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
			WeaponChanging=false;
			IsHitting=false;
			IsPickingUp=false;
		}
		else if(IsPickingUp)
		{
			// The pick-up sound plays when the player returns to idle, 1 s after the press; the
			// flags clear at 1.2 s.
			yield return new WaitForSeconds(1.0f);

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<Animation>().CrossFade("Idle",0.9f);

					player.GetComponent<PlayerMovementControl>().PickUpSoundClip();
				}
			}
			yield return new WaitForSeconds(0.2f);
			WeaponChanging=false;
			IsHitting=false;
			IsPickingUp=false;
		}
	}



	//Function for choosing which weapon is equip in player hand
	void PickUpWeaponControl()
	{
		// Cycles 0 → 1 → 2 → 0. Case 0 shows Hand and its child 0, case 1 swaps child 0 for child
		// 1, and case 2 hides Hand and child 1. The Hand's child order must match this.
		switch(HoldingWeaponInHand)
		{
		case 0 : // If hand is free
			
			HoldingWeaponInHand=1;

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<PlayerMovementControl>().Hand.SetActive(true);
					player.GetComponent<PlayerMovementControl>().Hand.transform.GetChild(0).gameObject.SetActive(true);

				    player.GetComponent<PlayerMovementControl>().WeaponChangeSoundClip();
				}
			}

			break;


		case 1: // If hammer is equip in hand
			
			HoldingWeaponInHand=2;

			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<PlayerMovementControl>().Hand.transform.GetChild(0).gameObject.SetActive(false);
					player.GetComponent<PlayerMovementControl>().Hand.transform.GetChild(1).gameObject.SetActive(true);

					player.GetComponent<PlayerMovementControl>().WeaponChangeSoundClip();
				}
			}

			break;


		case 2: // If shovel is equip in hand
			
			// Returning to an empty hand plays no weapon-change sound.
			HoldingWeaponInHand=0;	
			
			foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players) 
			{
				if(player.gameObject.activeInHierarchy)
				{
					player.GetComponent<PlayerMovementControl>().Hand.SetActive(false);
					player.GetComponent<PlayerMovementControl>().Hand.transform.GetChild(1).gameObject.SetActive(false);
				}
			}

			break;
		}

	}



	//Function for pause button
	public void PauseButtonPressed()
	{
		PauseContainer.SetActive(true);
		GameObject.Find("MusicManager").GetComponent<MusicManager>().changeMusic();
		GameObject.Find("MusicManager").GetComponent<AudioSource>().volume=1;
		GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();

		// A non-interactable store button means the store is open, so pausing closes the store
		// first.
		if(!StoreButton.interactable)
		{
			StoreContainer.SetActive(false);
			StoreButton.interactable=true;
		}

		// With timeScale at 0, WaitForSeconds and deltaTime-based logic such as LevelManager's
		// countdown stop. Resume, replay and main menu all set it back to 1.
		Time.timeScale=0;

		GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();

	}
	//function for resume
	public void ResumeButtonPressed()
	{
		Time.timeScale=1;
		PauseContainer.SetActive(false);
		GameObject.Find("MusicManager").GetComponent<MusicManager>().changeMusic();
		GameObject.Find("MusicManager").GetComponent<AudioSource>().volume=0.2f;
		GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
	}
	//function for replay
	public void ReplayButtonPressed()
	{
		GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(GameObject.Find("Canvas"),3);
		// Restores normal time, since the pause screen set it to 0.
		Time.timeScale=1;
		GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
	}
	//function for main menu
	public void MainMenuButtonPressed()
	{
		GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(GameObject.Find("Canvas"),1);
		Time.timeScale=1;
		GameObject.Find("SoundManager").GetComponent<SoundManager>().ButtonSoundClip();
	}




	// Functions for STORE
	public void StoreButtonPressed()
	{
		StoreContainer.SetActive(true);
		StoreButton.interactable=false;
	}

	//function for closing store panel
	public void StoreCloseButtonPressed()
	{
		StoreContainer.SetActive(false);
		StoreButton.interactable=true;
	}

	//function for bying things
	public void StoreObjectsButtonPressed(int itemIndex)
	{
		// Only item 6 does anything; items 1 to 5 do nothing.
		switch (itemIndex) 
		{
		    case 1: 
				break;
			case 2:
				break;
			case 3:
				break;

			case 4:
				break;

			case 5:
				break;

			case 6:

				// Spends one medicine, e.g. a stored 2 becomes 1 and LevelManager.EnergyLevel
				// rises by 0.2. At 0 nothing is spent and a popup explains why.
				if(PlayerPrefs.GetInt("Medicine")>0)
				{
				PlayerPrefs.SetInt ("Medicine", PlayerPrefs.GetInt ("Medicine")-1);
				PlayerPrefs.Save ();

				GetComponent<LevelManager>().EnergyLevel+=0.2f;
				}
				else
				{
				InGamePopup.SetActive(true);
				InGamePopupText.text="Insufficient amount of medicine.";
				// InGamePopupShow hides the popup again after 1.5 s of scaled time.
				StartCoroutine(InGamePopupShow());  //start and open popup
				}

				break;

			
			
		}
	}


}
