/*
 * Holds one serializable dialogue entry. It has an id that responses and nextNodeID refer to, a
 * message, optional player responses, and pairs of a bool trigger with its payload. These pairs
 * cover quests, gifts, takes, pesos, XP, crowns, adventurer unlocks and fights.
 */
using System.Collections.Generic;
using UnityEngine;

//this script is for a single dialogue entry, with the player responses and what it triggers
[System.Serializable]
public struct DialogueNode
{
    [Tooltip("In the player responses, you can choose which dialogue to go to next using this")]
    public int nodeID;
    public bool isFinal;
    public amityLevel amity;
    [TextArea]
    public string message;
    [Tooltip("Leave this blank for no responses required from player")]
    public List<Response> responses;
    public bool triggersQuest;
    public bool triggersQuestComplete;
    public int questID;
    public bool triggersGiftToPlayer;
    public List<ItemDrop> itemsToPlayer;
    public List<ItemDrop> weaponsToPlayer;
    public List<ItemDrop> equipmentToPlayer;
    public bool triggersTakeItemFromPlayer;
    /// <summary>
    /// Things taken from the player are plain int ids, whereas gifts to the player use ItemDrop
    /// entries.
    /// </summary>
    public List<int> itemsFromPlayer;
    public List<int> weaponsFromPlayer;
    public List<int> equipmentFromPlayer;
    public bool triggersPesosToPlayer;
    public int pesosToPlayer;
    public bool triggersPesosFromPlayer;
    public int pesosFromPlayer;
    public bool triggersXPToPlayer;
    public float xpToPlayer;
    public bool triggersCrownsToPlayer;
    public float crownsToPlayer;
    public bool triggersUnlockAdventurer;
    public AdventurerType adventurerUnlocked;
    public bool triggersFight;
    [Header("ONLY USE THIS IF THERE ARE NO RESPONSES TO THIS TEXT")]
    public int nextNodeID;
}
