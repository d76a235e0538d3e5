/*
 * Drives the battle scene's overlay: it shows the "Wave N" fly-by, builds one circle marker per
 * wave of the current map and fills them by index, and takes the player back to town. Other code
 * reaches it through the lazily found Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleCanvas : MonoBehaviour {

	private CanvasGroup cg;
	private static BattleCanvas _instance;
	public bool clicksEnabled = true;

	public Text currentWavePermanent;
	public Text currentWaveFlyBy;
	public Animator waveFlyByAnim;

	public GameObject runImage;
	public GameObject circleSet;
	public List<MapCircle>mapCircles = new List<MapCircle>();

	public static BattleCanvas Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<BattleCanvas>();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// The CanvasGroup is fetched on first use and reused afterwards.
	/// </summary>
	public void setCanvasGroup(float f)
	{
		if (cg == null)
		{
			cg = GetComponent <CanvasGroup>();
		}
		cg.alpha = f;
	}

	public void callWaveFlyBy(int _waveNum){
		currentWaveFlyBy.text = "Wave " + _waveNum;
		// Layer 0 at normalized time 0 restarts the clip even if it is already playing.
		waveFlyByAnim.Play("Waves",0,0);
		AudioManager.Instance.playClip(AudioClip.newwave);
	}

	public void setMapCircles(){
		
		// Markers are added in wave order, so list position matches wave index.
		foreach(Wave w in BattleManager.Instance.currentMapWaves)
		{
			var newCircle = (GameObject) Instantiate(Resources.Load("CircleMarker"));
			newCircle.transform.parent = circleSet.transform;
			mapCircles.Add(newCircle.GetComponent<MapCircle>());
		}
	}

	public void fillCircle(int whichCircle){
		// whichCircle must be below the number of markers created by setMapCircles.
		mapCircles[whichCircle].SetFilled(true);
	}

	public void leaveButton(){
		// Raises the leave event before music and loading start, then hides the canvas by setting
		// its alpha to 0.
		EventManager.Instance.CallOnLeaveBattle();

		BackgroundMusicManager.Instance.Restart ("Town");
		LoadingManager.Instance.ProcessLoad("Town",2f);
		setCanvasGroup(0);
	}
}
