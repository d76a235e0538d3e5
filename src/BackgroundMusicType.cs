using UnityEngine;

// this script determines the background music that will play based off which level or map
public enum BackgroundMusicType
{
    /// <summary>
    /// start is the zero value, which is what an unset bgmType field holds.
    /// </summary>
    start,
    eternalfarmland,
    tomatobattlefield,
    railroadjunction,
    blueberrygarden,
    bloodboundpath,
    shrineofbones,
    travelersshortcut,
    travelersroad,
    fearedoblivion,
    spikedoutskirts,
    chiefestent,
    train,
    town,
    adventurerlobby,
    map
}
