/*
 * Serializable data for one buff: its kind and effect, target entity, duration, damage or heal
 * amount, up to three stat changes and a particle.
 */
using UnityEngine;

[System.Serializable]
public class Buff {

	public bool stackable;

	public BuffType buffType;
	public EffectType effectType;

	[HideInInspector]
	public EntityType entityType;
	public GameObject targetEntity;

	public string icon;
	public int duration;

	[HideInInspector]
	public int finalTurn;

	public float damage;
	public float heal;

	public StatType stat1;
	public float stat1Amount;
	public StatType stat2;
	public float stat2Amount;
	public StatType stat3;
	public float stat3Amount;

	public GameObject particle;
}
