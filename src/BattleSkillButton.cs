/*
 * Shows one skill on a battle button: loads its sprite from Resources by icon path, tints it and
 * copies the ranged flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSkillButton : MonoBehaviour 
{
	public Image icon;
	public Text skillName;

	public bool isRanged = false;

	public void SetIcon(Skill _skill, Color color)
	{
		this.icon.sprite = Resources.Load<Sprite>(_skill.icon);
		this.icon.color = color;
		this.skillName.text = _skill.icon;
		this.isRanged = _skill.isRanged;
	}
}
