/*
 * Keeps the camera aimed at Target and adjusts its position by distance. Beyond 15 units it closes
 * in at 3 units per second; within 10 units it only rises toward a height of 10. Between these
 * distances it only turns to face the target.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    public Transform Target;
    public float Distance;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // Running in LateUpdate means the camera reacts to the target's position after that
        // frame's movement.
        transform.LookAt(Target);
        Distance = Vector3.Distance(Target.position, transform.position);

        if(Distance < 10)
        {
            if(transform.position.y < 10)
            {
                // This step is 0.03 per frame without Time.deltaTime, so the climb speed depends
                // on frame rate.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 10, transform.position.z), 0.03f);
            }
        }
        if(Distance >=15)
        {
            // At a 0.02 s frame, this moves the camera 0.06 units toward the target.
            transform.position = Vector3.MoveTowards(transform.position, Target.position, 3*Time.deltaTime);
            if(transform.position.y <10)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 10, transform.position.z), 0.03f);
            }
        }
    }
}
