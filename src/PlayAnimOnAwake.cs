/*
 * Plays the named Animator state on wake with no blend time.
 */
using UnityEngine;

public class PlayAnimOnAwake : MonoBehaviour {
	public Animator anim;
	public string animationName;
	
	void Awake() {
		anim.CrossFade (animationName, 0f);
	}
}
