using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel (menu bar, Escape) with the sound and music sliders that feed AudioManager.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public bool isOpen;
    /// <summary>
    /// Set while a dialog that closes on Escape is open (QuantityCanvas), so that key does not
    /// also open this panel.
    /// </summary>
    public bool isLocked;
    public CanvasGroup cg;
    public Slider soundSlider;
    public Slider musicSlider;

    private static SettingsController _instance;

    public static SettingsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SettingsController>();
            }
            return _instance;
        }
    }

    private void Start()
    {
        soundSlider.onValueChanged.AddListener(AudioManager.Instance.soundLevelChanged);
        musicSlider.onValueChanged.AddListener(AudioManager.Instance.musicLevelChanged);
    }

    private void Update()
    {
        if (!isLocked && Input.GetKeyDown("escape"))
        {
            toggleMenu();
        }
    }

    public void toggleMenu()
    {
        toggleMenu(!isOpen);
    }

    /// <summary>
    /// Opening puts the sliders at the current levels, the loaded ones included; soundLevel is
    /// stored at 0.7 of its slider (AudioManager.soundLevelChanged).
    /// </summary>
    public void toggleMenu(bool shouldOpen)
    {
        if (isOpen != shouldOpen)
        {
            AudioManager.Instance.playClip(AudioClip.slide);
        }
        if (!isOpen && shouldOpen)
        {
            soundSlider.value = AudioManager.Instance.soundLevel / 0.7f;
            musicSlider.value = AudioManager.Instance.musicLevel;
        }
        cg.alpha = shouldOpen ? 1f : 0f;
        cg.blocksRaycasts = shouldOpen;
        cg.interactable = shouldOpen;
        isOpen = shouldOpen;
    }
}
