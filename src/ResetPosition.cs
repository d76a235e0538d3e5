/*
 * After a scene load, sets the object's local y to 2 in Town and Battle and z to 0, keeping x.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour {
	void OnLevelWasLoaded () {
		if (Application.loadedLevelName == "Town")
		{
			transform.localPosition = new Vector3(transform.localPosition.x, 2, 0);
			
			// The Ranalong town map overrides the Town height with 6.
			if (GameManager.Instance.currentTownMap == TownMap.Ranalong)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, 6, 0);
			}
		}
		
		if (Application.loadedLevelName == "Battle")
		{
			transform.localPosition = new Vector3(transform.localPosition.x, 2, 0);
		}
	}
}
