/*
 * Describes a quest as one serializable struct: its identity and status, its prerequisites, what
 * it takes to finish it, and three conversation lists for before, during and after the quest. It
 * also holds progress lists that fill while the quest is active, and its reward fields. The
 * progress lists match the requirement lists by kind, except that completed maps are tracked as
 * strings while required maps are BattleMap values.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// quest scripting
/// </summary>
[System.Serializable]
public struct Quest
{
    [Header("- Quest Info -")]
    public string questTitle;
    /// <summary>
    /// Range limits difficulty to 1 through 5 only in the Unity inspector; code can still assign
    /// other values.
    /// </summary>
    [Range(1, 5)]
    public int questDifficulty;
    public string npcOwner;
    public int questID;
    public bool repeatable;
    public string questTip;
    public QuestType questType;
    public QuestStatus questStatus;
    [Header("- Quest Pre-Requisites -")]
    public int prereqAmityMin;
    public int prereqAmityMax;
    public List<int> prereqSlotsAvailable;
    public List<int> prereqItems;
    public List<int> prereqWeapons;
    public List<int> prereqEquipment;
    public List<int> prereqEnemies;
    public List<string> prereqMapsCompleted;
    public List<string> prereqNpcTalkedTo;
    public List<int> prereqQuests;
    public int prereqAdventurerLevel;
    [Header("- Quest Requirements -")]
    public List<int> requiredItems;
    public List<int> requiredWeapons;
    public List<int> requiredEquipment;
    public List<int> requiredEnemies;
    public List<BattleMap> requiredMapsCompleted;
    public List<string> requiredNpcTalkedTo;
    [Header("- Quest Dialogues -")]
    public List<DialogueNode> startingConversation;
    public List<DialogueNode> duringQuestConversation;
    public List<DialogueNode> completedConversation;
    [Header("- Active Quest Variables -")]
    public List<int> itemsCollected;
    public List<int> weaponsCollected;
    public List<int> equipmentCollected;
    public List<int> enemiesDefeated;
    public List<string> mapsCompleted;
    public List<string> npcTalkedTo;
    /// <summary>
    /// The reward fields below have the same names and types as the fields of RewardInfo.
    /// </summary>
    [Header("- Olivers - Don't set these - it's used in the code only -")]
    public List<int> rewardedItems;
    public List<int> rewardedWeapons;
    public List<int> rewardedEquipment;
    public int rewardedPesos;
    public int rewardedXP;
    public int rewardedCrowns;
}
//the types of quests available
[Serializable]
public enum QuestType
{
    ItemsToCollect,
    EnemiesToDefeat,
    MapToComplete,
    NPCToTalkTo,
    DialogueOnly
}

//the status of what the quest available to the player
[Serializable]
public enum QuestStatus
{
    NotStarted,
    InProgress,
    Completed,
    Failed
}
