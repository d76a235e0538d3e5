/*
 * Fades a door's canvas in or out by how near the lead adventurer stands, and on click moves the
 * party to the door's town map. Once enabled, a coroutine checks the distance every second and
 * starts a fade each time. The fade steps the canvas alpha by 0.1 per frame and then sets
 * isVisible. Clicking switches the town map, places the adventurers, leaves a return point at this
 * door's probe for mini-room doors, shows the map name and shifts the camera for some maps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Door : MonoBehaviour {

	public bool isMiniRoom;
	public CanvasGroup cg;
	public bool isVisible;
	private Adventurer leadAdventurer;
	public Transform locationProbe;

	public TownMap townMap;
	public bool isStarted;

	public float showingDistance = 7f;

	private void OnEnable(){
		isStarted = true;
		leadAdventurer = GameManager.Instance.GetLeadAdventurer ();
		StartCoroutine (CheckDistance ());
	}

	/// <summary>
	/// Distance is measured in x and y only. At exactly showingDistance neither fade starts, and
	/// the coroutine restarts itself after each one-second wait so the check repeats.
	/// </summary>
	private IEnumerator CheckDistance(){

		Vector2 calcPlayer = new Vector2(leadAdventurer.gameObject.transform.position.x, leadAdventurer.gameObject.transform.position.y);
		Vector2 calcDoor = new Vector2 (locationProbe.position.x,locationProbe.position.y);

		float calcDist = Vector2.Distance (calcPlayer, calcDoor);
		if(calcDist < showingDistance){
			callFadeCanvas (1f);
		}

		if(calcDist > showingDistance){
			callFadeCanvas (0f);
		}

		yield return new WaitForSeconds (1f);
		StartCoroutine (CheckDistance ());
	}

	public void callFadeCanvas(float _desiredAlpha){
		StartCoroutine (fadeCanvas(_desiredAlpha));
	}

	/// <summary>
	/// Example: from alpha 0 to 1 the loop sets 0, 0.1, 0.2 and so on, one step per frame. Float
	/// drift can skip the last step, so the target is assigned exactly after the loops.
	/// </summary>
	private IEnumerator fadeCanvas(float _newAlpha){
		float _currentAlpha = cg.alpha;
		if(_newAlpha < _currentAlpha){
			for(float alpha = _currentAlpha; alpha >= _newAlpha; alpha -= 0.1f){
				yield return new WaitForSeconds (0f);
				cg.alpha = alpha;
			}
		}
		if(_newAlpha > _currentAlpha){
			for(float alpha = _currentAlpha; alpha <= _newAlpha; alpha += 0.1f){
				yield return new WaitForSeconds (0f);
				cg.alpha = alpha;
			}
		}

		cg.alpha = _newAlpha;
		if(cg.alpha == 1f){
			isVisible = true;
		} else {
			isVisible = false;
		}
	}

	public void DoorClicked() {
		Debug.Log ("Load:" + townMap);

		TownManager.Instance.CloseAllTownMaps ();
		TownManager.Instance.SetTownMap (townMap);

		// Ordinary doors pass a null spawn point. Mini-room doors pass the return point left by
		// the previous door click, read here before it is replaced below.
		Transform _calcSpawnpoint = null;
		if (isMiniRoom == true) {
			_calcSpawnpoint = TownManager.Instance.remoteLocationReturnSpawnPoint;
		}

		GameManager.Instance.SetAdventurersTownPosition (false, _calcSpawnpoint);
		TownManager.Instance.CallBlackFadeIn();
		GameManager.Instance.RandomizeAdventurerPositions();

		// Saves this door's probe position as the return point for the next mini-room door, in
		// place of the previous one.
		if (TownManager.Instance.remoteLocationReturnSpawnPoint != null) Destroy (TownManager.Instance.remoteLocationReturnSpawnPoint.gameObject);
		GameObject returnSpawnPoint = new GameObject ();
		returnSpawnPoint.transform.position = new Vector3(locationProbe.transform.position.x, locationProbe.transform.position.y, 0);
		TownManager.Instance.remoteLocationReturnSpawnPoint = returnSpawnPoint.transform;

		MapNameCanvas.Instance.playMapText (GameManager.Instance.formalMapName(townMap));


		// Camera x depends on the target map and, for Ranalong, on the map being left, so
		// currentTownMap is updated only after this.
		Vector3 _calcPos = CameraManager.Instance.currentCamera.transform.position;

		if(townMap == TownMap.Ranalong &GameManager.Instance.currentTownMap == TownMap.ImperialPalace ){
			CameraManager.Instance.currentCamera.transform.position = new Vector3 (109, _calcPos.y,_calcPos.z);
		}else if (townMap == TownMap.Ranalong &GameManager.Instance.currentTownMap == TownMap.BellyOfTheBeast ){
			CameraManager.Instance.currentCamera.transform.position = new Vector3 (50, _calcPos.y,_calcPos.z);
		} else if (townMap == TownMap.BellyOfTheBeast) {
			CameraManager.Instance.currentCamera.transform.position = new Vector3 (40, _calcPos.y,_calcPos.z);
		}else if (townMap == TownMap.ImperialPalace) {
			CameraManager.Instance.currentCamera.transform.position = new Vector3 (-46, _calcPos.y,_calcPos.z);
		}


		GameManager.Instance.currentTownMap = townMap;
	}
}
