using UnityEngine;

//this script is used to identify the type of buffs and debuffs an enemy or adventurer has, it will be used to identify later on for skills that are triggered
//(for example, if a skill's DescribedAs says >effected you can strip 1 buff type< this will be the BuffType enum)
public enum BuffType
{
    /// <summary>
    /// dark_thorns and magical_penetration also exist in Animation, but the two are separate types
    /// with different numbers.
    /// </summary>
    stun,
    taunt,
    burn,
    sheep,
    fear,
    poison,
    team_tactics,
    storyteller,
    dark_thorns,
    magical_penetration,
    heavenly_blessing,
    fury,
    shadow_master
}
