using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the quest database and the player's accepted quests. An accepted quest is a copy of its
/// questDB entry with lists of its own: each enemy or map that counts is moved from its required
/// list into its progress list. Items, weapons and equipment count as the inventory holds them.
/// </summary>
public class QuestManager : MonoBehaviour
{
    private static QuestManager _instance;

    public List<Quest> questDB = new List<Quest>();
    public List<Quest> acceptedQuests = new List<Quest>();
    public List<Quest> availableQuestsPerNPC = new List<Quest>();
    public List<Quest> availableDialoguesPerNPC = new List<Quest>();

    public static QuestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<QuestManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A quest already accepted is not accepted again.
    /// </summary>
    public void AddQuest(int id)
    {
        if (acceptedQuests.Any(x => x.questID == id))
        {
            return;
        }

        Quest quest = questDB.Where(x => x.questID == id).FirstOrDefault();
        quest.questStatus = QuestStatus.InProgress;
        quest.requiredEnemies = new List<int>(quest.requiredEnemies);
        quest.requiredMapsCompleted = new List<BattleMap>(quest.requiredMapsCompleted);
        quest.enemiesDefeated = new List<int>();
        quest.mapsCompleted = new List<string>();
        quest.npcTalkedTo = new List<string>();
        quest.rewardedItems = new List<int>();
        quest.rewardedWeapons = new List<int>();
        quest.rewardedEquipment = new List<int>();
        acceptedQuests.Add(quest);
    }

    /// <summary>
    /// False for a quest that is not accepted. NPCs to talk to count once met.
    /// </summary>
    public bool CheckQuestComplete(int id)
    {
        if (!acceptedQuests.Any(x => x.questID == id))
        {
            return false;
        }

        Quest quest = acceptedQuests.First(x => x.questID == id);
        Quest baseQuest = questDB.First(x => x.questID == id);
        return Held(baseQuest.requiredItems, ItemType.basic)
            && Held(baseQuest.requiredWeapons, ItemType.weapon)
            && Held(baseQuest.requiredEquipment, ItemType.equipment)
            && Collected(baseQuest.requiredEnemies, quest.enemiesDefeated)
            && Collected(baseQuest.requiredMapsCompleted.ConvertAll(x => x.ToString()), quest.mapsCompleted)
            && baseQuest.requiredNpcTalkedTo.All(x => NPCManager.Instance.NPCsMet.Contains(x));
    }

    // Repeated entries are quantities: [3, 3] needs two of 3.
    private static bool Collected<T>(List<T> required, List<T> progress)
    {
        return required.All(r => progress.Count(x => x.Equals(r)) >= required.Count(x => x.Equals(r)));
    }

    private static bool Held(List<int> required, ItemType itemType)
    {
        return required.All(r => InventoryManager.Instance.QTYInInventory(itemType, r) >= required.Count(x => x == r));
    }

    public List<Quest> LoadAllQuestsForJournal()
    {
        return acceptedQuests.Where(x => x.questStatus == QuestStatus.InProgress).ToList();
    }

    public void LoadAllQuestsForNPC()
    {
        availableQuestsPerNPC = LoadQuestsForNPC(false);
    }

    public void LoadAllDialogueQuestsForNPC()
    {
        availableDialoguesPerNPC = LoadQuestsForNPC(true);
    }

    /// <summary>
    /// The current NPC's quests of one kind whose prerequisites hold. The party level is checked
    /// later by NPCDialogueCanvas.QuestLoad.
    /// </summary>
    private List<Quest> LoadQuestsForNPC(bool dialogueOnly)
    {
        string npc = NPCManager.Instance.currentNPC.title;
        return questDB.Where(x => x.npcOwner == npc
            && (x.questType == QuestType.DialogueOnly) == dialogueOnly
            && PrereqsMet(x)).ToList();
    }

    /// <summary>
    /// A quest finished once is offered again only if it is repeatable. prereqSlotsAvailable lists
    /// party slots that must be empty.
    /// </summary>
    private bool PrereqsMet(Quest quest)
    {
        GameManager gm = GameManager.Instance;
        InventoryManager im = InventoryManager.Instance;
        int amity = NPCManager.Instance.currentNPCInformation.amity;

        return (quest.repeatable || !IsCompleted(quest.questID))
            && amity >= quest.prereqAmityMin && amity <= quest.prereqAmityMax
            && quest.prereqSlotsAvailable.All(x => gm.adventurerSlotOccupied[x] == 0)
            && quest.prereqItems.All(x => im.QTYInInventory(ItemType.basic, x) > 0)
            && quest.prereqWeapons.All(x => im.QTYInInventory(ItemType.weapon, x) > 0)
            && quest.prereqEquipment.All(x => im.QTYInInventory(ItemType.equipment, x) > 0)
            && quest.prereqEnemies.All(x => gm.enemyKillCounter.Any(c => c.item == x))
            && quest.prereqMapsCompleted.All(x => gm.battleCompletedCounter.Any(m => m.ToString() == x))
            && quest.prereqNpcTalkedTo.All(x => NPCManager.Instance.NPCsMet.Contains(x))
            && quest.prereqQuests.All(IsCompleted);
    }

    private bool IsCompleted(int id)
    {
        return GameManager.Instance.questCompleteCounter.Any(x => x.item == id);
    }

    public void ProcessBattleComplete(BattleMap battleMap)
    {
        foreach (Quest quest in acceptedQuests)
        {
            if (quest.requiredMapsCompleted.Remove(battleMap))
            {
                quest.mapsCompleted.Add(battleMap.ToString());
            }
        }
    }

    public void ProcessEnemyDeath(int enemyId)
    {
        foreach (Quest quest in acceptedQuests)
        {
            Progress(quest.requiredEnemies, quest.enemiesDefeated, enemyId);
        }
    }

    /// <summary>
    /// Item quests count the inventory when checked, so a pick-up changes nothing here.
    /// </summary>
    public void ProcessQuestItem(ItemType itemType, int id)
    {
    }

    // Counts only while the quest still needs one.
    private static void Progress(List<int> required, List<int> progress, int id)
    {
        if (required.Remove(id))
        {
            progress.Add(id);
        }
    }
}
