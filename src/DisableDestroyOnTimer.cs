/*
 * Waits timer seconds after Start, then deactivates or destroys its own GameObject according to
 * options.
 */
using UnityEngine;
using System.Collections;

public class DisableDestroyOnTimer : MonoBehaviour
{
    public enum Options {destroy,deactivate};
    public Options options;
    public float timer;

	void Start () 
    {
        StartCoroutine(delayedAction(timer));
	}
    IEnumerator delayedAction(float delay)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(delay);
        if (options == Options.deactivate)
        {
            gameObject.SetActive(false);
        }
        if(options == Options.destroy)
        {
            Destroy(gameObject);
        }
    }
}
