using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a skill does to its target: its hit hurts the enemy and may attach the skill's buffs,
/// which BattleManager.buffs runs each player turn until EndBuff at their final turn.
/// </summary>
public class SkillsManager : MonoBehaviour
{
    /// <summary>
    /// A buff that the named skill attaches.
    /// </summary>
    [System.Serializable]
    public class SkillBuff
    {
        public string skillName;
        public Buff buff;
    }

    private static SkillsManager _instance;

    [Tooltip("The buffs attached to skills; they also give each buff type its icon")]
    public List<SkillBuff> skillBuffs = new List<SkillBuff>();

    public static SkillsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SkillsManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Deals effectPercent (1 = 100 %) of the caster's median attack. If the target lives, with the
    /// skill's percentBuff chance (0 to 1) each of the skill's buffs starts on it, a copy of its own
    /// for duration turns.
    /// </summary>
    public void SkillHit(Skill skill, Adventurer caster, Enemy target)
    {
        BattleManager.Instance.DamageEnemy(target, caster.GetMedianDamage() * skill.effectPercent, false);
        if (target.currentStats.hp <= 0 || Random.Range(0f, 1f) > skill.percentBuff)
        {
            return;
        }
        foreach (SkillBuff skillBuff in skillBuffs.FindAll(s => s.skillName == skill.name))
        {
            Buff b = skillBuff.buff;
            Buff buff = new Buff { buffType = b.buffType, effectType = b.effectType, icon = b.icon, duration = b.duration, damage = b.damage, heal = b.heal };
            buff.entityType = EntityType.enemy;
            buff.targetEntity = target.gameObject;
            buff.finalTurn = BattleManager.Instance.turnCount + b.duration;
            BattleManager.Instance.buffs.Add(buff);
            target.buffPanel.AddIcon(buff);
        }
    }

    /// <summary>
    /// Ends a buff: out of the battle's list, and its icon off a target that is still there.
    /// </summary>
    public void EndBuff(Buff buff)
    {
        BattleManager.Instance.buffs.Remove(buff);
        if (buff.targetEntity != null)
        {
            buff.targetEntity.GetComponentInChildren<BuffPanel>().RemoveIcon(buff);
        }
    }

    public string GetBuffIconNameByType(BuffType buffType)
    {
        return skillBuffs.Find(s => s.buff.buffType == buffType).buff.icon;
    }
}
