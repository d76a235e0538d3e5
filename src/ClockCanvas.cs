/*
 * Shows the game clock: the time text is refreshed from TimeManager every frame, while the date
 * line and weather icon change only when setDay and setWeatherIcon are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockCanvas : MonoBehaviour {
    public CanvasGroup cg;
    public WeatherType weatherType;
    public Text time;
    public Text dayOfWeekMonth;
    public Image weatherIcon;

    //singleton
	private static ClockCanvas _instance;
	public static ClockCanvas Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<ClockCanvas>();
			}
			return _instance;
		}
	}
    void Start ()
    {
        cg = GetComponent<CanvasGroup>();
    }
	void Update () {
        time.text = TimeManager.Instance.getTimeString();
	}

    public void setDay() {
        dayOfWeekMonth.text = Utilities.getDayByNumber(TimeManager.Instance.dayOfWeek) + ", " + Utilities.getMonthByNumber(TimeManager.Instance.monthNumber) + " " + TimeManager.Instance.dayOfMonth;
    }
    /// <summary>
    /// Day sprites are used only when daylightPerc is strictly above TimeManager's threshold, so a
    /// value equal to it shows a night icon; the storm flag then picks between the storm and plain
    /// sprite, loaded by name from Resources.
    /// </summary>
    public void setWeatherIcon(bool isStorm, float daylightPerc) {
        if (daylightPerc > TimeManager.Instance.daylightPercentThreshold) {
            //day
            if(isStorm) {
                weatherIcon.sprite = Resources.Load<Sprite>("Day Storm");
            }
            if(!isStorm) {
                weatherIcon.sprite = Resources.Load<Sprite>("Day");
            }
        }
        else {
            //night
            if (isStorm) {
                weatherIcon.sprite = Resources.Load<Sprite>("Night Storm");
            }
            if (!isStorm) {
                weatherIcon.sprite = Resources.Load<Sprite>("Night");
            }
        }
    }
}
