/*
 * Shows a map name as animated on-screen text and hides it again 1.5 seconds later. The Instance
 * property finds the canvas in the scene once and caches it.
 */
using UnityEngine;
using System.Collections;

public class MapNameCanvas : MonoBehaviour {
    public GameObject MapText;
    private static MapNameCanvas _instance;
    public static MapNameCanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MapNameCanvas>();
            }
            return _instance;

        }
    }
    public void playMapText(string s)
    {
        MapText.SetActive(true);
        MapText.GetComponent<UnityEngine.UI.Text>().text = s;
        // A blend time of 0 switches to the MapName state without any fade between states.
        MapText.GetComponent<Animator>().CrossFade("MapName", 0);
        // Only the newest name's timer runs, so each name shows for its full 1.5 seconds.
        StopAllCoroutines();
        StartCoroutine(mapNameInactive());
    }

    IEnumerator mapNameInactive()
    {
        yield return new WaitForSeconds(1.5f);
        // This runs only if the timer was not stopped by a newer call.
        MapText.SetActive(false);
    }
}
