/*
 * Defines serializable adventurer data. An index entry pairs an AdventurerType with an id and a
 * default weapon id. A template holds base stats, active and passive skill lists, an equipped
 * weapon and an equipment list. Enums cover area of effect, four positions and the adventurer
 * types.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//to create each Adventurer's template and their clothes/armor sets

public enum AOE
{
    single,
    selfandtarget,
    small,
    big,
    all
}

[Serializable]
public struct AdventurerIndex
{
    public AdventurerType adventurerType;
    public int id;
    public int defaultWeaponID;
}

[Serializable]
public enum AdventurerPosition
{
    zero,
    one,
    two,
    three
}

[Serializable]
public struct AdventurerTemplate
{
    public int id;
    public Stats baseStats;
    public AdventurerType adventurerType;
    public List<Skill> activeSkills;
    public List<Skill> passiveSkills;
    public Weapon equippedWeapon;
    public List<Equipment> equippedEquipment;
}

[Serializable]
public enum AdventurerType
{
    Empty,
    AdventureSeekerConnor,
    TwistedWizard,
    SorceressZakira,
    WhiteTiger,
    ScottGradog

}
