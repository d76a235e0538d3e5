/*
 * Fades the attached AudioSource in or out in coroutines; starting one fade clears the other's
 * flag, so an opposite fade still running stops on its next frame.
 */
using System.Collections;
using UnityEngine;

public class EnableDisableAudio : MonoBehaviour {
    public bool isFadingIn;
    public bool isFadingOut;
    private AudioSource audioSource;

    private void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    public void callFadeIn() {
        // callFadeIn can run before Start has cached the source, so it fetches the source here if
        // needed.
        if (audioSource == null) {
            audioSource = GetComponent<AudioSource>();
        }
        StartCoroutine(AudioFadeIn(audioSource, 1));
    }

    public void callFadeOut() {
        if (audioSource == null) {
            audioSource = GetComponent<AudioSource>();
        }
        StartCoroutine(AudioFadeOut(audioSource, 3));
    }

    public IEnumerator AudioFadeOut(AudioSource audioSource, float FadeTime) {
        isFadingIn = false;
        isFadingOut = true;
        var startVolume = audioSource.volume;

        while (audioSource.volume > 0) {
            // Each step is a share of the starting volume scaled by frame time: from 0.9 with
            // FadeTime 3, about 0.3 is lost per second, so the sound is silent after roughly three
            // seconds.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;

            if (!isFadingOut) {
                yield break;
            }
        }
    }

    public IEnumerator AudioFadeIn(AudioSource audioSource, float fullVolume) {
        isFadingIn = true;
        isFadingOut = false;
        if (!audioSource.isPlaying) {
            audioSource.Play();
        }

        while (audioSource.volume < fullVolume) {
            // The step is fixed per frame, not per second, so reaching 1 from silence takes about
            // 34 frames whatever the frame rate.
            audioSource.volume += .03f;
            yield return null;

            if (!isFadingIn) {
                yield break;
            }
        }
    }
}
