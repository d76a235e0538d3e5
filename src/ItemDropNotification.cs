using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notice on the ItemDropCanvas of loot found ("ItemDropNotification" with the item's icon,
/// "PesoDropNotification" without one). Each newer notice scoots the older ones up by a row; the
/// prefabs' DisableDestroyOnTimer takes them away.
/// </summary>
public class ItemDropNotification : MonoBehaviour
{
    public Image icon;
    public Text text;
    [Tooltip("How far a notice moves up when a newer one shows")]
    public float scootHeight = 40f;
    public float scootSpeed = 200f;

    private RectTransform rt;
    private float rise;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        float step = Mathf.Min(rise, scootSpeed * Time.deltaTime);
        rise -= step;
        rt.anchoredPosition += new Vector2(0, step);
    }

    /// <summary>
    /// Shows the database entry of that type and ID with the quantity, e.g. "Potion x1".
    /// </summary>
    public void SetItem(ItemType itemType, int id, int qty)
    {
        string itemName, iconName;
        if (itemType == ItemType.weapon)
        {
            Weapon weapon = InventoryManager.Instance.weaponsDB.Where(x => x.ID == id).FirstOrDefault();
            itemName = weapon.name;
            iconName = weapon.icon;
        }
        else if (itemType == ItemType.equipment)
        {
            Equipment equipment = InventoryManager.Instance.equipmentsDB.Where(x => x.ID == id).FirstOrDefault();
            itemName = equipment.name;
            iconName = equipment.icon;
        }
        else
        {
            Item item = InventoryManager.Instance.itemsDB.Where(x => x.ID == id).FirstOrDefault();
            itemName = item.name;
            iconName = item.icon;
        }
        icon.sprite = Resources.Load<Sprite>(iconName);
        text.text = itemName + " x" + qty;
    }

    public void SetPesos(int qty)
    {
        text.text = qty + " Pesos";
    }

    public void CallScootUp()
    {
        rise += scootHeight;
    }
}
