/*
 * Fills a sold-item row with a Resources icon, name and peso count, turning each | into an
 * apostrophe.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemSoldRow : MonoBehaviour {

	//public 
	public Image icon;
	public Text name;
	public Text pesoText;

	public void SetItem (string _icon, string _name, int pesos) {
		icon.sprite = Resources.Load <Sprite>(_icon.Replace ("|","'"));
		name.text = _name.Replace ("|","'");
		pesoText.text = pesos.ToString ();
	}
}
