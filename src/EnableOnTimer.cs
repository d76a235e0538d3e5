/*
 * Starts a coroutine from Start that waits delay seconds, then sets each object in
 * objectsToActivate active, once.
 */
using System.Collections;
using UnityEngine;

public class EnableOnTimer : MonoBehaviour
{
    public GameObject[] objectsToActivate;
    public float delay;

    void Start()
    {
        StartCoroutine(DelayedActivation());
    }

    IEnumerator DelayedActivation()
    {
        yield return new WaitForSeconds(delay);

        foreach (GameObject obj in objectsToActivate)
        {
            obj.SetActive(true);
        }
    }
}
