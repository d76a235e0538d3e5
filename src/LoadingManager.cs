using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen that covers scene changes. It must be kept across scenes (DontDestroyThis),
/// since ProcessLoad's coroutine outlives the scene that started it.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    public CanvasGroup cg;

    private static LoadingManager _instance;

    public static LoadingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoadingManager>();
            }
            return _instance;
        }
    }

    public void showLoadingScene(string sceneName)
    {
        cg.alpha = 1f;
        cg.blocksRaycasts = true;
    }

    public void CallHideLoadingScene(string sceneName, float delay)
    {
        StartCoroutine(HideLoadingScene(delay));
    }

    private IEnumerator HideLoadingScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        cg.alpha = 0f;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// Shows the loading screen, waits delay (the callers' music fade-out), loads the scene and
    /// hides the screen once it is in. Application.LoadLevel rather than an async load, since the
    /// Map scene holds a preloaded Battle whose activation is held back, which an async load would
    /// queue behind.
    /// </summary>
    public void ProcessLoad(string sceneName, float delay)
    {
        StartCoroutine(Load(sceneName, delay));
    }

    private IEnumerator Load(string sceneName, float delay)
    {
        showLoadingScene(sceneName);
        yield return new WaitForSeconds(delay);
        Application.LoadLevel(sceneName);
        yield return null;
        CallHideLoadingScene(sceneName, 0f);
    }
}
