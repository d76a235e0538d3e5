using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the hero's item menu (AdventurerActions): a consumable with its icon, count and
/// cooldown, or, with isCloser, the menu's close button. Its Button's onClick calls OnClick.
/// </summary>
public class SimpleInventorySlot : MonoBehaviour
{
    public bool isCloser;
    public AdventurerActions aa;
    public Image icon;
    public Text qty;
    public Text cooldown;

    private Item item;

    public void setItem(Item _item)
    {
        item = _item;
        icon.sprite = Resources.Load<Sprite>(_item.icon);
        qty.text = InventoryManager.Instance.QTYInInventory(_item.itemType, _item.ID).ToString();
    }

    /// <summary>
    /// Shows the turns left before the item can be used again, nothing when it is ready.
    /// </summary>
    public void SetCooldown(int turnsLeft)
    {
        cooldown.text = turnsLeft > 0 ? turnsLeft.ToString() : string.Empty;
    }

    /// <summary>
    /// The active hero uses the item, which is that hero's step (the potion animation's end sends
    /// the turn on); the menu closes either way.
    /// </summary>
    public void OnClick()
    {
        if (isCloser)
        {
            // The close button is the one slot whose aa LoadConsumables leaves unset.
            FindObjectOfType<AdventurerActions>().CloseConsumables();
            return;
        }
        BattleManager.Instance.turnState = TurnState.WAITING;
        ConsumableItemManager.Instance.ConsumeItem(item, BattleManager.Instance.getActiveAdventurer());
        aa.CloseConsumables();
    }
}
