using UnityEngine;

//initialize which objects have npcs on which maps to deactivate when the map loads, if they don't appear or there's errors this is the script that controls who is deactivated based on maps
[System.Serializable]
public struct TownNPCs
{
    /// <summary>
    /// Several entries may share one townMap; nothing here prevents it.
    /// </summary>
    public TownMap townMap;
    public GameObject[] NPCObject;

}
