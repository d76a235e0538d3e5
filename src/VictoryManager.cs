/*
 * Handles the victory screen: a left click on a loot pickup adds it to the inventory, and the
 * Close and Replay actions go back to town or start the battle again. Each frame, Update casts a
 * ray from the cursor. An object tagged ItemPickup is looked up by its id in the inventory
 * database for its item type, then added, with a click sound, and hidden. Both scene loads go
 * through GameManager's CallLoadSceneNow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class VictoryManager : MonoBehaviour
{

    private static VictoryManager _instance;

    public static VictoryManager Instance
    {
        get
        {
            // On first access the scene is searched and the result cached; while no instance
            // exists, each access searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<VictoryManager>();
            }
            return _instance;
        }
    }

    public void Close()
    {
        GameManager.Instance.CallLoadSceneNow("Town", true);
    }

    public void Replay()
    {
        GameManager.Instance.CallLoadSceneNow("Battle", true);
    }

    void Update()
    {
        ClickInput();
    }

    void ClickInput()
    {
        // Only the nearest collider under the cursor is hit, so loot behind another collider
        // cannot be picked; it is picked on the left button's press, not on hover.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.tag == "ItemPickup")
            {
                ItemPickup itemPickup = hit.collider.gameObject.GetComponent<ItemPickup>();
                // isExpired is set before the item is added, so a later hit on the same pickup
                // adds nothing more.
                if (!itemPickup.isExpired)
                {
                    itemPickup.isExpired = true;
                    if (itemPickup.itemType == ItemType.weapon)
                    {
                        // FirstOrDefault takes the first entry whose ID matches, or the type's
                        // default when none does, and passes it to addItem unchanged.
                        Weapon weapon = InventoryManager.Instance.weaponsDB.Where(t => t.ID == itemPickup.id).FirstOrDefault();
                        InventoryManager.Instance.addItem(weapon, true);
                        AudioManager.Instance.playClip(AudioClip.click);
                    }
                    else if (itemPickup.itemType == ItemType.equipment)
                    {
                        Equipment equipment = InventoryManager.Instance.equipmentsDB.Where(t => t.ID == itemPickup.id).FirstOrDefault();
                        InventoryManager.Instance.addItem(equipment, true);
                        AudioManager.Instance.playClip(AudioClip.click);
                    }
                    else
                    {
                        // Any item type other than weapon or equipment is looked up in the general
                        // items database.
                        Item item = InventoryManager.Instance.itemsDB.Where(t => t.ID == itemPickup.id).FirstOrDefault();
                        InventoryManager.Instance.addItem(item, true);
                        AudioManager.Instance.playClip(AudioClip.click);
                    }
                    itemPickup.gameObject.SetActive(false);
                }
            }
        }
    }

}
