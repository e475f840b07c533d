/*
 * Moves and animates the player from two axis values, and reacts to water, pickups, landmines and
 * the finish trigger. Each frame, Update ties one weapon button to the Hand object. It runs
 * PlayerMovement only while GameUIControl reports no hit, pickup or weapon change in progress and
 * the player alive, then copies LevelManager's energy into the energy bar. Touching an object
 * named "Tile" counts as being on water; while on water, each movement call drains energy and
 * hides the weapon buttons. Every sound shares one AudioSource, and all clips except the explosion
 * start only when that source is idle.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerMovementControl : MonoBehaviour
{



    /// <summary>
    /// AxisX turns the player and AxisY moves it forward (positive) or back (negative); this class
    /// reads both values but never assigns them.
    /// </summary>
    public float AxisX;
    public float AxisY;

    public bool IsOnWater;
    public GameObject Hand;
    public ParticleSystem Explosion;

    public AudioClip[] RunningFootSteps;
    public AudioClip[] WalkingFootSteps;
    public AudioClip SwimmingSound;
    public AudioClip[] AttackSound;
    public AudioClip WeaponChangeSound;
    public AudioClip PickUpSound;
    public AudioClip ExplosionSound;



    void Start()
    {
        // Energy starts at 1, which is also the full value of the Image fillAmount it is copied
        // into.
        GameObject.Find("GameManager").GetComponent<LevelManager>().EnergyLevel = 1;
    }

    void Update()
    {
        // Index 1 of WeaponChangeAndHitButton is shown exactly while Hand is active in the
        // hierarchy.
        if (!Hand.activeInHierarchy)
        {
            GameObject.Find("GameManager").GetComponent<GameUIControl>().WeaponChangeAndHitButton[1].SetActive(false);
        }
        else if (Hand.activeInHierarchy)
        {
            GameObject.Find("GameManager").GetComponent<GameUIControl>().WeaponChangeAndHitButton[1].SetActive(true);
        }
        if (GameObject.Find("GameManager").GetComponent<GameUIControl>().IsHitting == false && GameObject.Find("GameManager").GetComponent<GameUIControl>().IsPickingUp == false &&
            GameObject.Find("GameManager").GetComponent<GameUIControl>().WeaponChanging == false && GameObject.Find("GameManager").GetComponent<GameUIControl>().isAlive == true)
        {


            PlayerMovement();
        }



        GameObject.Find("GameManager").GetComponent<GameUIControl>().EnergyLevel.fillAmount = GameObject.Find("GameManager").GetComponent<LevelManager>().EnergyLevel;

    }

    private void PlayerMovement()
    {
        // player rotation--------------
        if (AxisX > 0)
        {
            // The turn rate is 50 degrees per second per unit of AxisX; for example, AxisX 0.5
            // turns 25 degrees per second. A value of 0 skips both branches.
            transform.Rotate(Vector3.up * AxisX * Time.deltaTime * 50);
        }
        if (AxisX < 0)
        {

            transform.Rotate(Vector3.up * AxisX * Time.deltaTime * 50);
        }

        // player forward--------

        if (AxisY > 0 && AxisY <= 0.7f)
        {
            // AxisY in (0, 0.7] is a walk at 3 units per second times AxisY; for example, 0.5
            // moves 1.5 units per second.
            transform.Translate(Vector3.forward * AxisY * Time.deltaTime * 3, Space.Self);

            if (!IsOnWater)
            {
                GetComponent<Animation>().CrossFade("Walk_Forward", 0.2f);
                WalkingFootStepClip();
            }
            else
            {
                OnWaterBehavior();
                GetComponent<Animation>().CrossFade("Swim", 0.9f);
            }
        }


        // A run uses the same speed formula, so 0.8 moves 2.4 units per second; only the animation
        // and the footstep clips differ, with the sword run used while Hand is active.
        if (AxisY > 0.7f)
        {

            transform.Translate(Vector3.forward * AxisY * Time.deltaTime * 3, Space.Self);
            if (!IsOnWater)
            {
                if (!Hand.activeInHierarchy)
                {
                    GetComponent<Animation>().CrossFade("Run", 0.2f);
                }
                else
                {
                    GetComponent<Animation>().CrossFade("RunSword", 0.2f);
                }

                RunningFootStepClip();
            }
            else
            {
                OnWaterBehavior();
                GetComponent<Animation>().CrossFade("Swim", 0.9f);
            }
        }

        // player backwards-------

        if (AxisY < 0)
        {

            // Backward movement lacks the factor of 3, so AxisY -0.5 moves only 0.5 units per
            // second.
            transform.Translate(Vector3.forward * AxisY * Time.deltaTime, Space.Self);

            if (!IsOnWater)
            {
                GetComponent<Animation>().CrossFade("Walk_Backward", 0.2f);
                WalkingFootStepClip();
            }
            else
            {
                OnWaterBehavior();
                GetComponent<Animation>().CrossFade("Swim", 0.9f);
            }




        }

        // Idle plays only when both axes are exactly zero; turning in place starts no new
        // animation here.
        if (AxisX == 0 && AxisY == 0)
        {

            if (!IsOnWater)
            {
                GetComponent<Animation>().CrossFade("Idle", 0.5f);
            }
            else
            {
                OnWaterBehavior();
                GetComponent<Animation>().CrossFade("swimIdle", 0.5f);
            }

        }







    }

    /// <summary>
    /// The name must match exactly, so an object named "Tile (1)" does not count as water.
    /// </summary>
    private void OnCollisionStay(Collision col)
    {
        if (col.gameObject.name == "Tile")
        {
            IsOnWater = true;
        }





    }
    private void OnTriggerStay(Collider col)
    {

        // Both tags take the same path and both add to the medicine count.
        if (col.gameObject.tag == "reward" || col.gameObject.tag == "medicine")
        {
            GameObject.Find("GameManager").GetComponent<GameUIControl>().PickUpButton.SetActive(true);
            if (GameObject.Find("GameManager").GetComponent<GameUIControl>().IsPickingUp == true)
            {
                Destroy(col.gameObject, 1f);
                // The collider is disabled at once so this trigger stops firing during the
                // one-second destroy delay and cannot count the pickup twice.
                col.GetComponent<Collider>().enabled = false;
                GameObject.Find("GameManager").GetComponent<GameUIControl>().PickUpButton.SetActive(false);

                // The in-level counter and the saved Medicine key both go up before LevelManager
                // checks the level's medicine requirement.
                GameObject.Find("GameManager").GetComponent<LevelManager>().MedicineAchive += 1;
                PlayerPrefs.SetInt("Medicine", PlayerPrefs.GetInt("Medicine") + 1);
                PlayerPrefs.Save();
                GameObject.Find("GameManager").GetComponent<LevelManager>().ManageLevelsThatRequireCollectionOfMedicine();
            }


        }




    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Landmine")
        {

            Instantiate(Explosion, col.transform.position, Quaternion.identity);
            Destroy(col.gameObject);
            ExplosionSoundClip();
            // Setting isAlive to false stops Update from calling PlayerMovement, so the death
            // animation is not replaced.
            GameObject.Find("GameManager").GetComponent<GameUIControl>().isAlive = false;
            Debug.Log("Game Over");
            GetComponent<Animation>().CrossFade("BlastDeath", 0.5f);
            GameObject.Find("GameManager").GetComponent<LevelManager>().MissionFailed();
        }
        if (col.gameObject.tag == "Complete")
        {

            // Index 9 (Story10) ends the whole story through a coroutine instead of
            // MissionComplete.
            if (PlayerPrefs.GetInt("StorySelected") == 9)
            {
                StartCoroutine(GameObject.Find("GameManager").GetComponent<LevelManager>().StoryCompleted());

            }
            else
            {
                // Indices 4 and 7 (Story5 and Story8) spend one saved medicine on completion and
                // clear FriendInjuredLevel.
                if (PlayerPrefs.GetInt("StorySelected") == 4 || PlayerPrefs.GetInt("StorySelected") == 7)
                {
                    GameObject.Find("GameManager").GetComponent<GameUIControl>().FriendInjuredLevel = false;
                    PlayerPrefs.SetInt("Medicine", PlayerPrefs.GetInt("Medicine") - 1);
                    PlayerPrefs.Save();

                }

                GameObject.Find("GameManager").GetComponent<LevelManager>().MissionComplete();
            }


        }

    }


    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.name == "Tile")
        {
            IsOnWater = false;
            // This re-shows every weapon button; on the next frame, Update hides index 1 again if
            // Hand is inactive.
            foreach (GameObject button in GameObject.Find("GameManager").GetComponent<GameUIControl>().WeaponChangeAndHitButton)
            {
                button.SetActive(true);

            }
        }




    }
    private void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == "reward" || col.gameObject.tag == "medicine")
        {
            GameObject.Find("GameManager").GetComponent<GameUIControl>().PickUpButton.SetActive(false);



        }
    }




    private void OnWaterBehavior()
    {
        // The drain is per call, scaled by timeScale rather than deltaTime. At timeScale 1, a full
        // bar of 1 empties after about 4348 moving frames; at timeScale 0 it does not drain.
        GameObject.Find("GameManager").GetComponent<LevelManager>().EnergyLevel -= 0.00023f * Time.timeScale;
        if (GameObject.Find("GameManager").GetComponent<LevelManager>().EnergyLevel <= 0)
        {
            GameObject.Find("GameManager").GetComponent<LevelManager>().MissionFailed();
        }
        foreach (GameObject button in GameObject.Find("GameManager").GetComponent<GameUIControl>().WeaponChangeAndHitButton)
        {
            button.SetActive(false);

        }


        if (GetComponent<AudioSource>().isPlaying == false)
        {
            // The swim sound starts only at normal time scale, so no new clip begins while the
            // game is paused or slowed.
            if (Time.timeScale == 1)
            {
                GetComponent<AudioSource>().clip = SwimmingSound;
                GetComponent<AudioSource>().Play();
            }


        }


    }

    private void RunningFootStepClip()
    {
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            // Integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
            // picked.
            GetComponent<AudioSource>().clip = RunningFootSteps[Random.Range(0, RunningFootSteps.Length)];
            GetComponent<AudioSource>().Play();

        }
    }
    private void WalkingFootStepClip()
    {
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().clip = WalkingFootSteps[Random.Range(0, WalkingFootSteps.Length)];
            GetComponent<AudioSource>().Play();

        }


    }

    public void AttackSoundClip()
    {
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().clip = AttackSound[Random.Range(0, AttackSound.Length)];
            GetComponent<AudioSource>().Play();

        }
    }

    public void WeaponChangeSoundClip()
    {
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().clip = WeaponChangeSound;
            GetComponent<AudioSource>().Play();
        }


    }
    public void PickUpSoundClip()
    {
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().clip = PickUpSound;
            GetComponent<AudioSource>().Play();
        }


    }

    public void ExplosionSoundClip()
    {
        // With no isPlaying check, the explosion cuts off whatever clip is playing.
        GetComponent<AudioSource>().clip = ExplosionSound;
        GetComponent<AudioSource>().Play();

    }
}
