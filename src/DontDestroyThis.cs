using UnityEngine;

/// <summary>
/// Keeps this object when a new scene loads.
/// </summary>
public class DontDestroyThis : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Passing the component marks its whole root GameObject, which only works on a root
        // object.
        DontDestroyOnLoad(this);
	}
}
