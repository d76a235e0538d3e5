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
        // A zero transition time switches to the MapName state with no blending.
        MapText.GetComponent<Animator>().CrossFade("MapName", 0);
        // Each call starts its own timer, so an earlier call can hide a newer name before 1.5
        // seconds pass.
        StartCoroutine(mapNameInactive());
    }

    IEnumerator mapNameInactive()
    {
        yield return new WaitForSeconds(1.5f);
        MapText.SetActive(false);
    }
}
