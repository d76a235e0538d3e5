/*
 * Gives scene-wide access to one animator that switches at once to full-screen black fade-in or
 * fade-out states.
 */
using UnityEngine;

public class FadeInOutCanvas : MonoBehaviour
{
    public Animator anim;

    private static FadeInOutCanvas _instance;
    public static FadeInOutCanvas Instance
    {
        get
        {
            // Searches the scene only when the cached reference is null, which includes a
            // destroyed instance.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FadeInOutCanvas>();
            }

            return _instance;
        }
    }

    public void FadeIn()
    {
        Debug.Log("FadeIn");
        // A transition time of zero jumps straight to the state without blending.
        anim.CrossFade("BlackFadeIn", 0);
    }

    public void FadeOut()
    {
        Debug.Log("FadOut");
        anim.CrossFade("BlackFadeOut", 0);
    }
}
