/*
 * Fills a Text with the server message whenever EventManager reports it loaded, falling back to a
 * default line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerMessage : MonoBehaviour {
	/// <summary>
	/// It subscribes only while enabled, so a message that loads while the object is disabled is
	/// not shown until the event fires again.
	/// </summary>
	private void OnEnable()
	{
		EventManager.OnServerMessageLoaded += SetMessage;
	}
	
	private void OnDisable()
	{
		EventManager.OnServerMessageLoaded -= SetMessage;
	}
	
	// Use this for initialization
	void Start () {
		Text message = GetComponent<Text>();
		message.text = "Be the first to hear the latest news!";
	}

	public void SetMessage()
	{
		Text message = GetComponent<Text>();
		// An empty server message falls back to the same default text that Start sets.
		if (GameManager.Instance.serverMessage != string.Empty)
    	{
			message.text = GameManager.Instance.serverMessage;
		}
		else
		{
			message.text = "Be the first to hear the latest news!";
		}
	}
}
