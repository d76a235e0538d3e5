/*
 * Builds and runs the battle item menu. On Start it fills a container with a close slot and then
 * one slot per distinct consumable ID in the inventory, each greyed out while its battle cooldown
 * lasts. ItemClick shows the list and turns off battle canvas clicks, and destroying this object,
 * as CloseConsumables does, turns them back on.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class AdventurerActions : MonoBehaviour
{
    public GameObject consumableItemContainer;
    public CanvasGroup consumableItemCG;
    public GameObject itemSkillsSection;
    public SelectionBox selectionBox;
    // Start is called before the first frame update
    void Start()
    {
        LoadConsumables();
    }

    public void ItemClick()
    {
        consumableItemCG.alpha = 1;
        itemSkillsSection.SetActive(false);
        consumableItemCG.blocksRaycasts = true;
        consumableItemCG.interactable = true;
        BattleCanvas.Instance.clicksEnabled = false;
    }

    public void LoadConsumables()
    {
        //we want a back button first
        GameObject slot = Instantiate(Resources.Load("ConsumableSlotClose")) as GameObject;
        SimpleInventorySlot controller = slot.GetComponent<SimpleInventorySlot>();
        controller.isCloser = true;
        // Assigning transform.parent keeps world scale, so localScale is reset to 1 to fit the
        // container.
        slot.transform.parent = consumableItemContainer.transform;
        slot.transform.localScale = new Vector3(1,1,1);

        List<Item> consumables = InventoryManager.Instance.itemsOwned.Where(x => x.itemType == ItemType.consumable).ToList();
        UnityEngine.Debug.Log("LoadConsumables");
        List<int> uniques = new List<int>();
        for(int inc = 0; inc < consumables.Count; inc ++)
        {
            // Several items with the same ID share one slot, built from the first one in inventory
            // order.
            if(uniques.Contains(consumables[inc].ID)) continue;

            uniques.Add(consumables[inc].ID);

            slot = Instantiate(Resources.Load("ConsumableSlot")) as GameObject;
            controller = slot.GetComponent<SimpleInventorySlot>();
            controller.setItem(consumables[inc]);
            // Each consumable ID is expected to have an entry in itemCooldowns, since ic is read
            // directly.
            ItemCooldown ic = BattleManager.Instance.itemCooldowns.Where(x => x.id == consumables[inc].ID).FirstOrDefault();
            int availTurn = 0;
            availTurn = ic.nextAvailableTurn;
            // Turns left until use. For example, nextAvailableTurn 7 at turnCount 5 gives 2, which
            // disables the button and shows 2. A value of 0 or less leaves the button usable.
            int turnAvail = availTurn - BattleManager.Instance.turnCount;
            if(turnAvail > 0)
            {
                Button b = controller.gameObject.GetComponent<Button>();
                b.interactable = false;
            }
            controller.SetCooldown(turnAvail);

            slot.transform.parent = consumableItemContainer.transform;
            slot.transform.localScale = new Vector3(1,1,1);
            controller.aa = this;
        }
    }

    /// <summary>
    /// menuOpen is cleared before the object is destroyed, and OnDestroy then turns canvas clicks
    /// back on.
    /// </summary>
    public void CloseConsumables()
    {
       UnityEngine.Debug.Log("CloseConsumable");        
       selectionBox.menuOpen = false;
       Destroy(this.gameObject);
    }

    public void SkillsClick()
    {
        // Hides only the item and skills section.
        itemSkillsSection.SetActive(false);
    }

    public void OnDestroy()
    {
        BattleCanvas.Instance.clicksEnabled = true;
    }
}
