/*
 * Keeps the row of buff icons for one entity. AddIcon instantiates the BuffIcon prefab under this
 * panel and records it. RemoveIcon destroys the first recorded icon whose buff type matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffPanel : MonoBehaviour {

	public EntityType entityType;
	public GameObject parentEntity;

	public List<BuffIcon> occupiedBuffIcons;

	
	public void AddIcon (Buff buff) {
	string iconName = SkillsManager.Instance.GetBuffIconNameByType(buff.buffType);
		GameObject buffIcon;
		buffIcon = (GameObject)(Instantiate(Resources.Load("BuffIcon")));
		buffIcon.transform.parent = this.gameObject.transform;

		RectTransform newTransform = buffIcon.GetComponent<RectTransform>();
		// Setting transform.parent keeps the world transform, so scale and local position are
		// reset to put the icon at unit scale on the panel's origin.
		newTransform.localScale = new Vector3(1f,1f,1f);
		newTransform.localPosition = new Vector3(0f,0f,0f);
		BuffIcon occupyingBuffIcon = buffIcon.GetComponent<BuffIcon>();
		occupyingBuffIcon.Init(buff);
		occupiedBuffIcons.Add(occupyingBuffIcon);
	}

	public void RemoveIcon (Buff incomingBuff)
	{
		GameObject owner = incomingBuff.targetEntity;
		BuffIcon targetedBuffIcon = null;
		// Only the first match is taken, so if two icons share a type, one removal leaves the
		// other in place.
		foreach (BuffIcon icon in occupiedBuffIcons)
		{
			if (icon.buffType == incomingBuff.buffType)
			{
				targetedBuffIcon = icon;
				break;
			}
		}
		occupiedBuffIcons.Remove(targetedBuffIcon);
		print ("destroying the buff owned by:" + targetedBuffIcon.gameObject);
		Destroy (targetedBuffIcon.gameObject);
		print ("tried to remove a buffIcon");
	}

}
