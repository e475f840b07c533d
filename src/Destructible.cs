/*
 * Makes props break when struck by the right tool: an axe for trees, a hammer for rocks and wooden
 * crates. Using the wrong tool shows a popup through GameUIControl instead. A valid hit raises
 * LevelManager and PlayerPrefs counters where they apply. It then calls DestroyAndInstantiate,
 * which swaps in the broken model and may drop a reward, and plays the crush sound.
 */
using UnityEngine;

public class Destructible : MonoBehaviour {
    public GameObject destroyedVersion;
    public GameObject[] Reward;
    public AudioClip CrushImpact;

    void DestroyAndInstantiate ()
    {
        // The broken model is parented to this object below, so it is removed with it after 5
        // seconds.
        GameObject broken = Instantiate(destroyedVersion, transform.position, transform.rotation);
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<BoxCollider>().enabled = false;
        // The collider is off, so gravity is turned off to stop the hidden body from falling
        // through the ground before it is destroyed.
        GetComponent<Rigidbody>().useGravity = false;
        broken.transform.parent = transform;
        Destroy(gameObject,5f);
        // Random.Range(0, 3) returns 0, 1 or 2, so the reward has a 2-in-3 chance. Trees and rocks
        // never drop one, so in practice only other tags, such as wooden crates, do.
        int roll = Random.Range(0, 3);
        if (roll != 0 && tag!= "tree" && tag != "rock")
        {
            
            // The reward spawns 0.5 units above the object's position.
            Instantiate(Reward[Random.Range(0, Reward.Length)], new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), transform.rotation);
        }
  
    }

    private void OnCollisionEnter(Collision col)
    {
        
        if (col.gameObject.tag == "axe")
        {
            if (this.tag == "tree")
            {
                Debug.Log("Tree");
                // The counter is raised before ManageLevelsThatRequireCollectionOfObjects runs, so
                // the check counts this tree.
                GameObject.Find("GameManager").GetComponent<LevelManager>().WoodAchieved += 1;
                GameObject.Find("GameManager").GetComponent<LevelManager>().ManageLevelsThatRequireCollectionOfObjects();
                DestroyAndInstantiate();
                CrushImpactClip();
                PlayerPrefs.SetInt("Wood", PlayerPrefs.GetInt("Wood") + 1);
                PlayerPrefs.Save();
            }
            if(this.tag=="rock")
            {
                Debug.Log("please use hammer to broke rocks");
                StartCoroutine(GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupShow());
                GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupText.text = "Please use hammer to broke rocks.";
            }
            if(tag == "woodenCrade")
            {
                StartCoroutine(GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupShow());
                GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupText.text = "Please use hammer to broke wooden crade.";
            }
        }
        if(col.gameObject.tag=="hammer")
        {
            if (this.tag == "tree")
            {
                Debug.Log("please use axe to cut trees");
                StartCoroutine(GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupShow());
                GameObject.Find("GameManager").GetComponent<GameUIControl>().InGamePopupText.text = "Please use axe to cut trees.";
            }
            if(this.tag=="rock")
            {
                Debug.Log("Rock");
                GameObject.Find("GameManager").GetComponent<LevelManager>().RockAchieved += 1;
                GameObject.Find("GameManager").GetComponent<LevelManager>().ManageLevelsThatRequireCollectionOfObjects();
                DestroyAndInstantiate();
                CrushImpactClip();
                PlayerPrefs.SetInt("Rock", PlayerPrefs.GetInt("Rock") + 1);
                PlayerPrefs.Save();
            }
            if(this.tag=="woodenCrade")
            {
                DestroyAndInstantiate();
                CrushImpactClip();
                // Crates also remove their minimap marker. Trees and rocks do not.
                Destroy(GetComponent<bl_MiniMapItem>().cacheItem);
            }
        }
    }

    void CrushImpactClip()
    {
        // A new crush sound does not start while one is still playing, which avoids restarting it
        // on rapid hits.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = CrushImpact;
            GetComponent<AudioSource>().Play();
        }
    }
}
