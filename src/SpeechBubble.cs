using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the "SpeechBubb" prefab that NPCManager puts over a talking townsperson.
/// </summary>
public class SpeechBubble : MonoBehaviour
{
    public Text message;

    /// <summary>
    /// Picks the bubble style for the message: yellow when a reply follows, white when it does
    /// not; the same states NPCManager picks from currentMessageResponseRequired.
    /// </summary>
    public void SetResponseType(bool isResponseRequired)
    {
        GetComponent<Animator>().CrossFade(isResponseRequired ? "YellowSpeechBubbleIn" : "WhiteSpeechBubbleIn", 0f);
    }
}
