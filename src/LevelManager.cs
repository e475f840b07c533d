using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Sets up the selected story, tracks its goals and countdown, and decides mission success or
/// failure.
/// </summary>
public class LevelManager : MonoBehaviour
{



	public Transform[] Players;
	/// <summary>
	/// This is a 0-based story index. It indexes StoryContainer children, tutorial children and
	/// sprites, PlayerSpawnPoint and PlayerYAngle, and the story switches cover 0 to 9. PlayerPrefs
	/// keys are 1-based: index 2 reads "Story3Time".
	/// </summary>
	public int CurrentStory;
	public Transform StoryContainer;

	public Transform Starterguide;

	public GameObject[] PlayerSpawnPoint;
	public GameObject TutorialPanel;
	public Sprite[] TutotialPanelBackgroundImage;
	public float[] PlayerYAngle;


	// Condition of getting component 
	// 1-Collection of Object 
	public bool LevelofCollection;
	public int RockRequired;
	public int WoodRequired;
	public GameObject CollectionContainer;
	public Text CollectionRockDetail;
	public Text CollectionWoodDetail;
	public int RockAchieved;
	public int WoodAchieved;


	// 2-Animal hunting level
	public bool AnimalHunting;
	public GameObject HuntedContainer;
	public Text HuntDetail;
	public int HuntingRequired;
	public int HuntedAnimal;


	//3-Medicine Level
	public bool LevelofMedicine;
	public GameObject MedicineContainer;
	public Text MedicineText;
	public int MedicineRequired;
	public int MedicineAchive;


	//4-Time limt lebel
	public bool Timer;
	public float TimeFloat;
	public Text timerText;
	public GameObject TimeContainer;



	//5-For King
	public float EnergyLevel;

	public GameObject DestinationLevel5;
	public GameObject DestinationLevel6;
	public GameObject DestinationLevel7;
	public GameObject DestinationLevel8;
	public GameObject DestinationLevel10;

	public GameObject StoryCompletePanel;





	//-------------------------------

	// Use this for initialization
	void Start ()
	{

		// A missing key returns 0, which is the first story.
		CurrentStory=PlayerPrefs.GetInt("StorySelected");  // getting index of slecetd story

		OnStartTutorial();
		StartCoroutine(StartingActivities());

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		StopWatch();

	   //1-for collection of level
		if(LevelofCollection)
		{
			CollectionContainer.SetActive(true);
			CollectionRockDetail.text=RockAchieved.ToString()+" / "+RockRequired.ToString();
			CollectionWoodDetail.text=WoodAchieved.ToString() + " / " + WoodRequired.ToString();
		}
		else if(!LevelofCollection)
		{
			CollectionContainer.SetActive(false);
		}


	   //2- for hunting level
		if(AnimalHunting)
		{
			HuntedContainer.SetActive(true);
			HuntDetail.text=HuntedAnimal.ToString()+" / " + HuntingRequired.ToString();

		}
		else if(!AnimalHunting)
		{
			HuntedContainer.SetActive(false);
		}


	   //3- for medicine level
		if(LevelofMedicine)
		{
			MedicineContainer.SetActive(true);
			MedicineText.text=MedicineAchive.ToString()+ " / " +MedicineRequired.ToString();
		}
		else if(!LevelofMedicine)
		{
			MedicineContainer.SetActive(false);
		}

		   
	}

	//function for starting activities
	public IEnumerator StartingActivities()
	{
		
		// The tutorial panel stays up for 1.9 s after this coroutine starts.
		yield return new WaitForSeconds(1.9f);

		TutorialPanel.SetActive(false);


		StoryContainer.GetChild(CurrentStory).gameObject.SetActive(true);


		// This reads "Story{CurrentStory+1}Player"; for example, story index 0 reads
		// "Story1Player". A missing key selects Players[0].
		Players[PlayerPrefs.GetInt("Story"+(CurrentStory+1)+"Player")].gameObject.SetActive(true);

		GameObject.Find("Main Camera").GetComponent<SmoothFollow>().target=Players[PlayerPrefs.GetInt("Story"+(CurrentStory+1)+"Player")].FindChild("GameObject");

		// changing target of minimap
		GameObject.Find("MiniMapCircle").transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target= Players[PlayerPrefs.GetInt("Story"+(CurrentStory+1)+"Player")].gameObject;

		// The player is placed after activation, using the spawn point and facing angle of the
		// same story index.
		Players[PlayerPrefs.GetInt("Story"+(CurrentStory+1)+"Player")].position = PlayerSpawnPoint [CurrentStory].transform.position;
		Players[PlayerPrefs.GetInt("Story"+(CurrentStory+1)+"Player")].eulerAngles = new Vector3 (0, PlayerYAngle[CurrentStory], 0); // for setting player in face of camera
	
		// Goals and the timer are switched on only after the player is in place, so the countdown
		// does not run during the tutorial.
		SettingCameraAndValuesofObjects(); 
}

	// Function for starting tutorial saccording to current story
	void OnStartTutorial()
	{
		TutorialPanel.transform.GetChild (CurrentStory).gameObject.SetActive (true);

		TutorialPanel.GetComponent<Image>().sprite=TutotialPanelBackgroundImage[CurrentStory];   // changing sprite of tutorial window
	}

	// Function for setting camera and values accordin to stories
	public void SettingCameraAndValuesofObjects()
	{
		GameObject.Find("MusicManager").GetComponent<MusicManager>().changeMusic();
		// Goal fields not set in a case keep their inspector values. Story 0 sets no goal, story 3
		// only a timer, and stories 4 and 7 have a draining friend but no timer. Story 9 starts on
		// medicine and switches to hunting later.
		switch(CurrentStory)
		{
		case 0 : // for first storey
			
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			LevelofCollection=false;
			Timer=false;

			break;


		case 1: // for second story

			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			WoodRequired=4;
			RockRequired=3;

			// If the key is missing, GetFloat returns 0 and StopWatch fails the mission on the
			// first frame.
			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");

			Timer=true;
			LevelofCollection=true;

			break;


		case 2 : // for thrid story
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			HuntingRequired=3;
			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");

			Debug.Log(PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time"));

			Timer=true;
			AnimalHunting=true;

			break;

		case 3 : // for fourth story

			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=5.5f;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=3.5f;

			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");
			Timer=true;

			break;

		case 4 : // for fifth story
			
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			// Health is reset to full before the drain is enabled on the next line.
			GetComponent<GameUIControl>().friendHealthFloat=1;

			MedicineRequired=2;

			LevelofMedicine=true;

			GetComponent<GameUIControl>().FriendInjuredLevel=true;
			break;

		case 5 : // for 6tth story
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			HuntingRequired=6;
			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");

			Debug.Log(PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time"));

			Timer=true;
			AnimalHunting=true;
			break;

		case 6 : // for 7th story
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			WoodRequired=5;
			RockRequired=3;

			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");

			Timer=true;
			LevelofCollection=true;
			break;
		case 7 : // for 8th story
			
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			GetComponent<GameUIControl>().friendHealthFloat=1;

			MedicineRequired=1;

			LevelofMedicine=true;

			GetComponent<GameUIControl>().FriendInjuredLevel=true;
			break;

		case 8 : // for 9th story
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			HuntingRequired=3;
			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");

			Timer=true;
			AnimalHunting=true;

			break;


		case 9 : // for 10th story

			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().height=1;
			GameObject.Find("Main Camera").GetComponent<SmoothFollow>().distance=2.5f;

			MedicineRequired=3;

			LevelofMedicine=true;

			TimeFloat=PlayerPrefs.GetFloat("Story"+(CurrentStory+1)+"Time");
			Timer=true;

			break;
		}

	}

	// Function for compelting story when story is got completed
	public void MissionComplete()
	{
		// Success fades out 2 s after this call. The timer stops so it cannot fail the won story.
		Timer=false;
		StartCoroutine(WaitForCompleteMission ()); 
	}

	public IEnumerator WaitForCompleteMission()
	{
		yield return new WaitForSeconds(2);
		GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(GameObject.Find("Canvas"),5);
	}


	//Function for leaving story when story is got failed also
	public void MissionFailed()
	{
		StartCoroutine(WaitForFailedMission ()); 
		// isAlive goes false at once, which blocks the action buttons during the 1 s before the
		// fade.
		GetComponent<GameUIControl>().isAlive=false;
	}

	public IEnumerator WaitForFailedMission()
	{
		yield return new WaitForSeconds(1);
		GameObject.Find("FadeManager").GetComponent<FadeManager>().FadeTransition(GameObject.Find("Canvas"),6);
	}




	//Function for managing all conditions of completing every story valid for stories who require collection of some objects
	public void ManageLevelsThatRequireCollectionOfObjects()
	{
		if(LevelofCollection )
		{
			if((RockRequired<=RockAchieved) && (WoodRequired<=WoodAchieved))
			{
				// Only stories 1 and 6 react. Story 6 clears LevelofCollection so its popup and
				// destination trigger once.
				switch(CurrentStory)
				{
				case 0 : // If current story is first one not have any effect of condition of completion of stoey
					
					break;
				case 1 : // If current story is second one have any effect of condition of completion of stoey

					MissionComplete();

					break;
				case 2 : // If current story is third one not have any effect of condition of completion of stoey

					break;
				case 3 : // If current story is fourth one not have any effect of condition of completion of stoey

					break;
				case 4 : // If current story is fifth one not have any effect of condition of completion of stoey

					break;
				case 5 : // If current story is six one not have any effect of condition of completion of stoey

					break;
				case 6 : // If current story is seventh one  have any effect of condition of completion of stoey

					LevelofCollection=false;

					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent<GameUIControl>().InGamePopupText.text="Good work! Now follow the map and move back to your home. Your friends are waiting for your help.";

					DestinationLevel7.SetActive(true);

					break;
				case 7 : // If current story is eight one not have any effect of condition of completion of stoey
					break;
				case 8 : // If current story is ninght one not have any effect of condition of completion of stoey
					break;

				case 9 : // If current story is tenth one not have any effect of condition of completion of stoey

					break;
					
				}
			}
		}
	}



	//Function for managing all conditions of completing every story valid for stories who require Hunting of some animals
	public void ManageLevelsThatRequireHuntingAnimals()
	{
		if(AnimalHunting)
		{
			if(HuntedAnimal>=HuntingRequired)
			{
				// Stories 2 and 8 complete directly, story 5 switches to a return-home goal, and
				// story 9 gets here only after its medicine goal has switched hunting on.
				switch(CurrentStory)
				{
				case 0 : // If current story is first one not have any effect of condition of completion of stoey
					
					break;
				case 1 : // If current story is second one not have any effect of condition of completion of stoey

					break;
				case 2 : // If current story is third one have any effect of condition of completion of stoey

					MissionComplete();

					break;
				case 3 : // If current story is fourth one not have any effect of condition of completion of stoey

					break;
				case 4 : // If current story is fifth one not have any effect of condition of completion of stoey

					break;
				case 5 : // If current story is six one have any effect of condition of completion of stoey
					

					AnimalHunting=false;
					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent <GameUIControl> ().InGamePopupText.text="Good work! Now follow the map and move back to your home.";

					DestinationLevel6.SetActive(true);

					break;
				case 6 : // If current story is seventh one not  have any effect of condition of completion of stoey

					break;
				case 7 : // If current story is eight one not have any effect of condition of completion of stoey

					break;
				case 8 : // If current story is ninth one have any effect of condition of completion of stoey
					
						MissionComplete();

					break;

				case 9 : // If current story is tenth one have any effect of condition of completion of stoey
					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent <GameUIControl> ().InGamePopupText.text="Finally.... It,s time to go back. Go toward the boat. Your friends are waiting there.";

					DestinationLevel10.SetActive(true);

					break;
					
				}
			}
		}
	}




	//Function for managing all conditions of completing every story valid for stories who require Collection of Medicine
	public void ManageLevelsThatRequireCollectionOfMedicine()
	{
		Debug.Log("start");
	
		if(LevelofMedicine)
		{
			Debug.Log("start 2");
			Debug.Log(MedicineRequired);
			Debug.Log(MedicineAchive);

			if(MedicineRequired<=MedicineAchive)
			{
				Debug.Log("story"+CurrentStory);

				// Stories 4 and 7 show the route back to the friend. Story 9 turns the medicine
				// goal into a hunting goal of 3 animals.
				switch(CurrentStory)
				{
				case 0 : // If current story is first one not have any effect of condition of completion of stoey
					
					break;
				case 1 : // If current story is second one not have any effect of condition of completion of stoey

					break;
				case 2 : // If current story is third one  not have any effect of condition of completion of stoey

					break;
				case 3 : // If current story is fourth one not have any effect of condition of completion of stoey

					break;
				case 4 : // If current story is fifth one have any effect of condition of completion of stoey
					
					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent <GameUIControl> ().InGamePopupText.text="Good work! Now move back to your injured partner and provide her collected medicine.";

					DestinationLevel5.SetActive(true);
					
					break;
				case 5 : // If current story is six one not have any effect of condition of completion of stoey
					
					break;

				case 6 : // If current story is seventh one not have any effect of condition of completion of stoey
					break;

				case 7 : // If current story is eight one have any effect of condition of completion of stoey

					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent <GameUIControl> ().InGamePopupText.text="Hurry up! Move back to your injured partner and provide him collected medicine.";

					DestinationLevel8.SetActive(true);

					break;

				case 8 : // If current story is ninth one not have any effect of condition of completion of stoey
					break;

				case 9 : // If current story is tenth one have any effect of condition of completion of stoey
					GetComponent<GameUIControl>().InGamePopup.SetActive(true);
					GetComponent <GameUIControl> ().InGamePopupText.text="Good work. Now hunt some animals.";
					LevelofMedicine=false;
					HuntingRequired=3;
					AnimalHunting=true;

					break;
					
				}
			}
		}
	}



	//Function for Stoping Watch for completion of each story
	void StopWatch()
	{
		if (Timer) 
		{
			TimeContainer.SetActive(true);
			// The countdown loses the frame's time in seconds, scaled by timeScale so it stops while
			// paused.
			TimeFloat -= Time.deltaTime;

			if(TimeFloat<=0)
			{
				// Clamped so the display never shows a negative time. The timer stops so the mission
				// fails once.
				TimeFloat=0;
				Timer=false;
				MissionFailed();
			}
			timerText.text = TimeFloat.ToString ("F0") + " sec" ;

		} 
		else 
		{
			TimeContainer.SetActive(false);
		}
	}



	//Function for story completed
	public IEnumerator StoryCompleted()
	{
		Timer=false;
		yield return new WaitForSeconds(1);
		StoryCompletePanel.SetActive(true);
		// With the 2 s inside MissionComplete, the fade starts about 3 s after this coroutine
		// begins.
		yield return new WaitForSeconds(1);
		MissionComplete();
	}




}
