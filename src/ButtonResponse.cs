using UnityEngine;
using UnityEngine.UI;

public class ButtonResponse : MonoBehaviour {

	public Text responseNumber;
	public Text responseText;

	public Response response;

	/// <summary>
	/// The next node is requested before this button and its siblings are destroyed, while the
	/// response is still readable. A final response has no next node: the talk ends.
	/// </summary>
	public void Clicked () {
		AudioManager.Instance.playClip(AudioClip.click);
		if (!response.isFinal)
			NPCManager.Instance.ContinueQuestsDialogue(response.nextNodeID);

		ProcessAmity();
		DeactivateAllResponseButtons();

	}

	public void ProcessAmity () {

		// A zero change shows no pop-up and leaves amity unchanged.
		if (response.amityChange != 0)
		{
			NPCManager.Instance.activeNPCDialogueCanvas.CallAmityPopUp(response.amityChange);
		}
	}

	public void DeactivateAllResponseButtons () {
		// Destroys every child of the shared container, this button included, so the whole
		// response set goes at once.
		Transform myContainer = this.transform.parent;
		foreach(Transform child in myContainer)
		{
			Destroy(child.gameObject);
		}
		
		NPCManager.Instance.activeNPCDialogueCanvas.responses.GetComponent<Animator>().CrossFade("DialogueResponsesFadeOut", 0f);
		// if this is the final response, end the dialogue

		if (response.isFinal)
		{
			NPCManager.Instance.EndDialogue();
		}
	}
}
