using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PreloadSingleScene : MonoBehaviour {

	AsyncOperation preloadScene;

	public string preloadSceneName;

	public bool timedActivation;
	public float timeDelay;

	private void Start(){
		StartCoroutine(PreloadScene());

		if (timedActivation) {
			Invoke ("ActivateScene", timeDelay);
		}
	}

	/// <summary>
	/// Activation stays off, so the load stops short of finishing and the yield does not return
	/// until ActivateScene allows it.
	/// </summary>
	IEnumerator PreloadScene(){
		preloadScene = new AsyncOperation ();
		preloadScene = SceneManager.LoadSceneAsync (preloadSceneName);
		preloadScene.allowSceneActivation = false;
		yield return preloadScene;
		Debug.Log ("Preloaded :)");
	}

	/// <summary>
	/// Restarts music for the new scene at the moment the switch is allowed.
	/// </summary>
	public void ActivateScene(){
		//Called when our attack effect plays. Sync the Loading Screen to that of our attack animation!
		preloadScene.allowSceneActivation = true;
		BackgroundMusicManager.Instance.Restart (preloadSceneName);

	}

	/// <summary>
	/// Holds activation back after a timed or manual ActivateScene call.
	/// </summary>
	public void PreventPreload(){//In case we exit battle differently. We don't want to skip the delay then.
		preloadScene.allowSceneActivation = false;
	}
}
