/*
 * Plays the item-sold sound as soon as this canvas starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemSoldCanvas : MonoBehaviour {

	//public 
	public GameObject container;


	void Start(){
		AudioManager.Instance.playClip (AudioClip.itemsold);
	}

}
