using System;

using UnityEngine;

[Serializable]
public class Stats
{
    public InputState inputState;
    public CharacterState characterState;
    public DeathType deathType;
    
    public float atkMin;
    public float atkMax;
    public float def;
    /// <summary>
    /// Crit uses a 0 to 100 scale, while the chance fields below use 0 to 1.
    /// </summary>
    [Range(0.0f, 100.0f)]
    public float crit;
    /// <summary>
    /// Range only limits the Inspector slider, not assignments from code.
    /// </summary>
    [Range(1.0f, 10.0f)]
    public float walkOnSpeed;
    public float hp;
    public float mp;
    public float xp;
    public float xpLevel;
    public float hpMax;
    public float mpMax;
    public float xpMax;
    public WeaponType weaponType;

    [Header("Uses basestats version")]
    public HitSoundType hitSoundType;
    public bool isRanged;
    /// <summary>
    /// Added to the maximums on each level up.
    /// </summary>
    public float hpPerLevelUp;
    public float mpPerLevelUp;
    public float cp;        //Cost to recruit companion

    /// <summary>
    /// Ratios from 0 to 1, so 0.25 means a quarter, not 25.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float hpPerc;        // 0 to 1. For like, potion colors.
    [Range(0.0f, 1.0f)]
    public float mpPerc;
    [Range(0.0f, 1.0f)]
    public float accPerc;       // Chance to hit enemy
    [Range(0.0f, 1.0f)]
    public float crushPerc;     // Bypass X% of enemy def points, using blunt instruments
    [Range(0.0f, 1.0f)]
    public float piercePerc;    // Bypass X% of enemy def points, using swords        
    [Range(0.0f, 1.0f)]
    public float dodgePerc;     // Chance to dodge physical damage
    [Range(0.0f, 1.0f)]
    public float blockPerc;     // Chance to block damage with torso
    public float generation;
    public float expBonus;

    public float hpValue;
    public float mpValue;
}
