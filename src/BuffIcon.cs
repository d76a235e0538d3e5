/*
 * Shows one buff's icon, fetched from SkillsManager by buff type, and keeps that type so it can be
 * matched later.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffIcon : MonoBehaviour {


	public Image icon;
	public BuffType buffType;

	public void Init (Buff buff) {
	string iconName = SkillsManager.Instance.GetBuffIconNameByType(buff.buffType);
		icon.sprite = Resources.Load<Sprite>(iconName);
		buffType = buff.buffType;

	}
}
