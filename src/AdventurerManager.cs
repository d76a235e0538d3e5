/*
 * Keeps per-type snapshots of adventurers so their stats, skills and gear can be saved and
 * restored, and answers party questions from the four adventurer slots held by GameManager.
 * CreateAdventurerTemplate stores a snapshot for one AdventurerType, replacing any earlier one.
 * ApplyTemplate copies that snapshot back and, two seconds later, fills the adventurer's equipment
 * panel through EquipItems and the AssignToSlot overloads. If no snapshot exists, it equips the
 * default weapon found through adventurerIndex and InventoryManager's weapon list instead. The
 * level and count helpers read GameManager's occupied flags, where a value of 1 marks a filled
 * slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AdventurerManager : MonoBehaviour {

    static AdventurerManager _instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached afterwards; it stays null if
    /// no AdventurerManager is in the scene.
    /// </summary>
    public static AdventurerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AdventurerManager)) as AdventurerManager;
            }
            return _instance;
        }
    }
    #region Properties
    /// <summary>
    /// The adventurerIndex list includes the default weapon ID along with the ent AdventurerType
    /// </summary>
    public List<AdventurerIndex> adventurerIndex = new List<AdventurerIndex>();
    /// <summary>
    /// we dont need to inspect this well, cept when bebuggin
    /// </summary>
    public List<AdventurerTemplate> adventurerTemplates = new List<AdventurerTemplate>();

    #endregion

    #region templates
    public void CreateAdventurerTemplate(Adventurer adventurer)
    {
        // Removing first keeps at most one template per type in the list, so the lookups that
        // return the first match see the newest snapshot.
        if (DoesTemplateExist(adventurer.adventurerType))
            RemoveTemplate(adventurer.adventurerType);

        AdventurerTemplate adventTemp = new AdventurerTemplate();


        adventTemp.baseStats = adventurer.baseStats;
        // The snapshot's xp comes from currentStats rather than baseStats, so progress earned in
        // play is what gets saved.
        adventTemp.baseStats.xp = adventurer.currentStats.xp;
        adventTemp.adventurerType = adventurer.adventurerType;

        adventTemp.activeSkills = adventurer.activeSkills;
        adventTemp.passiveSkills = adventurer.passiveSkills;
        adventTemp.equippedWeapon = adventurer.equippedWeapon;
        adventTemp.equippedEquipment = adventurer.equippedEquipment;

        adventurerTemplates.Add(adventTemp);
    }

    public void ApplyTemplate(Adventurer adventurer)
    {
        // With no saved template, the adventurer only gets its default weapon, after a two second
        // delay.
        if (!DoesTemplateExist(adventurer.adventurerType))
        {
            Weapon wep = new Weapon() ;
            wep.name = string.Empty;
            StartCoroutine(EquipStartingWeapon(adventurer, wep, 2f));
            return;
        }
    

        AdventurerTemplate adventTemp = new AdventurerTemplate();
        adventTemp = GetAdventurerTemplate(adventurer.adventurerType);

        // ApplyTemplate copies back the same fields, with xp going to currentStats, mirroring
        // CreateAdventurerTemplate.
        adventurer.baseStats = adventTemp.baseStats;
        adventurer.currentStats.xp = adventTemp.baseStats.xp;
        adventurer.adventurerType = adventTemp.adventurerType;

        adventurer.activeSkills = adventTemp.activeSkills;
        adventurer.passiveSkills = adventTemp.passiveSkills;
        adventurer.equippedWeapon = adventTemp.equippedWeapon;
        adventurer.equippedEquipment = adventTemp.equippedEquipment;
        // Gear is equipped after a two second delay, the same delay used for the starting weapon.
        StartCoroutine(EquipItems(adventurer, 2f));
    }

    #endregion


    #region manipulate gear / weapons
    IEnumerator EquipItems(Adventurer adventurer, float delay)
    {
        yield return new WaitForSeconds(delay);
        EquipItems(adventurer);
    }
    IEnumerator EquipStartingWeapon(Adventurer adventurer, Weapon weap, float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("Need to get a default item in place! use the entity index");
        // The weapon is looked up only after the wait; if no weapon matches, this gives null and
        // AssignToSlot then does nothing.
        weap = GetDefaultWeaponForAdventurer(adventurer);
     
        AssignToSlot(adventurer, weap);
    }
    void EquipItems(Adventurer adventurer)
    {
        Debug.Log("Equipping items to adventurer");

        // The panel is cleared first, so ring placement below starts from empty ring slots and
        // fills them in list order.
        adventurer.equipmentPanel.ClearPanel();
        for (int i = 0; i < adventurer.equippedEquipment.Count;i++)
        {
            AssignToSlot(adventurer, adventurer.equippedEquipment[i]);
        }

        // The weapon is assigned after all the equipment.
        AssignToSlot(adventurer,adventurer.equippedWeapon);
    }

    void AssignToSlot(Adventurer adventurer, Weapon item)
    {
        // A null weapon leaves both hand slots untouched.
        if (item == null) return;
        adventurer.equipmentPanel.hand1Slot.setItem(item);
        Debug.Log("EQUIP WEAPON TEST");
        adventurer.equip(item, SlotType.weapon1);
        // A two-handed weapon takes both hands: the same item is set in hand2 and equipped to
        // weapon2 as well as weapon1.
        if (item.weaponType == WeaponType.twohander)
        {
            adventurer.equipmentPanel.hand2Slot.setItem(item);
            adventurer.equip(item, SlotType.weapon2);
        }

    }
    public Weapon GetDefaultWeaponForAdventurer(Adventurer adventurer)
    {
        // Finds the first index entry for the adventurer's type, then the first weapon in
        // weaponsDB whose ID matches its defaultWeaponID.
        var adventIndex = adventurerIndex.Where(t => t.adventurerType == adventurer.adventurerType).FirstOrDefault();
        return InventoryManager.Instance.weaponsDB.Where(t => t.ID == adventIndex.defaultWeaponID).FirstOrDefault();
    }
    void AssignToSlot(Adventurer adventurer, Equipment item)
    {
        Debug.Log("Assign an item to slot");

        // Only the panel is updated here. Slot types without a case are ignored.
        switch (item.slotType)
        {
            case SlotType.belt:
                adventurer.equipmentPanel.beltSlot.setItem(item);
                break;
            case SlotType.body:
                adventurer.equipmentPanel.armorSlot.setItem(item);
                break;
            case SlotType.hands:
                adventurer.equipmentPanel.gloveSlot.setItem(item);
                break;
            case SlotType.head:
                adventurer.equipmentPanel.helmetSlot.setItem(item);
                break;
            case SlotType.legs:
                adventurer.equipmentPanel.bootSlot.setItem(item);
                break;
            case SlotType.necklace:
                adventurer.equipmentPanel.necklaceSlot.setItem(item);
                break;
            case SlotType.ring:
                // Both ring slot types go to ring1 while it is empty and to ring2 otherwise. For
                // example, after a cleared panel, the first ring goes to ring1 and the second to
                // ring2.
                if (adventurer.equipmentPanel.ring1Slot.slotState == SlotState.empty)
                {
                    adventurer.equipmentPanel.ring1Slot.setItem(item);

                }
                else
                {
                    adventurer.equipmentPanel.ring2Slot.setItem(item);
                }

                break;
            case SlotType.ring2:

                if (adventurer.equipmentPanel.ring1Slot.slotState == SlotState.empty)
                {
                    adventurer.equipmentPanel.ring1Slot.setItem(item);

                }
                else
                {
                    adventurer.equipmentPanel.ring2Slot.setItem(item);
                }


                break;
        }

    }
    #endregion
    #region helper methods
    /// <summary>
    /// Returns the first template of the given type, or a new empty template when none matches.
    /// </summary>
    AdventurerTemplate GetAdventurerTemplate(AdventurerType advType)
    {
        for (int i = 0; i < adventurerTemplates.Count; i++)
        {
            if (adventurerTemplates[i].adventurerType == advType)
                return adventurerTemplates[i];
        }
        return new AdventurerTemplate();
    }
    /// <summary>
    /// Locked unless the type appears in GameManager's adventurersOwned; an empty list leaves every
    /// type locked.
    /// </summary>
    public bool IsAdventurerLocked(AdventurerType at)
    {
        bool isLocked = true;
        foreach (AdventurerType advEnum in GameManager.Instance.adventurersOwned)
        {
            Debug.Log("No match adv");
            if (advEnum == at)
            {
                isLocked = false;
                print("YOU ALREADY HAVE THIS ADVENTURER");
            }

        }
        return isLocked;
    }
    /// <summary>
    /// The last matching index is kept. The only caller in this class runs it after
    /// DoesTemplateExist has confirmed that a match exists.
    /// </summary>
    void RemoveTemplate(AdventurerType advType)
    {
        int index = 0;
        for (int i = 0; i < adventurerTemplates.Count; i++)
        {
            if (adventurerTemplates[i].adventurerType == advType)
                index = i;
        }

        adventurerTemplates.RemoveAt(index);
    }

    bool DoesTemplateExist(AdventurerType advType)
    {
        for (int i = 0; i < adventurerTemplates.Count; i++)
        {
            if (adventurerTemplates[i].adventurerType == advType)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The party slots are checked in order 0 to 3, then the saved templates, and 1 is the
    /// fallback. For example, if only slot 2 is occupied with this type at level 4, the result is 4
    /// even if a template for the type holds level 2.
    /// </summary>
    public int GetAdventurerLevel(AdventurerType advType)
    {
        if (GameManager.Instance.adventurerSlotOccupied[0] == 1 && GameManager.Instance.adventurer.adventurerType == advType)
        {
            return (int)GameManager.Instance.adventurer.baseStats.xpLevel;
        }
        if (GameManager.Instance.adventurerSlotOccupied[1] == 1 && GameManager.Instance.adventurer1.adventurerType == advType)
        {
            return (int)GameManager.Instance.adventurer1.baseStats.xpLevel;
        }
        if (GameManager.Instance.adventurerSlotOccupied[2] == 1 && GameManager.Instance.adventurer2.adventurerType == advType)
        {
            return (int)GameManager.Instance.adventurer2.baseStats.xpLevel;
        }
        if (GameManager.Instance.adventurerSlotOccupied[3] == 1 && GameManager.Instance.adventurer3.adventurerType == advType)
        {
            return (int)GameManager.Instance.adventurer3.baseStats.xpLevel;
        }

        for (int i = 0; i < adventurerTemplates.Count; i++)
        {
            if (adventurerTemplates[i].adventurerType == advType)
            {
                return (int)adventurerTemplates[i].baseStats.xpLevel;
            }
        }
        return 1;
    }

    /// <summary>
    /// Counts the slots whose flag is 1, giving a result from 0 to 4.
    /// </summary>
    public int GetTotalActiveAdventurers()
    {
        int temp = 0;
        if(GameManager.Instance.adventurerSlotOccupied[0] == 1)
        {
            temp++;
        }
        if (GameManager.Instance.adventurerSlotOccupied[1] == 1)
        {
            temp++;
        }
        if (GameManager.Instance.adventurerSlotOccupied[2] == 1)
        {
            temp++;
        }
        if (GameManager.Instance.adventurerSlotOccupied[3] == 1)
        {
            temp++;
        }
        return temp;
    }
    /// <summary>
    /// current is not reset between slots, so an empty slot repeats the previous value, which is
    /// already counted and does not change the maximum. With slots 0 and 2 at levels 3 and 5, the
    /// result is 5. An empty party gives 0.
    /// </summary>
    public int GetHighestAdventurerLevelInParty()
    {
        int highest = 0;
        int current = 0;
        if (GameManager.Instance.adventurerSlotOccupied[0] == 1)
        {
            current = (int)GameManager.Instance.adventurer.baseStats.xpLevel;
        }
        if (current > highest)
            highest = current;

        if (GameManager.Instance.adventurerSlotOccupied[1] == 1)
        {
            current = (int)GameManager.Instance.adventurer1.baseStats.xpLevel;
        }
        if (current > highest)
            highest = current;

        if (GameManager.Instance.adventurerSlotOccupied[2] == 1)
        {
            current = (int)GameManager.Instance.adventurer2.baseStats.xpLevel;
        }
        if (current > highest)
            highest = current;

        if (GameManager.Instance.adventurerSlotOccupied[3] == 1)
        {
            current = (int)GameManager.Instance.adventurer3.baseStats.xpLevel;
        }
        if (current > highest)
            highest = current;

        return highest;
    }
    #endregion

}
