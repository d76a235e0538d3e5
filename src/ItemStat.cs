using System;

/// <summary>
/// The bonuses a weapon or a piece of equipment adds to an adventurer's Stats (Adventurer.combineStats).
/// </summary>
[Serializable]
public class ItemStat
{
    public float accPerc;
    public float atkMin;
    public float atkMax;
    public float crit;
    public float def;
    public float cp;
    public float mpPerc;
    public float piercePerc;
    public float hpPerc;
    public float blockPerc;
    public float crushPerc;
    public float dodgePerc;
    public float expBonus;
    public float generation;
    public float hpValue;
    public float mpValue;
}
