/*
 * Drives a NavMesh animal that patrols randomly chosen points, pauses to idle at each one, and
 * reacts to collisions. Start picks the first point. OnTriggerEnter spots arrival at the current
 * point by matching its name and starts GotoNextPath, which picks a new point and idle clip
 * through RandomNumberGenerator. Animals tagged "wild" also chase nearby players who are in water
 * in Update, and they bite players on contact. Every other animal dies when struck by an axe or
 * hammer, which updates hunt counters in LevelManager and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AnimalsAI : MonoBehaviour
{
    /// <summary>
    /// Scene transforms the agent travels between; CurrentPoint indexes this array.
    /// </summary>
    public Transform[] PatrollingPoints;
    NavMeshAgent Animal;
    /// <summary>
    /// Patrol point the agent is heading to; OnTriggerEnter compares its name to detect arrival.
    /// </summary>
    GameObject CurrentDestination;
    int CurrentPoint;
    int NewPoint;
    public float distance;
    public GameObject CrocodileJaw;
    /// <summary>
    /// Index of the current idle clip. Random.Range(1, 2) on ints excludes the upper bound, so this
    /// starts at 1.
    /// </summary>
    int idleAnim1;
    int idleAnim2;
    // Use this for initialization
    void Start()
    {
        Animal = GetComponent<NavMeshAgent>();
        CurrentPoint = Random.Range(0, PatrollingPoints.Length);
        idleAnim1 = Random.Range(1, 2);
        Animal.destination = PatrollingPoints[CurrentPoint].position;
        CurrentDestination = PatrollingPoints[CurrentPoint].gameObject;
    }
    private void Update()
    {
        // Only wild animals hunt. The last active player in the list who is on water and within 7
        // units sets the destination, because each match overwrites it.
        if (this.tag == "wild")
        {
            foreach (Transform player in GameObject.Find("GameManager").GetComponent<LevelManager>().Players)
            {
                if (player.gameObject.activeInHierarchy && player.GetComponent<PlayerMovementControl>().IsOnWater == true)
                {
                    distance = Vector3.Distance(player.position, transform.position);
                    if (distance < 7)
                    {
                        Animal.destination = player.position;                        
                    }
                }
            }
            
        }

    }

    private void OnTriggerEnter(Collider col)
    {

        // Arrival is matched by GameObject name, so any trigger sharing the current point's name
        // also counts.
        if (col.gameObject.name == CurrentDestination.name)
        {
            StartCoroutine(GotoNextPath());
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "axe" || col.gameObject.tag == "hammer")
        {
            // Wild animals cannot be killed; weapons affect only the other tags.
            if (this.tag != "wild")
            {
                GetComponent<NavMeshAgent>().speed = 0;
                GetComponent<Animation>().CrossFade("death", 0.5f);
                // Disabling the collider stops further hits from rerunning the kill logic during
                // the 3-second delay before destruction.
                GetComponent<CapsuleCollider>().enabled = false;
                Destroy(gameObject, 3f);
                Destroy(GetComponent<bl_MiniMapItem>().cacheItem);
                // The hunted count is raised before ManageLevelsThatRequireHuntingAnimals runs
                // below, so that check sees this kill.
                GameObject.Find("GameManager").GetComponent<LevelManager>().HuntedAnimal += 1;

                if (this.tag== "goat")
                {
                    PlayerPrefs.SetInt("Goat",PlayerPrefs.GetInt("Goat")+1);
                    PlayerPrefs.Save();
                }
                if (this.tag=="rabbit")
                {
                    PlayerPrefs.SetInt("Rabbit", PlayerPrefs.GetInt("Rabbit") + 1);
                    PlayerPrefs.Save();
                    Debug.Log("INSIDE");
                }
                if(this.tag=="deer")
                {
                    PlayerPrefs.SetInt("Deer", PlayerPrefs.GetInt("Deer") + 1);
                    PlayerPrefs.Save();
               
                    Debug.Log(PlayerPrefs.GetInt("Deer"));
                }
                GameObject.Find("GameManager").GetComponent<LevelManager>().ManageLevelsThatRequireHuntingAnimals();


            }
        }
        if (col.gameObject.tag == "Player" && this.tag == "wild")
        {
            GetComponent<Animation>().CrossFade("biteLow", 0.5f);
            GameObject.Find("GameManager").GetComponent<GameUIControl>().isAlive = false;
            // Parenting the player to the jaw and zeroing its local position makes it follow the
            // bite animation. Disabling its collider and making its body kinematic keeps physics
            // from pushing it away.
            col.transform.parent = CrocodileJaw.transform;
            GameObject.Find("GameManager").GetComponent<LevelManager>().MissionFailed();
            col.transform.localPosition = Vector3.zero;
            col.gameObject.GetComponent<CapsuleCollider>().enabled = false;
            col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.Find("SoundManager").GetComponent<SoundManager>().BiteSoundClip();
        }

    }
    private void RandomNumberGenerator()
    {
        // idleAnim2 is 1 or 2. The retry below runs until both the point and the clip differ from
        // the current ones, so the idle clip alternates: idle1, idle2, idle1…
        NewPoint = Random.Range(0, PatrollingPoints.Length);
        idleAnim2 = Random.Range(1, 3);
        if (NewPoint == CurrentPoint || idleAnim1 == idleAnim2)
        {
            RandomNumberGenerator();
        }
        else
        {
            CurrentPoint = NewPoint;
            idleAnim1 = idleAnim2;
        }
    }
    IEnumerator GotoNextPath()
    {
        RandomNumberGenerator();
        GetComponent<Animation>().CrossFade("idle" + idleAnim1, 0.5f);
        // The animal idles for 20 seconds before it sets off for the next point.
        yield return new WaitForSeconds(20f);
        Animal.destination = PatrollingPoints[CurrentPoint].position;
        CurrentDestination = PatrollingPoints[CurrentPoint].gameObject;
        if (this.tag == "wild")
        {
            // Wild animals move through water, so they use the swim clip; all other animals run.
            GetComponent<Animation>().CrossFade("swim", 0.5f);
        }
        else
        {
            GetComponent<Animation>().CrossFade("run", 0.5f);
        }
    }
}
