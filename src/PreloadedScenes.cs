/*
 * Switches scenes behind a loading screen. ActivateScenesBasic restarts background music for the
 * target scene, then, unless the current scene is "Map" or "EpicIntro", starts a coroutine that
 * shows the loading screen, loads the scene asynchronously and hides the loading screen once
 * loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloadedScenes : MonoBehaviour
{

    /// <summary>
    /// Cached singleton reference, filled lazily by Instance.
    /// </summary>
    static PreloadedScenes _instance;

    public static PreloadedScenes Instance
    {
        get
        {
            // Searches the scene on first access or after the cached object is destroyed; the
            // result stays null if no PreloadedScenes exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PreloadedScenes>();
            }

            return _instance;
        }
    }

    //load basic scene
    public void ActivateScenesBasic(string sceneName)
    {
        // Music restarts even when the load below is skipped for Map or EpicIntro.
        BackgroundMusicManager.Instance.Restart(sceneName);
        //handle specific edge cases
        if (Application.loadedLevelName == "Map")
        {
            //done from StartTownMapLoaded()
            return;
        }
        if (Application.loadedLevelName == "EpicIntro")
        {
            //done from start of LoadMap
            return;
        }
        StartCoroutine(ActivateBasicDelayed(sceneName));
    }

    IEnumerator ActivateBasicDelayed(string sceneName)
    {

        LoadingManager.Instance.showLoadingScene(sceneName);
        AsyncOperation preloadScene = new AsyncOperation();
        preloadScene = SceneManager.LoadSceneAsync(sceneName);
        // Yielding the AsyncOperation resumes the coroutine only after the scene has finished
        // loading, so the loading screen is hidden with no delay after that.
        yield return preloadScene;

        LoadingManager.Instance.CallHideLoadingScene(sceneName, 0.0f);
    }

    public void CallPreload()
    {

        //handle specific edge cases
        if (Application.loadedLevelName == "Map")
        {
            //done from StartTownMapLoaded()
            return;
        }

        if (Application.loadedLevelName == "EpicIntro")
        {
            //done from StartTownMapLoaded()
            return;
        }
    }
}
