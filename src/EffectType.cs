using UnityEngine;

//this script is used to identify the numbers of certain effects for skills for enemies and adventurers (for example does_75_damage_to_self)
public enum EffectType
{
    /// <summary>
    /// The numbers are set explicitly, so reordering lines keeps the stored values.
    /// </summary>
    DamagePerTurn = 0,
    HealPerTurn = 1,
    StatNumberEffect = 2,
    StatPercentEffect = 3
}
