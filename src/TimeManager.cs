/*
 * Runs an in-game clock in which each real minute, timed by a stopwatch, advances the day by one
 * game minute, and a day lasts dayLength such minutes. Start restores the clock, calendar and
 * storm flag from PlayerPrefs, or begins a new game halfway through the first day. Update advances
 * minutes and rolls over days, and a repeating coroutine sets the ambient light and weather icon
 * from the daylight curve. OnApplicationQuit writes the minute, calendar and storm flag back to
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private static TimeManager _instance;
    public bool clearPlayerPrefs = false;
    public GameObject rain1;
    public GameObject rain2;
    public GameObject thunder;
    public GameObject rainLensDrops;
    public EnableDisableAudio rainAudio;
    /// <summary>
    /// Set in Start, on each day rollover and when restoring a save; it drives the rain objects,
    /// rain audio and the weather icon.
    /// </summary>
    private bool isStorm = false;
    [Range(1, 100)]
    public int stormChance;
    public DaylightCycle daylightCycle;
    [Range(2, 48), Tooltip("Enter a number of minutes for a day to last")]
    public int dayLength;
    /// <summary>
    /// GetIsDayTime compares getDaylightPercent against this. With .49 and dayLength 10, it is day
    /// from 2:27 to 7:33.
    /// </summary>
    public float daylightPercentThreshold = .49f;
    private float minAmbientColorValue = .195f;
    private float maxAmbientColorValue = 1f;
    /// <summary>
    /// Added to daylight before coloring, so midnight gives a 0.25 grey, above the .195 floor.
    /// </summary>
    private float ambientColorOffset = .25f;
    public float secondsBetweenLightChecks = 10f;
    public int dayOfWeek = 1;
    public int dayOfMonth = 1;
    public int monthNumber = 1;
    public System.TimeSpan currentTime = new System.TimeSpan(0, 0, 0);
    public System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
    public Animator sunMoonAnimator;
    string formatSeconds;

    #region Singleton Stuff
    /// <summary>
    /// Finds the scene's TimeManager on first access and caches it; returns null when none exists.
    /// </summary>
    public static TimeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TimeManager>();
            }
            return _instance;
        }
    }
     #endregion
    // Use this for initialization;
    void Start()
    {
        // Wipes every saved value before anything is read, so the branch below starts a new game.
        if (clearPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        isStorm = false;
        stopwatch.Start();
        // Only ExitMinutes decides whether a save exists; the other keys are read on that basis.
        if(PlayerPrefs.HasKey("ExitMinutes"))
        {
            if(PlayerPrefs.GetInt("isStorm") == 1)
            {
                isStorm = true;
            }
            // Only whole minutes are stored, so the clock resumes at the start of the saved minute
            // and its seconds are lost.
            currentTime = new System.TimeSpan(0, PlayerPrefs.GetInt("ExitMinutes"), 0);
            dayOfWeek = PlayerPrefs.GetInt("DayOfWeek");
            dayOfMonth = PlayerPrefs.GetInt("DayOfMonth");
            monthNumber = PlayerPrefs.GetInt("MonthNumber");
            // GetInt gives 0 for a missing key, and the calendar counts from 1, so 0 is replaced.
            if (dayOfWeek == 0)
            {
                dayOfWeek = 1;
            }
            if (dayOfMonth == 0)
            {
                dayOfMonth = 1;
            }
            if (monthNumber == 0)
            {
                monthNumber = 1;
            }
        }
        else
        {
            dayOfWeek = 1;
            dayOfMonth = 1;
            monthNumber = 1;
            // Integer division: with dayLength 9 a new game starts at minute 4.
            currentTime = new System.TimeSpan(0, dayLength /2, 0);
            daylightCycle = DaylightCycle.DARKENING;
        }

        // Weather, sun position, icon and day display are applied from the loaded state before the
        // light coroutine begins.
        setStorm(isStorm);
        setSunMoonCycle(getDayCompletePercent());
        setLightingAndWeatherIcon();
        ClockCanvas.Instance.setDay();
        StartCoroutine(setLightValue());
    }

    // Update is called once per frame
    void Update()
    {
        // The game minute advances only after a full real minute. The same stopwatch supplies the
        // seconds shown by getTime and getTimeString.
        if (stopwatch.Elapsed >= new System.TimeSpan(0, 1, 0))
        {
            stopwatch.Reset();
            stopwatch.Start();
            currentTime = currentTime + (new System.TimeSpan(0, 1, 0));
            // Runs after the increment so the day ends on the minute that reaches dayLength.
            resetTime();
        }
        setCycle();
    }

    void resetTime()
    {
        // TimeSpan.Minutes runs 0 to 59, so dayLength's range of 2 to 48 is always reachable.
        if (currentTime.Minutes >= dayLength) //DAY IS OVER
        {
            currentTime = new System.TimeSpan(0, 0, 0);
            setSunMoonCycle(0f);
            // The storm is rolled only here, so the weather holds for a whole day.
            rollForStorm();
            incrementDay();
        }
    }

    void incrementDay()
    {
        dayOfWeek++;
        // A week has 7 days, a month 30 days and a year 12 months.
        if (dayOfWeek == 8)
        {
            dayOfWeek = 1;
        }
        dayOfMonth++;
        if (dayOfMonth == 31)
        {
            dayOfMonth = 1;
            monthNumber++;
            if(monthNumber == 13)
            {
                monthNumber = 1;
            }
        }
        EventManager.Instance.CallNewDay();
        ClockCanvas.Instance.setDay();
    }

    void setCycle()
    {
        // With dayLength 10, minutes 0 to 4 are LIGHTENING and minutes 5 to 9 are DARKENING.
        if (currentTime.Minutes >= dayLength / 2)
        {
            daylightCycle = DaylightCycle.DARKENING;
        }
        else
        {
            daylightCycle = DaylightCycle.LIGHTENING;
        }
    }

    public System.TimeSpan getTime()
    {
        // Pairs the game minute with the stopwatch's seconds; hours are dropped.
        return new System.TimeSpan(0,currentTime.Minutes,stopwatch.Elapsed.Seconds);
    }

    public string getTimeString()
    {
        // Pads single-digit seconds, so minute 3 and 7 seconds reads "3:07".
        if (stopwatch.Elapsed.Seconds < 10)
        {
            formatSeconds = "0" + stopwatch.Elapsed.Seconds;
        } else
        {
            formatSeconds = stopwatch.Elapsed.Seconds.ToString();
        }
        return currentTime.Minutes + ":" + formatSeconds;
    }

    /// <summary>
    /// Fraction of the day elapsed: with dayLength 10 at 5:00, 300 / 600 = 0.5. Start uses it to
    /// place the sun and moon animation.
    /// </summary>
    public float getDayCompletePercent()
    {
        float currTimeSeconds = 0f;
        float fullDaySeconds = 0f;
        float returnPercent = 0f;
        System.TimeSpan currDayTime = getTime();
        System.TimeSpan fullDayTimeSpan = new System.TimeSpan(0, dayLength, 0);
        currTimeSeconds = (float)currDayTime.TotalSeconds;
        fullDaySeconds = (float)fullDayTimeSpan.TotalSeconds;
        returnPercent = currTimeSeconds / fullDaySeconds;
        return returnPercent;
    }

    public float getDaylightPercent()
    {
        //Percentage is 0 at the start of the day and at the end at night.
        //Percentage is 1 at the highest point of the day
        float dayPercent = 0f;

        float halfDayLength = (float)dayLength /2;
        System.TimeSpan currDayTime = getTime();
        float currTimeSeconds = (float)currDayTime.TotalSeconds;
        float halfDaySeconds = halfDayLength * 60;
        
        // Rises from 0 at the start of the day to 1 at midday. With dayLength 10, 150 s gives 150
        // / 300 = 0.5.
        dayPercent = currTimeSeconds / halfDaySeconds;
        if(currTimeSeconds >= halfDaySeconds)
        {
            // In the second half the value falls back to 0. At 450 s it is (300 - 150) / 300 =
            // 0.5.
            dayPercent = (halfDaySeconds - (currTimeSeconds - halfDaySeconds)) / halfDaySeconds;
        }
        return dayPercent;
    }

    public void SceneLoadSetLightInstant()
    {
        // Unlike setLightValue, the sum is not clamped here; GetColorByDaylightPercent only raises
        // values below minAmbientColorValue.
        float _toBecome = getDaylightPercent();
        _toBecome += ambientColorOffset;
        RenderSettings.ambientSkyColor = GetColorByDaylightPercent(_toBecome);
    }

    /// <summary>
    /// Starts a new copy of itself after each wait, so it repeats every secondsBetweenLightChecks
    /// while the object lives. Daylight 0 gives 0.25, and 0.9 gives 1.15, which clamps to 1.
    /// </summary>
    IEnumerator setLightValue()
    {
        float _originalLight = RenderSettings.ambientIntensity;
        float _toBecome = getDaylightPercent();
        _toBecome += ambientColorOffset;
        _toBecome = Mathf.Clamp(_toBecome, minAmbientColorValue, maxAmbientColorValue);
        RenderSettings.ambientSkyColor = GetColorByDaylightPercent(_toBecome);
        ClockCanvas.Instance.setWeatherIcon(isStorm, _toBecome);
        yield return new WaitForSeconds(secondsBetweenLightChecks);
        StartCoroutine(setLightValue());
    }

    /// <summary>
    /// Returns an opaque grey whose channels all equal the input, raised to at least
    /// minAmbientColorValue.
    /// </summary>
    public Color GetColorByDaylightPercent(float _toBecome)
    {
        float _colorDec = _toBecome;
        if (_colorDec < minAmbientColorValue)
        {
            _colorDec = minAmbientColorValue;
        }
        Color _toReturn = new Color(_colorDec, _colorDec, _colorDec, 1);
        return _toReturn;
    }

    public void SetLightValueNow()
    {
        float _originalLight = RenderSettings.ambientIntensity;
        float _toBecome = getDaylightPercent();
        float _interpolateRate = 0f;
        float _currentSmoothing = 6f;
        // No offset is added here, so this is 0.25 darker than the coroutine's color for the same
        // time.
        RenderSettings.ambientSkyColor = GetColorByDaylightPercent(_toBecome);
    }

    public bool GetIsDayTime()
    {
        if (getDaylightPercent() > Instance.daylightPercentThreshold)
        {
            return true;
        }
        return false;
    }

    public void setLightingAndWeatherIcon()
    {
        float _pLight = getDaylightPercent();
        // The icon gets the raw daylight percent, without the offset that setLightValue adds.
        ClockCanvas.Instance.setWeatherIcon(isStorm, _pLight);
        float _RenderSettingsLight = getDaylightPercent();
    }

    public void rollForStorm()
    {
        // The int max is exclusive, so the roll is 1-100. A storm has chance stormChance / 100:
        // 0 never storms and 100 always storms.
        int roll = Random.Range(1, 101);
        if(roll <= stormChance){
            isStorm = true;
        }
        else
        {
            isStorm = false;
        }
        setStorm(isStorm);
    }

    /// <summary>
    /// Turns both rain objects, the lens drops and the thunder on or off together, and fades the
    /// rain audio to match.
    /// </summary>
    void setStorm(bool b)
    {
        rain1.SetActive(b);
        rain2.SetActive(b);
        if(b == true)
        {
            rainAudio.callFadeIn();
        }
        else
        {
            rainAudio.callFadeOut();
        }
        rainLensDrops.SetActive(b);
        thunder.SetActive(b);
    }

    public void setSunMoonCycle(float _percent)
    {
        // The percent is the normalized time (0 to 1) at which the SunMoon state starts on layer
        // 0.
        sunMoonAnimator.Play("SunMoon", 0, (_percent));
    }

    private void OnApplicationQuit()
    {
        // Stores only the minute, so seconds are not saved.
        PlayerPrefs.SetInt("ExitMinutes", currentTime.Minutes);
        PlayerPrefs.SetInt("DayOfWeek", dayOfWeek);
        PlayerPrefs.SetInt("DayOfMonth", dayOfMonth);
        PlayerPrefs.SetInt("MonthNumber", monthNumber);
        int _isStorm = 0;
        if (isStorm == true)
        {
            _isStorm = 1;
        }
        PlayerPrefs.SetInt("isStorm", _isStorm);
    }
}
