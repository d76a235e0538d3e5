using UnityEngine;

//the script for keeping track of battle map names
public enum BattleMap
{
    /// <summary>
    /// Quest.requiredMapsCompleted holds these values, while mapsCompleted holds strings.
    /// </summary>
    TomatoBattlefield,
    RailroadJunction,
    BlueberryGardens,
    BloodboundPathway,
    ShrineOfBones,
    DeveloperTestArea,
    TravelersShortcut,
    FearedOblivion,
    SpikedOutskirts,
    ChiefsTent,
    StrangeSwamp,
    LurkingSwamp,
    ToadKingdomEntrance
}
