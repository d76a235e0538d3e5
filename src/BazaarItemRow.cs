/*
 * Fills one bazaar listing row and connects it to the shared tooltip and the auction actions.
 * SetItem stores the weapon, fills the text fields and loads the icon. Hovering then shows the
 * tooltip for whichever of the three occupied fields matches occupiedItemType. Cancel and Buy pass
 * the row's uniqueID to ItemAuctionManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BazaarItemRow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public Image icon;
	public ItemType occupiedItemType = ItemType.weapon; // defaults to weapon

	public Text lvl;
	public Text qty;
	public Text cost;
	public Text seller;
	public Text itemName;

	public Item occupiedItem;
	public Weapon occupiedWeapon;
	public Equipment occupiedEquipment;

	public string uniqueID;
	public Text indexNumber;

	public void OnPointerEnter(PointerEventData eventData)
	{
		// A None row shows no tooltip, and OnPointerExit skips the hide call to match.
		if (occupiedItemType == ItemType.None)
			return;
		
		ToolTipCanvasController.Instance.ToggleTooltip(true);
		if (occupiedItemType == ItemType.weapon)
		{
			ToolTip.Instance.SetItem(occupiedWeapon);
		}
		else if (occupiedItemType == ItemType.equipment)
		{
			ToolTip.Instance.SetItem(occupiedEquipment);
		}
		else
		{
			ToolTip.Instance.SetItem(occupiedItem);
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (occupiedItemType == ItemType.None)
			return;
		ToolTipCanvasController.Instance.ToggleTooltip(false);	
	}

	public void SetItem(string iconPath, int _lvl, int _qty, int _cost, string _seller, string _itemName, string _uniqueID, Weapon weapon)
	{
		this.occupiedItemType = ItemType.weapon;
		this.occupiedWeapon = weapon;
		// The shown index is the sell-row count at fill time, this row included.
		int index = BazaarCanvasController.Instance.CountSellRows();
		if (this.indexNumber != null)
		{
			this.indexNumber.text = index.ToString();
		}
		this.lvl.text = _lvl.ToString();
		this.qty.text = _qty.ToString();
		this.cost.text = _cost.ToString();
		this.seller.text = _seller.ToString();
		// Any '|' in the name or icon path becomes an apostrophe before display or Resources
		// lookup, so "Hero|s Blade" shows as "Hero's Blade".
		this.itemName.text = _itemName.Replace("|", "'");
		this.uniqueID = _uniqueID;
		this.icon.sprite = Resources.Load<Sprite>(iconPath.Replace("|","'"));
	}

	public void Cancel()
	{
		Debug.Log("Cancel");
		AudioManager.Instance.playClip(AudioClip.click);
		ItemAuctionManager.Instance.CancelItem(uniqueID);
	}

	public void Buy()
	{
		int ID = 0;
		// If uniqueID is not a number, TryParse fails, ID stays 0 and BuyItem receives 0.
		int.TryParse(uniqueID, out ID);
		ItemAuctionManager.Instance.BuyItem(ID);
		AudioManager.Instance.playClip(AudioClip.click);
	}
}
