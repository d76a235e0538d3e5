/*
 * Plays the game's sound effects from the AudioSource components on this object and holds the
 * effect and music volume levels. Start collects those sources and applies the effect level.
 * playAttackSound, playDeathSound, Hover and PlayGreeting turn game events into clip identifiers,
 * and playClip maps each identifier to fixed source indexes, so the order of the AudioSource
 * components decides which sound plays. soundLevelChanged and musicLevelChanged push new levels to
 * the effect sources and to the background music and ambience. Other code reaches the manager
 * through the static Instance property.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [AddComponentMenu("Audio-Control/Test Region")]

    AudioSource[] audioSrc;

    //0 sword swing1
    //1 sword swing2
    //2 sword swing3
    //3 punch swing1
    //4 punch swing 2
    //5 punch swing 3
    //6 punch swing 4

    public float soundLevel;
    public float origSoundLevel;

    /// <summary>
    /// Volume for music and ambience. It is stored here, applied by musicLevelChanged, and read by
    /// BackgroundSounds when a fade-in starts; it is never applied to the effect sources.
    /// </summary>
    public float musicLevel;

    GameObject soulAudio;
    GameObject punchAudio;
    GameObject indAudio;
    GameObject swordAudio;
    GameObject FirstAidAudio;
    GameObject lockAudio;

    static AudioManager _instance;
    /// <summary>
    /// On first access, this finds the first active AudioManager in the scene and caches it. It
    /// returns null while none exists. After the cached object is destroyed, Unity's overloaded
    /// null check makes the next access search again.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AudioManager>();
            }
            return _instance;
        }
    }

    private void Start()
    {
        //Stops this gameobject from being being destoryed when ChangeSceen
        DontDestroyOnLoad(this);
        // GetComponents returns the sources in the order they sit on the object. Every index in
        // playClip and stopClip refers to that order, so reordering or removing a component
        // changes which sound each identifier plays.
        audioSrc = GetComponents<AudioSource>();

        // Applies the stored effect level to the sources as soon as they are known.
        setLevels();
    }

    public void setLevels()
    {
        print("Set the audio levels for volume here");

        float sound = getSFXVolume();
        float music = getBGVolume();

        // The event is raised before the loop, but soundLevel is already stored by then. Listeners
        // that read getSFXVolume therefore get the new value.
        EventManager.Instance.CallAudioLevelChanged();

        foreach (AudioSource source in audioSrc)
        {
            source.volume = sound;
        }
    }

    public float getSFXVolume()
    {
        return soundLevel;
    }

    public float getBGVolume()
    {
        return musicLevel;
    }

    /// <summary>
    /// Maps a hit type to its clip. Any type without a case plays nothing.
    /// </summary>
    public void playAttackSound(HitSoundType _hitSoundType)
    {


        switch (_hitSoundType)
        {
            case HitSoundType.sword:
                playClip(AudioClip.sword);
                break;
            case HitSoundType.fist:
                playClip(AudioClip.fist);
                break;
            case HitSoundType.pistol:
                playClip(AudioClip.pistol);
                break;
            case HitSoundType.squishyfist:
                playClip(AudioClip.squishyfist);
                break;
            case HitSoundType.shotgun:
                playClip(AudioClip.shotgun);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// blackfeather and redjuice share the tomatoDeath clip. Unlisted death types are silent.
    /// </summary>
    public void playDeathSound(DeathType _deathType)
    {
        switch (_deathType)
        {
            case DeathType.blackfeather:
                playClip(AudioClip.tomatoDeath);
                break;
            case DeathType.redjuice:
                playClip(AudioClip.tomatoDeath);
                break;
            case DeathType.malescream:
                playClip(AudioClip.maledeath);
                break;
            case DeathType.femalescream:
                playClip(AudioClip.femaledeath);
                break;
            default:
                break;
        }
    }

    public void Hover()
    {
        playClip(AudioClip.hover);
    }

    /// <summary>
    /// Stops source 24, the source that playClip uses for the hover clip.
    /// </summary>
    public void StopHover()
        {
            stopClip(AudioClip.hover);
    }

    /// <summary>
    /// Each identifier is bound to a fixed source index and played with PlayOneShot on that
    /// source's own clip, so repeated calls can overlap on one source. Identifiers without a case
    /// do nothing. An index beyond the number of sources on the object throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void playClip(AudioClip clip)
    {
        switch (clip)
        {
            case AudioClip.sword: //0 1 2
                // Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2 with
                // equal chance and picks one of sources 0 to 2.
                int randNumber = Random.Range(0, 3);
                if (randNumber == 0)
                {
                    audioSrc[0].PlayOneShot(audioSrc[0].clip);
                }

                if (randNumber == 1)
                {
                    audioSrc[1].PlayOneShot(audioSrc[1].clip);
                }
                if (randNumber == 2)
                {
                    audioSrc[2].PlayOneShot(audioSrc[2].clip);
                }
                break;

            case AudioClip.fist://3 4 5 6

                // Yields 0 to 3, selecting one of sources 3 to 6.
                randNumber = Random.Range(0, 4);

                if (randNumber == 0)
                {
                    audioSrc[3].PlayOneShot(audioSrc[3].clip);
                }

                if (randNumber == 1)
                {
                    audioSrc[4].PlayOneShot(audioSrc[4].clip);
                }
                if (randNumber == 2)
                {
                    audioSrc[5].PlayOneShot(audioSrc[5].clip);
                }
                if (randNumber == 3)
                {
                    audioSrc[6].PlayOneShot(audioSrc[6].clip);
                }

                break;
            case AudioClip.tomatoDeath:
                // Float Random.Range includes both ends. A pitch between 0.7 and 1 plays the clip
                // up to 30 percent slower and lower. The pitch stays on the source until a later
                // call changes it.
                audioSrc[7].pitch = Random.Range(0.7f, 1f);
                audioSrc[7].PlayOneShot(audioSrc[7].clip);
                break;
            case AudioClip.run1:
                // Footstep sources get a narrower spread, 0.85 to 1, so repeated steps vary only
                // slightly. stopClip can halt these two sources.
                audioSrc[8].pitch = Random.Range(0.85f, 1f);
                audioSrc[8].PlayOneShot(audioSrc[8].clip);
                break;

            case AudioClip.run2:
                audioSrc[9].pitch = Random.Range(0.85f, 1f);
                audioSrc[9].PlayOneShot(audioSrc[9].clip);
                break;
            // Cases without a pitch line keep the source's initial pitch, since nothing here
            // changes it.
            case AudioClip.newwave:
                audioSrc[10].PlayOneShot(audioSrc[10].clip);
                break;
            case AudioClip.pistol:
                audioSrc[11].pitch = Random.Range(0.85f, 1f);
                audioSrc[11].PlayOneShot(audioSrc[11].clip);
                break;
            case AudioClip.amitydown:
                audioSrc[12].PlayOneShot(audioSrc[12].clip);
                break;
            case AudioClip.amityup:
                audioSrc[13].PlayOneShot(audioSrc[13].clip);
                break;
            case AudioClip.ashley1:
                audioSrc[14].pitch = Random.Range(0.85f, 1f);
                audioSrc[14].PlayOneShot(audioSrc[14].clip);
                break;

            case AudioClip.ashley2:
                audioSrc[15].pitch = Random.Range(0.85f, 1f);
                audioSrc[15].PlayOneShot(audioSrc[15].clip);
                break;

            case AudioClip.charunlock:
                audioSrc[16].PlayOneShot(audioSrc[16].clip);
                break;
            case AudioClip.click:
                // Clicks get the narrowest spread, 0.9 to 1.
                audioSrc[17].pitch = Random.Range(0.9f, 1f);
                audioSrc[17].PlayOneShot(audioSrc[17].clip);
                break;

            case AudioClip.equiparmor:
                audioSrc[18].pitch = Random.Range(0.7f, 1f);
                audioSrc[18].PlayOneShot(audioSrc[18].clip);
                break;

            case AudioClip.equipweapon:
                audioSrc[19].pitch = Random.Range(0.7f, 1f);
                audioSrc[19].PlayOneShot(audioSrc[19].clip);
                break;
            case AudioClip.slide:

                audioSrc[20].pitch = Random.Range(0.7f, 1f);
                audioSrc[20].PlayOneShot(audioSrc[20].clip);
                break;
            case AudioClip.questaccept:
                audioSrc[21].PlayOneShot(audioSrc[21].clip);
                break;
            case AudioClip.questredeemed:
                audioSrc[22].PlayOneShot(audioSrc[22].clip);
                break;
            case AudioClip.levelup:
                audioSrc[23].PlayOneShot(audioSrc[23].clip);
                break;
            case AudioClip.hover:
                audioSrc[24].PlayOneShot(audioSrc[24].clip);
                break;
            case AudioClip.healing:
                audioSrc[25].PlayOneShot(audioSrc[25].clip);
                break;
            case AudioClip.sell:
                audioSrc[26].PlayOneShot(audioSrc[26].clip);
                break;
            case AudioClip.chopnorris:
                audioSrc[27].PlayOneShot(audioSrc[27].clip);
                break;
            case AudioClip.wave:
                audioSrc[28].PlayOneShot(audioSrc[28].clip);
                break;
            case AudioClip.disabled:
                audioSrc[29].PlayOneShot(audioSrc[29].clip);
                break;

            case AudioClip.maledeath:
                audioSrc[30].pitch = Random.Range(0.65f, 1f);
                audioSrc[30].PlayOneShot(audioSrc[30].clip);
                break;
            case AudioClip.femaledeath:
                audioSrc[31].pitch = Random.Range(0.65f, 1f);
                audioSrc[31].PlayOneShot(audioSrc[31].clip);
                break;

            case AudioClip.malehurt:
                // All three hurt sources get a fresh pitch before one is chosen. Whichever one
                // plays therefore has a random pitch from 0.65 to 1.
                audioSrc[32].pitch = Random.Range(0.65f, 1f);
                audioSrc[33].pitch = Random.Range(0.65f, 1f);
                audioSrc[34].pitch = Random.Range(0.65f, 1f);
                randNumber = Random.Range(0, 3);
                if (randNumber == 0)
                {
                    audioSrc[32].PlayOneShot(audioSrc[32].clip);
                }

                if (randNumber == 1)
                {
                    audioSrc[33].PlayOneShot(audioSrc[33].clip);
                }
                if (randNumber == 2)
                {
                    audioSrc[34].PlayOneShot(audioSrc[34].clip);
                }
                break;

            case AudioClip.femalehurt:
                audioSrc[35].pitch = Random.Range(0.65f, 1f);
                audioSrc[36].pitch = Random.Range(0.65f, 1f);
                audioSrc[37].pitch = Random.Range(0.65f, 1f);
                randNumber = Random.Range(0, 3);
                if (randNumber == 0)
                {
                    audioSrc[35].PlayOneShot(audioSrc[35].clip);
                }

                if (randNumber == 1)
                {
                    audioSrc[36].PlayOneShot(audioSrc[36].clip);
                }
                if (randNumber == 2)
                {
                    audioSrc[37].PlayOneShot(audioSrc[37].clip);
                }
                break;
            case AudioClip.squishyfist:
                // From this case on, the pitch spread widens to 0.6 to 1.
                audioSrc[38].pitch = Random.Range(0.6f, 1f);
                audioSrc[38].PlayOneShot(audioSrc[38].clip);
                break;
            case AudioClip.shotgun:
                audioSrc[39].pitch = Random.Range(0.6f, 1f);
                audioSrc[39].PlayOneShot(audioSrc[39].clip);
                break;

            case AudioClip.scottgradog:
                audioSrc[40].pitch = Random.Range(0.6f, 1f);
                audioSrc[40].PlayOneShot(audioSrc[40].clip);
                break;

            case AudioClip.tr8r:
                audioSrc[41].pitch = Random.Range(0.6f, 1f);
                audioSrc[41].PlayOneShot(audioSrc[41].clip);
                break;
            case AudioClip.zakira:
                audioSrc[42].pitch = Random.Range(0.6f, 1f);
                audioSrc[42].PlayOneShot(audioSrc[42].clip);
                break;
            case AudioClip.questfinished:
                audioSrc[43].pitch = Random.Range(0.6f, 1f);
                audioSrc[43].PlayOneShot(audioSrc[43].clip);
                break;
            case AudioClip.bazaar:
                audioSrc[44].pitch = Random.Range(0.6f, 1f);
                audioSrc[44].PlayOneShot(audioSrc[44].clip);
                break;
            case AudioClip.itemsold:
                audioSrc[45].pitch = Random.Range(0.6f, 1f);
                audioSrc[45].PlayOneShot(audioSrc[45].clip);
                break;

        }
    }

    /// <summary>
    /// Only run1, run2 and hover have a source to stop here; any other identifier does nothing.
    /// </summary>
    public void stopClip(AudioClip clip)
    {
        switch (clip)
        {
            case AudioClip.run1:
                audioSrc[8].Stop();
                break;
            case AudioClip.run2:
                audioSrc[9].Stop();
                break;
            case AudioClip.hover:
                audioSrc[24].Stop();
                break;
        }
    }

    /// <summary>
    /// Stores the level and sets it at once on the music and the ambience that play; later fade-ins
    /// read it through getBGVolume.
    /// </summary>
    public void musicLevelChanged(float f)
    {
        // The level is stored first so that the getBGVolume calls below, and any later fade-in,
        // see the new value.
        musicLevel = f;
        BackgroundMusicManager.Instance.audioSource.volume = getBGVolume();
        BackgroundSounds backgroundSounds = FindObjectOfType<BackgroundSounds>();
        // FindObjectOfType can return null, in which case only the music source is updated.
        if (backgroundSounds != null)
        {
            foreach (AudioSource source in backgroundSounds.GetComponents<AudioSource>())
            {
                // Stopped ambience sources keep their faded-out volume. A later AudioFadeIn then
                // still ramps up from there instead of starting at full level.
                if (source.isPlaying) source.volume = getBGVolume();
            }
        }
    }

    public void soundLevelChanged(float f)
    {
        // The incoming value is scaled to 70 percent before it is stored, so 1 becomes 0.7 and 0.5
        // becomes 0.35. getSFXVolume and every effect source then use the scaled value.
        f *= 0.7f;
        soundLevel = f;
        setLevels();

    }

    /// <summary>
    /// Matches the title exactly, including case and punctuation. Titles without a case play
    /// nothing.
    /// </summary>
    public void PlayGreeting(string npcTitle)
    {
        switch (npcTitle)
        {
            case "Ashley Flair":
                // There are two greeting variants; integer Random.Range(0, 2) yields 0 or 1 with
                // equal chance.
                int greeting = Random.Range(0, 2);
                if (greeting == 0)
                {
                    playClip(AudioClip.ashley1);
                }
                else if (greeting == 1)
                {
                    playClip(AudioClip.ashley2);
                }
                break;
            case "Chop Norris":
                playClip(AudioClip.chopnorris);
                break;
            case "TR-8R":
                playClip(AudioClip.tr8r);
                    break;
            case "Scott Gradog":
                playClip(AudioClip.scottgradog);
                break;
            case "Zakira":
                playClip(AudioClip.zakira);
                break;
            default:
                break;

        }
    }

}
