using UnityEngine;

//this script is used to store the animation names of the appropriate enums
public enum Animation
{
    /// <summary>
    /// Per the file note these names are animation names, so rename a member only together with its
    /// animation.
    /// </summary>
    idle,
    idle0,
    run,
    run1,
    run2,
    run3,
    run4,
    death,
    attack1,
    attack2,
    attack3,
    attack4,
    attack5,
    attack6,
    attack7,
    attack8,
    attack9,
    attack10,
    hit,
    meteorite,
    dark_thorns,
    sheep_wizardry,
    magical_penetration,
    atomic_explosion,
    potion,
    quick_strike,
    victory,
    idle2,
}
