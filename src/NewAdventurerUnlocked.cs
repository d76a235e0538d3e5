/*
 * Shows an adventurer type's formal name and loads the sprite resource named after it with " Icon"
 * appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewAdventurerUnlocked : MonoBehaviour {
	public Image faceIcon;
	public Text adventurerName;

	public void Init(AdventurerType at){
		string name = GameManager.Instance.formalAdventurerName (at);
		adventurerName.text = name;
		faceIcon.sprite = Resources.Load<Sprite> (name + " Icon");
	}
}
