using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A small item icon with a quantity. Quest rewards show as type None; an inbox weapon
/// (InboxController.AddSimpleItemIcon) is taken into the inventory by a click.
/// </summary>
public class SimpleItemIcon : MonoBehaviour, IPointerClickHandler
{
    public ItemType occupiedItemType = ItemType.None;
    public Weapon occupiedWeapon;
    public Text qty;
    public Image icon;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (occupiedItemType == ItemType.weapon)
        {
            InboxController.Instance.TakeWeapon(this);
        }
    }
}
