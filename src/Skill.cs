/*
 * Serializable skill data with no behaviour of its own; Unity edits its fields in the inspector,
 * showing the tooltips and ranges given below.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Skill
{
    public bool isOwned;
    public bool isRanged;
    public int ID;
    public string name;
    public int level;
    public string icon;
    public bool ranged;
    public int cooldown;
    public AOE aoe;

    [Tooltip("How many seconds to wait for animation to play before sending particles")]
    public float animationDelay;
    [Tooltip("How many seconds to wait after casting particles before next persons turn")]
    public float finishedDelay;
    /// <summary>
    /// The inspector slider keeps this a fraction from 0 to 1, so 0.25 means a one-in-four chance.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [Tooltip("Percent chance of causing attached buffs")]
    public float percentBuff;
    [Tooltip("Percent of heal/damage/whatever this skill does")]
    public float effectPercent;
    public Animation customAnimation;
    [Tooltip("How much SP will this cost?")]
    public int cost;
	
}
