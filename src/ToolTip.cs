/*
 * Moves a tooltip panel to the mouse each frame and fills it from one of three item kinds. All
 * SetItem overloads set the icon, title, grade and cost. A plain item shows the itemOnly panel,
 * while weapons and equipment show the equipmentOnly panel with an ATK range or a DEF value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ToolTip : MonoBehaviour
{
    private bool leftMouseButtonDown;
    public Image itemSprite;
    public Text itemTitle;
    public Text levelValue;
    public Text mainStatValue;
    public Text mainStatLabel;
    public GameObject mainStatIconATK;
    public GameObject mainStatIconDEF;
    public Text pesos1;
    public Text pesos2;
    public Text itemGrade;
    public Text weaponType;
    public Text itemDescription;
    public Text itemCooldown;

    public GameObject itemOnly;
    public GameObject equipmentOnly;
    public Vector3 offset;
    public Vector3 screenEdgeOffset;

    #region Singleton Stuff
    private static ToolTip _instance;
    public static ToolTip Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ToolTip>();
            }
            return _instance;
        }
    }
    #endregion
    /// <summary>
    /// Near the edges of the screen the panel is shifted 175 to stay in view. With the mouse at x
    /// 1800, screenOffset.x drops by 175.
    /// </summary>
    public void Update()
    {
        Vector3 screenOffset = screenEdgeOffset;
        if (Input.mousePosition.x > 1750){
            screenOffset.x -= 175;
        }else if (Input.mousePosition.x < 150)
        {
            screenOffset.x += 175;
        }
        transform.position = Input.mousePosition + offset + screenOffset;
    }

    public void SetItem(Item _currItem)
    {
        // The description comes from the database entry with the same ID. FirstOrDefault yields
        // null when no entry matches.
        Item _fullItem = InventoryManager.Instance.itemsDB.Where(x => x.ID == _currItem.ID).FirstOrDefault();
        // Hides the equipment panel before the item panel is shown, so only one of the two is
        // visible.
        equipmentOnly.SetActive(false);
        itemGrade.text = Utilities.FirstCharToUpper(_currItem.itemGrade.ToString());
        itemOnly.SetActive(true);
        // Resources.Load looks up the icon path and returns null when nothing is found there.
        itemSprite.sprite = Resources.Load<Sprite>(_currItem.icon);
        itemTitle.text = _currItem.name;
        itemDescription.text = _fullItem.description;
        pesos1.text = _currItem.cost.ToString();
        pesos2.text = _currItem.cost.ToString();
        itemCooldown.text = "Cooldown " + _currItem.cooldown + " turns";
        // Cooldown text is kept only for consumables; every other type shows an empty string.
        if(_currItem.itemType != ItemType.consumable)
        {
            itemCooldown.text = string.Empty;
        }
    }

    public void SetItem(Weapon _currItem)
    {
        equipmentOnly.SetActive(true);
        // The level shown is always "1".
        levelValue.text = "1";
        itemGrade.text = Utilities.FirstCharToUpper(_currItem.itemGrade.ToString());
        mainStatLabel.text = "ATK";
        // The value is shown as a range, for example "5~9".
        mainStatValue.text = _currItem.itemStat.atkMin + "~" + _currItem.itemStat.atkMax;
        mainStatIconATK.SetActive(true);
        mainStatIconDEF.SetActive(false);
        weaponType.text = Utilities.FirstCharToUpper(_currItem.weaponType.ToString());
        itemOnly.SetActive(false);
        itemSprite.sprite = Resources.Load<Sprite>(_currItem.icon);
        itemTitle.text = _currItem.name;
        pesos1.text = _currItem.cost.ToString();
        pesos2.text = _currItem.cost.ToString();
    }

    public void SetItem(Equipment _currItem)
    {
        equipmentOnly.SetActive(true);
        levelValue.text = "1";
        itemGrade.text = Utilities.FirstCharToUpper(_currItem.itemGrade.ToString());
        mainStatLabel.text = "DEF";
        mainStatValue.text = _currItem.itemstat.def.ToString();
        mainStatIconATK.SetActive(false);
        mainStatIconDEF.SetActive(true);
        // The weaponType text field also shows the equipment type.
        weaponType.text = Utilities.FirstCharToUpper(_currItem.equipmentType.ToString());
        itemOnly.SetActive(false);
        itemSprite.sprite = Resources.Load<Sprite>(_currItem.icon);
        itemTitle.text = _currItem.name;
        pesos1.text = _currItem.cost.ToString();
        pesos2.text = _currItem.cost.ToString();
    }
}
