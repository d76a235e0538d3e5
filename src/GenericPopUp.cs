using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GenericPopUp : MonoBehaviour {
	void Start(){
		AudioManager.Instance.playClip (AudioClip.slide);
		// Clicks on the world stay blocked while the popup is shown.
		GameManager.Instance.disableClickables =true;
	}

	public void ClickedOk(){
		AudioManager.Instance.playClip (AudioClip.click);
		GameManager.Instance.CallEnableClicks (1f);
		Destroy (gameObject);
	}
}
