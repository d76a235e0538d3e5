/*
 * Plays looping background music chosen by a scene name and, for battles and towns, by the map
 * stored on GameManager, picking one random clip among those tagged with the matching type.
 * Restart crossfades: it fades the current track out over 1.5 seconds while a second coroutine
 * waits 1.6 seconds, swaps in the new track and raises the volume back to the stored background
 * level. The shared isFadingIn and isFadingOut flags let whichever fade began last stop the
 * other's loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundMusicManager : MonoBehaviour
{
	private bool isFadingOut;
	private bool isFadingIn;
	private string pastScene = string.Empty;
	public AudioSource audioSource;
	public BackgroundMusicClip[] clips;
	public float maxPause = 3f;
	
	/// <summary>
	/// Cached on first access by searching the scene, so later lookups skip the search.
	/// </summary>
	private static BackgroundMusicManager _instance;

	public static BackgroundMusicManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BackgroundMusicManager>();
			}

			return _instance;
		}
	}


	void Start()
	{
		StartMusic("Start");
	}

	/// <summary>
	/// Only "Battle", "Town", "Start" and "Map" pick a clip; any other name, "AdventurerLobby"
	/// included, leaves the current clip in place.
	/// </summary>
	void StartMusic(string LevelToLoad)
	{
		float pauseMusic = Random.Range(0f, maxPause);

		if (LevelToLoad == "Battle")
		{
			switch (GameManager.Instance.currentBattleMap)
			{
			case BattleMap.TomatoBattlefield:
				PlayClip(BackgroundMusicType.tomatobattlefield, pauseMusic);
				break;
			case BattleMap.BloodboundPathway:
				PlayClip(BackgroundMusicType.bloodboundpath, pauseMusic);
				break;
			case BattleMap.BlueberryGardens:
				PlayClip(BackgroundMusicType.blueberrygarden, pauseMusic);
				break;
			case BattleMap.ChiefsTent:
				PlayClip(BackgroundMusicType.chiefestent, pauseMusic);
				break;
			case BattleMap.FearedOblivion:
				PlayClip(BackgroundMusicType.fearedoblivion, pauseMusic);
				break;
			case BattleMap.RailroadJunction:
				PlayClip(BackgroundMusicType.railroadjunction, pauseMusic);
				break;
			case BattleMap.ShrineOfBones:
				PlayClip(BackgroundMusicType.shrineofbones, pauseMusic);
				break;
			case BattleMap.SpikedOutskirts:
				PlayClip(BackgroundMusicType.spikedoutskirts, pauseMusic);
				break;
			case BattleMap.TravelersShortcut:
				PlayClip(BackgroundMusicType.travelersshortcut, pauseMusic);
				break;
			}
		}

		else if (LevelToLoad == "Town")
		{
			switch (GameManager.Instance.currentTownMap)
			{
			case TownMap.EternalFarmland:
				PlayClip(BackgroundMusicType.eternalfarmland, pauseMusic);
				break;
			case TownMap.TravelersRoad:
				PlayClip(BackgroundMusicType.travelersroad, pauseMusic);
				break;
			}
		}

		else if (LevelToLoad == "AdventurerLobby")
		{
		}
		else if (LevelToLoad == "Start")
		{
			PlayClip(BackgroundMusicType.start, pauseMusic);
		}
		else if (LevelToLoad =="Map")
		{
			PlayClip(BackgroundMusicType.map, pauseMusic);
		}
	}

	void PlayClip(BackgroundMusicType backgroundMusicType, float pauseAfter)
	{
		// At least one entry in clips must have the requested type, or indexing below fails.
		var clipsArray = clips.Where(x => x.bgmType == backgroundMusicType).ToList();

		// The integer overload excludes the upper bound, so with 3 matching clips r is 0, 1 or 2.
		var r = Random.Range(0, clipsArray.Count ());

		UnityEngine.AudioClip clip = clipsArray[r].clip;

		audioSource.clip = clip;
		audioSource.Play();
		audioSource.loop = true;
	}

	public void Restart(string LevelToLoad)
	{
		StartCoroutine(AudioFadeOut(audioSource, 1.5f));
		// Both coroutines start together; the fade-in's 1.6-second delay runs just past the
		// 1.5-second fade-out before the track switches.
		StartCoroutine(AudioFadeIn(audioSource, AudioManager.Instance.getBGVolume(), 1.6f, LevelToLoad));
	}

	public IEnumerator AudioFadeOut(AudioSource audioSource, float FadeTime)
	{
		isFadingIn = false;
		isFadingOut = true;

		float startVolume = audioSource.volume;

		while (audioSource.volume > 0)
		{
			// Each step is scaled by the starting volume, so the fade lasts about FadeTime
			// whatever the level: starting at 1 with FadeTime 1.5 loses about 0.67 per second.
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

			yield return null;

			if (!isFadingOut)
			{
				break;
			}
		}
	}

	public IEnumerator AudioFadeIn(AudioSource audioSource, float fullVolume, float initialDelay, string LevelToLoad)
	{
		yield return new WaitForSeconds(initialDelay);

		StartMusic(LevelToLoad);

		// Clearing isFadingOut here makes any fade-out still running exit after its next frame.
		isFadingIn = true;
		isFadingOut = false;

		if (!audioSource.isPlaying)
		{
			audioSource.PlayOneShot(audioSource.clip);
		}


		while (audioSource.volume < fullVolume)
		{
			// The rise is fixed per frame, not per second: reaching 0.6 from 0 takes 20 frames.
			audioSource.volume += .03f;

			yield return null;

			if (!isFadingIn)
			{
				break;
			}
		}
	}
}
