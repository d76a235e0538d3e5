/*
 * Wraps one UI Image so other code can show or hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageHolder : MonoBehaviour {
	public Image image;
	public void ToggleImage(bool b){
		image.enabled = b;
	}
}
