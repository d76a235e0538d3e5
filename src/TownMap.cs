using UnityEngine;

//this script is used to keep track and destroy or activate NPCs and buildings when going in and out of different maps
public enum TownMap
{
    /// <summary>
    /// None sits third, not first, so an unset TownMap reads as EternalFarmland.
    /// </summary>
    EternalFarmland,
    TravelersRoad,
    None,
    Ranalong,
    ImperialPalace,
    BellyOfTheBeast
}
