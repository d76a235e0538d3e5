/*
 * Asks how many of one item to buy and shows the total cost live. SetTexts must run first, because
 * it stores the item, reads its cost and fills the texts. While open, the canvas sets
 * SettingsController locked, and Close or Escape unlocks and destroys it. OK only acts in buy
 * mode, where it charges pesos and adds the chosen number of copies to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuantityCanvas : MonoBehaviour
{
    public Text header;
    public Text itemTitle;

    public Text willCostEarnLabel;
    public Text costEarnValue;

    public InputField qty;

    public bool isBuy;



    Weapon occupiedWeapon;
    Equipment occupiedEquipment;
    Item occupiedItem;
    /// <summary>
    /// Unit price, taken from whichever item reference the type selects.
    /// </summary>
    float occupiedItemCost;

    float calculatedCost;
    ItemType itemType;
    int qtyValue;

    public void SetTexts(bool _isBuy, ItemType _itemType, Weapon _weapon, Equipment _equipment, Item _item)
    {
        //Buy/Sell
        isBuy = _isBuy;

        itemType = _itemType;
        occupiedWeapon = _weapon;
        occupiedEquipment = _equipment;
        occupiedItem = _item;

        if (isBuy)
        {
            header.text = "BUY HOW MANY?";
            willCostEarnLabel.text = "WILL COST";
        }
        else
        {
            header.text = "SELL HOW MANY?";
            willCostEarnLabel.text = "WILL EARN";
        }

        if (itemType == ItemType.weapon)
        {
            itemTitle.text = occupiedWeapon.name;
            occupiedItemCost = occupiedWeapon.cost;
        }
        else if (itemType == ItemType.equipment)
        {
            itemTitle.text = occupiedEquipment.name;
            occupiedItemCost = occupiedEquipment.cost;
        }
        else
        {
            itemTitle.text = occupiedItem.name;
            occupiedItemCost = occupiedItem.cost;
        }

        // Sets the field to 1 and runs OnQTYChanged directly, so the total is correct before any
        // typing.
        qty.text = "1";
        OnQTYChanged();
    }

    //Make Lock in Parent Canvas
    void Start()
    {
        SettingsController.Instance.isLocked = true;
    }

    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Close();
        }
    }

    public void Close()
    {
        SettingsController.Instance.isLocked = false;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Text that fails to parse leaves qtyValue at 0. Values are clamped to 0..999 and the field is
    /// rewritten, so "1500" becomes 999. With a price of 25, a quantity of 3 gives 75.
    /// </summary>
    public void OnQTYChanged()
    {
        qtyValue = 0;
        int.TryParse(qty.text, out qtyValue);

        if (qtyValue > 999)
        {
            qtyValue = 999;
            qty.text = "999";
        }
        else if (qtyValue < 0)
        {
            qtyValue = 0;
            qty.text = "0";
        }

        calculatedCost = qtyValue * occupiedItemCost;
        costEarnValue.text = calculatedCost.ToString();
    }

    public void ClickedOk()
    {
        if (isBuy)
        {
            Buy();
        }
    }

    public void Buy()
    {
        // When pesos are short, a NotEnoughPesos prefab appears and this canvas stays open.
        if (GameManager.Instance.pesos < calculatedCost)
        {
            Instantiate(Resources.Load("Merchant/NotEnoughPesos"));
        }
        else
        {
            // The total is paid once up front, then addItem runs once per unit. A quantity of 0
            // costs nothing, adds nothing and still closes.
            GameManager.Instance.incPesos(-calculatedCost);
            AudioManager.Instance.playClip(AudioClip.sell);
            if (itemType == ItemType.weapon)
            {
                for (int i = 0; i < qtyValue; i++ )
                {
                    InventoryManager.Instance.addItem(occupiedWeapon, true);
                }
            }
            else if (itemType == ItemType.equipment)
            {
                for (int i = 0; i < qtyValue; i++ )
                {
                    InventoryManager.Instance.addItem(occupiedEquipment, true);
                }
            }
            else
            {
                for (int i = 0; i < qtyValue; i++ )
                {
                    InventoryManager.Instance.addItem(occupiedItem, true);
                }
            }
            Close();
        }
    }

    public void Sell()
    {
        
    }
}
