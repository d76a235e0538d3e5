using System.Linq;
using UnityEngine;

/// <summary>
/// A dropped item lying on the Victory or Defeat screen (the "ItemPickup" prefab, tagged
/// ItemPickup, with a collider and a SpriteRenderer). VictoryManager collects it on click and sets
/// isExpired so it is collected once.
/// </summary>
public class ItemPickup : MonoBehaviour
{
    public int id;
    public ItemType itemType;
    public bool isExpired;

    /// <summary>
    /// Shows the icon of the database entry of that type and ID.
    /// </summary>
    public void SetItem(ItemType _itemType, int _id)
    {
        itemType = _itemType;
        id = _id;

        string icon;
        if (itemType == ItemType.weapon)
        {
            icon = InventoryManager.Instance.weaponsDB.Where(x => x.ID == id).FirstOrDefault().icon;
        }
        else if (itemType == ItemType.equipment)
        {
            icon = InventoryManager.Instance.equipmentsDB.Where(x => x.ID == id).FirstOrDefault().icon;
        }
        else
        {
            icon = InventoryManager.Instance.itemsDB.Where(x => x.ID == id).FirstOrDefault().icon;
        }
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(icon);
    }
}
