/*
 * Each fixed step snaps this object to the followed NPC's position plus offsetPosition.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {

    public NPCController npcControllerToFollow;

    public Vector3 offsetPosition = new Vector3(3.0f, 3.0f, 0.0f);
	
	void FixedUpdate () {
        transform.position = npcControllerToFollow.gameObject.transform.position + offsetPosition;
	}
}
