using UnityEngine;

//this script is used to store the audio names of the appropriate enums
public enum AudioClip
{
    /// <summary>
    /// Unity serializes enum fields by number, so new members go at the end or saved values shift.
    /// </summary>
    sword,
    fist,
    tomatoDeath,
    run1,
    run2,
    run3,
    newwave,
    pistol,
    amityup,
    amitydown,
    ashley1,
    ashley2,
    charunlock,
    click,
    equiparmor,
    equipweapon,
    slide,
    questaccept,
    questredeemed,
    levelup,
    hover,
    healing,
    sell,
    chopnorris,
    wave,
    disabled,
    maledeath,
    femaledeath,
    malehurt,
    femalehurt,
    squishyfist,
    shotgun,
    tr8r,
    scottgradog,
    zakira,
    questfinished,
    bazaar,
    itemsold
}
