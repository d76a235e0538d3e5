using System.Collections.Generic;
using UnityEngine;

// this struct is used to store item IDs in a list in each struct
public struct RewardInfo
{
    //data members and their types
    public List<int> rewardedItems;
    /// <summary>
    /// This struct is not Serializable, unlike Quest, so Unity does not show it in the Inspector.
    /// </summary>
    public List<int> rewardedWeapons;
    public List<int> rewardedEquipment;
    public int rewardedPesos;
    public int rewardedXP;
    public int rewardedCrowns;
}
