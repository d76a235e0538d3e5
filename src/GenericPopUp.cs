using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GenericPopUp : MonoBehaviour {
	void Start(){
		AudioManager.Instance.playClip (AudioClip.slide);
		// Clicks on the world stay blocked while the popup is shown, also against the delay of a
		// popup closed just before.
		GameManager.Instance.disableClickables =true;
		GameManager.Instance.CancelInvoke ("EnableClicks");
	}

	public void ClickedOk(){
		AudioManager.Instance.playClip (AudioClip.click);
		GameManager.Instance.CallEnableClicks (1f);
		Destroy (gameObject);
	}
}
