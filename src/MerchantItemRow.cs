/*
 * Displays one shop entry with its name, icon and cost. Hovering shows a tooltip for the weapon,
 * equipment or plain item reference that matches the row's type. Clicking opens a quantity canvas
 * in buy mode. SetItem must fill the row before hover or click give useful results.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Xml.Serialization;

public class MerchantItemRow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image icon;
    public Text lvl;
    public Text qty;
    public Text cost;
    public Text seller;
    public Text itemName;
    /// <summary>
    /// Starts as weapon; a row set to ItemType.None ignores hover entirely.
    /// </summary>
    public ItemType occupiedItemType = ItemType.weapon;

    //For Tooltip
    public Weapon occupiedWeapon;
    public Equipment occupiedEquipment;
    public Item occupiedItem;

    //For Soldout List
    public string uniqueID;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (occupiedItemType == ItemType.None) return;

        ToolTipCanvasController.Instance.ToggleTooltip(true);
        if (occupiedItemType == ItemType.weapon) ToolTip.Instance.SetItem(occupiedWeapon);
        else if (occupiedItemType == ItemType.equipment) ToolTip.Instance.SetItem(occupiedEquipment);
        else ToolTip.Instance.SetItem(occupiedItem);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (occupiedItemType == ItemType.None) return;
        ToolTipCanvasController.Instance.ToggleTooltip(false);
    }

    /// <summary>
    /// Only the reference matching the type is stored and the other two keep whatever they held.
    /// ClickedItem still passes all three to QuantityCanvas, which reads only the one for the type.
    /// The icon loads from a Resources path, and lvl, qty and seller are not filled here.
    /// </summary>
    public void SetItem(string _itemName, ItemType _itemType, int _cost, string _iconPath,
        Weapon _occWeapon, Equipment _occEquip, Item _occItem)
    {
        //For Tooltip
        if (_itemType == ItemType.weapon) occupiedWeapon = _occWeapon;
        else if (_itemType == ItemType.equipment) occupiedEquipment = _occEquip;
        else occupiedItem = _occItem;

        itemName.text = _itemName;
        occupiedItemType = _itemType;
        icon.sprite = Resources.Load<Sprite>(_iconPath);
        cost.text = _cost.ToString();
    }

    public void ClickedItem()
    {
        //Buy, Item Row is always BUY
        GameObject qCanvas = (GameObject)Instantiate(Resources.Load("Quantity/QuantityCanvas"));
        QuantityCanvas qC = qCanvas.GetComponent<QuantityCanvas>();
        // The true argument puts the quantity canvas in buy mode.
        qC.SetTexts(true, occupiedItemType, occupiedWeapon, occupiedEquipment, occupiedItem);
    }
}
