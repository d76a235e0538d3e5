/*
 * Draws an in-game debug panel for giving items and changing game state. Pressing Q in Update
 * flips GameManager.Instance.ADMINCONTROL when isAllowed is set, and OnGUI draws the panel only
 * while that shared flag is on, so the flag, not this component, decides what is shown. The number
 * typed in the text area is parsed again on every GUI pass and looked up separately in the weapon,
 * equipment, item, enemy and quest lists to label matches. Buttons then act on that same number or
 * on fixed values: adding inventory, registering enemy deaths, recording quests, loading scenes
 * and rewriting party stats.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// CONTAINS DEBUG TO GIVE YOU ITEMS
public class DevGUI : MonoBehaviour
{
    /// <summary>
    /// Must be true before Q can toggle admin mode; it does not hide a panel that is already
    /// showing, since OnGUI checks only ADMINCONTROL.
    /// </summary>
    public bool isAllowed;
    public bool showAmityDropdown;
    public InventorySlot slot0;
    /// <summary>
    /// Keeps the typed number between GUI passes: immediate-mode GUI holds no text of its own, so
    /// the string TextArea returns is stored back here each pass.
    /// </summary>
    private string idText = string.Empty;
    private string nameText = string.Empty;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding Q toggles once per
        // press.
        if(Input.GetKeyDown("q") && isAllowed)
        {
            toggleAdmin();
        }
    }

    /// <summary>
    /// Flips the shared flag, so two presses restore the previous state.
    /// </summary>
    private void toggleAdmin()
    {
        GameManager.Instance.ADMINCONTROL = !GameManager.Instance.ADMINCONTROL;
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event, so the lookups below
    /// repeat per event while each button block runs only for the event in which its click
    /// completes.
    /// </summary>
    void OnGUI()
    {
        if (GameManager.Instance.ADMINCONTROL)
        {
            GUI.Label(new Rect(70, 15, 420, 100), "Number:");
            // The last argument caps the stored text at 200 characters.
            this.idText = GUI.TextArea(new Rect(130, 10, 120, 30), this.idText, 200);
            GUI.Label(new Rect(70, 45, 420, 100), "Name:");
            this.nameText = GUI.TextArea(new Rect(130, 40, 120, 30), this.nameText, 200);
            // Only the labels need non-empty text; the buttons below still run with empty text,
            // which parses as 0.
            if (idText != string.Empty)
            {
                int id = 0;
                // TryParse leaves id at 0 when the text is not a whole number, so typing "abc"
                // looks up ID 0 exactly like typing "0".
                int.TryParse(idText, out id);
                // FirstOrDefault takes the first weapon whose ID matches; when none matches, the
                // label below is skipped.
                Weapon w = InventoryManager.Instance.weaponsDB.Where(t => t.ID == id).FirstOrDefault();
                if (w != null)
                {
                    GUI.Label(new Rect(130, 70, 420, 100), "Weapon:" + w.name);
                }
                // Each database gets its own parse of the same text, so one number such as 3 can
                // show a weapon, an equipment piece, an item, an enemy and a quest at once, each
                // on its own row 30 pixels lower.
                id = 0;
                int.TryParse(idText, out id);
                Equipment e = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == id).FirstOrDefault();
                if (e != null)
                {
                    GUI.Label(new Rect(130, 100, 420, 100), "Equip:" + e.name);
                }
                id = 0;
                int.TryParse(idText, out id);
                Item i = InventoryManager.Instance.itemsDB.Where(t => t.ID == id).FirstOrDefault();
                if (i != null)
                {
                    GUI.Label(new Rect(130, 130, 420, 100), "Item:" + i.name);
                }
                id = 0;
                int.TryParse(idText, out id);
                // Enemies match on the lowercase id field and quests on questID; both labels
                // depend on the found entry's name or title being non-null rather than on the
                // entry itself.
                EnemyIndex enemy = EnemyManager.Instance.enemyIndex.Where(t => t.id == id).FirstOrDefault();
                if (enemy.enemyName != null)
                {
                    GUI.Label(new Rect(130, 160, 420, 100), "Enemy:" + enemy.enemyName);
                }

                id = 0;
                int.TryParse(idText, out id);
                Quest quest = QuestManager.Instance.questDB.Where(t => t.questID == id).FirstOrDefault();
                if (quest.questTitle != null)
                {
                    GUI.Label(new Rect(130, 190, 420, 100), "Quest:" + quest.questTitle);
                }

            }
            // Each Add button reparses idText at click time and hands whatever the lookup returned
            // to addItem with true; an unmatched number passes the lookup's default value.
            if (GUI.Button(new Rect(300, 0, 120, 30), "Add Weapon"))
            {
                int id = 0;
                int.TryParse(idText, out id);
                Weapon w = InventoryManager.Instance.weaponsDB.Where(t => t.ID == id).FirstOrDefault();
                InventoryManager.Instance.addItem(w, true);
            }
            if (GUI.Button(new Rect(300, 30, 120, 30), "Add Equipment"))
            {
                int id = 0;
                int.TryParse(idText, out id);
                Equipment w = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == id).FirstOrDefault();
                InventoryManager.Instance.addItem(w, true);
            }
             if (GUI.Button(new Rect(300, 60, 120, 30), "Add Item"))
             {
                int id = 0;
                int.TryParse(idText, out id);
                Item w = InventoryManager.Instance.itemsDB.Where(t => t.ID == id).FirstOrDefault();
                InventoryManager.Instance.addItem(w, true);
            }
            if (GUI.Button(new Rect(300, 90, 120, 30), "Add EnemyDeath"))
            {
                // The raw number goes straight to registerEnemyDeath without being checked against
                // the enemy list, so the 0 from unparsable text is passed as well.
                int enemy = 0;
                int.TryParse(idText, out enemy);
                GameManager.Instance.registerEnemyDeath(enemy);
            }
            if (GUI.Button(new Rect(300, 120, 120, 30), "Add Quest"))
            {
                int quest = 0;
                int.TryParse(idText, out quest);
                // Each click appends a new Counter with the typed number and an empty itemName, so
                // clicking twice records the same quest twice.
                GameManager.Instance.questCompleteCounter.Add(new Counter { item = quest, itemName = string.Empty });
            }
            if (GUI.Button(new Rect(800, 30, 120, 30), "TOWN"))
            {
                // The town map is set before the load call, which receives only a scene name, so
                // the chosen map is already in GameManager when loading starts.
                GameManager.Instance.currentTownMap = TownMap.EternalFarmland;
                GameManager.Instance.CallLoadSceneNow("Town", true);
            }
            // Adds a fixed set: item 0, equipment 0 through 7 and weapons 3, 2, 4, 5, 0, 1 and 6,
            // sixteen addItem calls per click; IDs missing from a database still reach addItem as
            // the lookup's default.
            if (GUI.Button(new Rect(800, 0, 120, 30), "Add Items"))
            {
                Item t1 = InventoryManager.Instance.itemsDB.Where(t => t.ID == 0).FirstOrDefault();
                InventoryManager.Instance.addItem(t1, true);
                Weapon w = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 3).FirstOrDefault();
                InventoryManager.Instance.addItem(w, true);
                Equipment e = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 0).FirstOrDefault();
                InventoryManager.Instance.addItem(e, true);
                Equipment e1 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 1).FirstOrDefault();
                InventoryManager.Instance.addItem(e1, true);
                Equipment e2 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 2).FirstOrDefault();
                InventoryManager.Instance.addItem(e2, true);
                Equipment e3 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 3).FirstOrDefault();
                InventoryManager.Instance.addItem(e3, true);
                Equipment e4 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 4).FirstOrDefault();
                InventoryManager.Instance.addItem(e4, true);
                Equipment e5 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 5).FirstOrDefault();
                InventoryManager.Instance.addItem(e5, true);
                Equipment e6 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 6).FirstOrDefault();
                InventoryManager.Instance.addItem(e6, true);
                Equipment e7 = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == 7).FirstOrDefault();
                InventoryManager.Instance.addItem(e7, true);
                Weapon w1 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 2).FirstOrDefault();
                InventoryManager.Instance.addItem(w1, true);
                Weapon w2 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 4).FirstOrDefault();
                InventoryManager.Instance.addItem(w2, true);
                Weapon w3 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 5).FirstOrDefault();
                InventoryManager.Instance.addItem(w3, true);
                Weapon w4 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 0).FirstOrDefault();
                InventoryManager.Instance.addItem(w4, true);
                Weapon w5 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 1).FirstOrDefault();
                InventoryManager.Instance.addItem(w5, true);
                Weapon w6 = InventoryManager.Instance.weaponsDB.Where(t => t.ID == 6).FirstOrDefault();
                InventoryManager.Instance.addItem(w6, true);
            }
            if (GUI.Button(new Rect(920, 0, 120, 30), "CLEAR QUESTS"))
            {
                // Empties both the completion record and the accepted list, so quests counted
                // through Add Quest and quests taken in play are both forgotten.
                GameManager.Instance.questCompleteCounter.Clear();
                QuestManager.Instance.acceptedQuests.Clear();
            }
            if (GUI.Button(new Rect(1040, 0, 120, 30), "Kill First"))
            {
                // Slot index 0 pairs with adventurer; the -99999 hp change happens only when
                // adventurerSlotOccupied[0] is 1, and the other party members are untouched.
                if (GameManager.Instance.adventurerSlotOccupied[0] == 1)
                {
                    GameManager.Instance.adventurer.incHP(-99999, true, true);
                }
            }
            if (GUI.Button(new Rect(920, 30, 120, 30), "Weak Mode"))
            {
                if (GameManager.Instance.adventurerSlotOccupied[0] == 1)
                {
                    // Base stats are overwritten, then calculateStats rebuilds the current stats
                    // from them (current hp is only cut to the new maximum); skipping that call
                    // would leave the change without effect.
                    GameManager.Instance.adventurer.baseStats.hp = 1;
                    GameManager.Instance.adventurer.baseStats.hpMax = 1;
                    GameManager.Instance.adventurer.baseStats.atkMin = 1;
                    GameManager.Instance.adventurer.baseStats.atkMax = 1;
                    GameManager.Instance.adventurer.calculateStats();
                }
                // Slots 1 to 3 pair with adventurer1 to adventurer3; each slot is tested on its
                // own, so unoccupied slots are skipped while the occupied ones are still changed.
                if (GameManager.Instance.adventurerSlotOccupied[1] == 1)
                {
                    GameManager.Instance.adventurer1.baseStats.hp = 1;
                    GameManager.Instance.adventurer1.baseStats.hpMax = 1;
                    GameManager.Instance.adventurer1.baseStats.atkMin = 1;
                    GameManager.Instance.adventurer1.baseStats.atkMax = 1;
                    GameManager.Instance.adventurer1.calculateStats();
                }
                if (GameManager.Instance.adventurerSlotOccupied[2] == 1)
                {
                    GameManager.Instance.adventurer2.baseStats.hp = 1;
                    GameManager.Instance.adventurer2.baseStats.hpMax = 1;
                    GameManager.Instance.adventurer2.baseStats.atkMin = 1;
                    GameManager.Instance.adventurer2.baseStats.atkMax = 1;
                    GameManager.Instance.adventurer2.calculateStats();
                }
                if (GameManager.Instance.adventurerSlotOccupied[3] == 1)
                {
                    GameManager.Instance.adventurer3.baseStats.hp = 1;
                    GameManager.Instance.adventurer3.baseStats.hpMax = 1;
                    GameManager.Instance.adventurer3.baseStats.atkMin = 1;
                    GameManager.Instance.adventurer3.baseStats.atkMax = 1;
                    GameManager.Instance.adventurer3.calculateStats();
                }
            }
            // Same pattern as Weak Mode with high values: hp and hpMax become 999 and attack spans
            // 700 to 999 for each occupied slot, again applied through calculateStats.
            if (GUI.Button(new Rect(920, 60, 120, 30), "Pelnetro Mode"))
            {
                if (GameManager.Instance.adventurerSlotOccupied[0] == 1)
                {
                    GameManager.Instance.adventurer.baseStats.hp = 999;
                    GameManager.Instance.adventurer.baseStats.hpMax = 999;
                    GameManager.Instance.adventurer.baseStats.atkMin = 700;
                    GameManager.Instance.adventurer.baseStats.atkMax = 999;
                    GameManager.Instance.adventurer.calculateStats();
                }
                if (GameManager.Instance.adventurerSlotOccupied[1] == 1)
                {
                    GameManager.Instance.adventurer1.baseStats.hp = 999;
                    GameManager.Instance.adventurer1.baseStats.hpMax = 999;
                    GameManager.Instance.adventurer1.baseStats.atkMin = 700;
                    GameManager.Instance.adventurer1.baseStats.atkMax = 999;
                    GameManager.Instance.adventurer1.calculateStats();
                }
                if (GameManager.Instance.adventurerSlotOccupied[2] == 1)
                {
                    GameManager.Instance.adventurer2.baseStats.hp = 999;
                    GameManager.Instance.adventurer2.baseStats.hpMax = 999;
                    GameManager.Instance.adventurer2.baseStats.atkMin = 700;
                    GameManager.Instance.adventurer2.baseStats.atkMax = 999;
                    GameManager.Instance.adventurer2.calculateStats();
                }
                if (GameManager.Instance.adventurerSlotOccupied[3] == 1)
                {
                    GameManager.Instance.adventurer3.baseStats.hp = 999;
                    GameManager.Instance.adventurer3.baseStats.hpMax = 999;
                    GameManager.Instance.adventurer3.baseStats.atkMin = 700;
                    GameManager.Instance.adventurer3.baseStats.atkMax = 999;
                    GameManager.Instance.adventurer3.calculateStats();
                }
            }
            if (GUI.Button(new Rect(920, 90, 120, 30), "Test Area"))
            {
                // As with TOWN, the map field is set first; here it is the battle map, followed by
                // the Battle scene.
                GameManager.Instance.currentBattleMap = BattleMap.DeveloperTestArea;
                GameManager.Instance.CallLoadSceneNow("Battle", true);
            }
            if (GUI.Button(new Rect(920, 120, 120, 30), "Ranalong"))
            {
                GameManager.Instance.currentTownMap = TownMap.Ranalong;
                // Loads through CallLoadSceneBasic with only the scene name, unlike the other two
                // scene buttons.
                GameManager.Instance.CallLoadSceneBasic("Town");
            }
        }
    }
}
