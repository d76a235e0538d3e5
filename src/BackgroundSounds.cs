/*
 * Crossfades between two ambience sources on this object, the first for day and the second for
 * night. It checks TimeManager's daylight share every 30 seconds and switches when that share
 * crosses one half. Fade-ins climb toward AudioManager's music level, and the two fade coroutines
 * coordinate through the shared isFadingIn and isFadingOut flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BackgroundSounds : MonoBehaviour
{
    public bool isFadingIn;
    public bool isFadingOut;
    AudioSource[] audioSrc;

    Daycycle daycycle;

    void Start()
    {
        audioSrc = GetComponents<AudioSource>();
        // notset matches neither real state, so the first check always starts a fade.
        daycycle = Daycycle.notset;
        StartCoroutine(checkDaylight());

    }
    IEnumerator checkDaylight()
    {
        if (TimeManager.Instance.getDaylightPercent() > 0.5f)
        {
            print("Its considered daytime here");
            if (daycycle != Daycycle.day)
            {
                // The fade-out starts first because its opening step clears isFadingIn. The
                // fade-in started after it sets the flag back; in the reverse order, the fade-in
                // would stop after one step.
                StartCoroutine(AudioFadeOut(audioSrc[1], 3));
                StartCoroutine(AudioFadeIn(audioSrc[0], AudioManager.Instance.getBGVolume()));
                audioSrc[0].Play();
                daycycle = Daycycle.day;
            }

        }
        else
        {
            print("its nighttime here");
            if (daycycle != Daycycle.night)
            {
                StartCoroutine(AudioFadeOut(audioSrc[0], 3));
                StartCoroutine(AudioFadeIn(audioSrc[1], AudioManager.Instance.getBGVolume()));
                daycycle = Daycycle.night;
            }
        }

        yield return new WaitForSeconds(30);
        StartCoroutine(checkDaylight());

    }
    
    public IEnumerator AudioFadeOut(AudioSource audioSource, float FadeTime)
    {
        isFadingOut = true;
        isFadingIn = false;
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            // Removes startVolume over FadeTime seconds. For example, from 0.6 over 3 seconds the
            // volume drops by 0.2 per second.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;

        }
        audioSource.Stop();
    }

    public IEnumerator AudioFadeIn(AudioSource audioSource, float fullVolume)
    {
        isFadingIn = true;
        isFadingOut = false;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        while (audioSource.volume < fullVolume)
        {
            audioSource.volume += 0.03f;
            yield return null;

            if (!isFadingIn) { break; }

        }
    }

    enum Daycycle
    {
        day,
        night,
        notset
    }
}
