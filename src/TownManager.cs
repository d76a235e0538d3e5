/*
 * Switches the active town map, the camera blur and cloud effects, and the current NPC set, and
 * plays a fade-in from black. Each frame, unless input is locked or a UI panel is open, it casts a
 * ray from the mouse and passes a left click to the ClickableObject on the hit object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TownManager : MonoBehaviour
{
	public Animator blackFadeIn;
	public GameObject[] currentNPCs;
	public Transform remoteLocationReturnSpawnPoint;
	private static TownManager _instance;

	public List<TownNPCs> townNPCs = new List<TownNPCs>();
	public List<GameObject> townMap = new List<GameObject>();

	/// <summary>
	/// Singleton Instance for the Town Manager
	/// </summary>
	public static TownManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<TownManager>();
			}

			return _instance;
		}
	}

	public void CloseAllTownMaps()
	{
		foreach(GameObject go in townMap)
		{
			go.SetActive(false);
		}
	}

	public void CallBlackFadeIn()
	{
		blackFadeIn.gameObject.SetActive(true);
		// A transition time of zero starts the FadeInScene state immediately.
		blackFadeIn.CrossFade("FadeInScene", 0);
	}

	public void SetTownMap(TownMap _townMap)
	{
		// Expects townNPCs to hold an entry for this map; the first match supplies currentNPCs.
		this.currentNPCs = townNPCs.Where(x => x.townMap == _townMap).FirstOrDefault().NPCObject;
		// Both effects are turned off first so that only the maps below turn them back on;
		// EternalFarmland keeps them off.
		CameraManager.Instance.cameraEffects.blur.SetActive(false);
		CameraManager.Instance.cameraEffects.clouds.SetActive(false);

		// Maps use fixed townMap indices 0 to 4; this only activates one and closes none, which
		// CloseAllTownMaps handles.
		if (_townMap == TownMap.EternalFarmland)
		{
			townMap[0].SetActive(true);
		}
		if (_townMap == TownMap.TravelersRoad)
		{
			CameraManager.Instance.cameraEffects.blur.SetActive(true);
			CameraManager.Instance.cameraEffects.clouds.SetActive(true);
			townMap[1].SetActive(true);
		}
		if (_townMap == TownMap.Ranalong)
		{
			CameraManager.Instance.cameraEffects.blur.SetActive(true);
			CameraManager.Instance.cameraEffects.clouds.SetActive(true);
			townMap[2].SetActive(true);
		}
		if (_townMap == TownMap.ImperialPalace)
		{
			CameraManager.Instance.cameraEffects.blur.SetActive(true);
			CameraManager.Instance.cameraEffects.clouds.SetActive(true);
			townMap[3].SetActive(true);
		}
		if (_townMap == TownMap.BellyOfTheBeast)
		{
			CameraManager.Instance.cameraEffects.blur.SetActive(true);
			CameraManager.Instance.cameraEffects.clouds.SetActive(true);
			townMap[4].SetActive(true);
		}
	}

	void Update()
	{
		if (!GameManager.Instance.inputLocked)
		{
			raycasts();
		}
	}

	void raycasts()
	{
		// World clicks are ignored while any of these panels is open.
		if (InventoryController.Instance.isOpen || EquipmentController.Instance.isOpen || SkillsCanvasController.Instance.isOpen
		  || QuestJournalCanvas.Instance.isOpen || SettingsController.Instance.isOpen)
		{
			return;
		}

		if (!Camera.main)
		{
			return;
		}
		// Returns ray 
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			{
				// If left mouse is down
				if (Input.GetMouseButtonDown(0))
				{
					// Physics.Raycast reports only the nearest collider, checked on the frame the
					// button goes down.
					ClickableObject clickable = hit.collider.gameObject.GetComponent<ClickableObject>();
					if (clickable != null)
					{
						clickable.OnClick();
					}
				}
			}
		}
	}
}
