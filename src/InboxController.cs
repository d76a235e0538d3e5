using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inbox panel of the bazaar: weapons bought (an icon each, taken into the inventory by a
/// click) and the pesos of the player's listings that sold, paid on entering Town.
/// </summary>
public class InboxController : MonoBehaviour
{
    public bool isOpen;
    public CanvasGroup cg;
    public GameObject itemContainer;

    public List<Weapon> weaponInbox = new List<Weapon>();
    /// <summary>
    /// Sales fetched from the server and not yet paid; the server hands each sale once.
    /// </summary>
    public List<InboxPesos> pesosInbox = new List<InboxPesos>();

    private static InboxController _instance;

    public static InboxController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InboxController>();
            }
            return _instance;
        }
    }

    void OnEnable()
    {
        EventManager.OnInboxWeaponsLoaded += OnInboxWeaponsLoaded;
    }

    void OnDisable()
    {
        EventManager.OnInboxWeaponsLoaded -= OnInboxWeaponsLoaded;
    }

    public void toggleMenu()
    {
        toggleMenu(!isOpen);
    }

    /// <summary>
    /// Opening closes the equipment, bazaar and skills panels, as they close the inbox.
    /// </summary>
    public void toggleMenu(bool shouldOpen)
    {
        if (isOpen != shouldOpen)
        {
            AudioManager.Instance.playClip(AudioClip.slide);
        }
        if (!isOpen && shouldOpen)
        {
            if (EquipmentController.Instance.isOpen)
            {
                EquipmentController.Instance.toggleMenu(false);
            }
            if (BazaarCanvasController.Instance.isOpen)
            {
                BazaarCanvasController.Instance.toggleMenu(false);
            }
            SkillsCanvasController.Instance.toggleMenu(false);
        }
        cg.alpha = shouldOpen ? 1f : 0f;
        cg.blocksRaycasts = shouldOpen;
        cg.interactable = shouldOpen;
        isOpen = shouldOpen;
    }

    /// <summary>
    /// Asks the server for the pesos of the player's listings sold since the last time, shows them
    /// in an ItemSoldCanvas and pays them.
    /// </summary>
    public void GetInboxPesos()
    {
        StartCoroutine(HandleWWWGETInboxPesos(ItemAuctionManager.Instance.serverUrl + "/Main/GetAllInboxPesos.php?username=" + System.Uri.EscapeDataString(GameManager.Instance.steamUserName)));
    }

    private IEnumerator HandleWWWGETInboxPesos(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        pesosInbox.AddRange(ItemAuctionManager.Instance.ParseInboxPesosFromJson(www.text));
        if (pesosInbox.Count == 0)
        {
            yield break;
        }

        GameObject canvas = (GameObject)Instantiate(Resources.Load("ItemSoldCanvas"));
        GameObject container = canvas.GetComponent<ItemSoldCanvas>().container;
        foreach (InboxPesos sold in pesosInbox)
        {
            GameObject row = (GameObject)Instantiate(Resources.Load("ItemSoldRow"));
            row.transform.parent = container.transform;
            row.transform.localScale = new Vector3(1, 1, 1);
            row.GetComponent<ItemSoldRow>().SetItem(sold.icon, sold.name, sold.pesos);
            GameManager.Instance.incPesos(sold.pesos);
        }
        pesosInbox.Clear();
    }

    /// <summary>
    /// Rebuilds the icons of the weapons kept in the inbox (saved with the game), then asks the
    /// server for weapons waiting there (OnInboxWeaponsLoaded).
    /// </summary>
    public void GetInboxWeapons()
    {
        foreach (Transform child in itemContainer.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Weapon weapon in weaponInbox)
        {
            AddSimpleItemIcon(weapon);
        }
        ItemAuctionManager.Instance.GetItemsFromInbox();
    }

    private void OnInboxWeaponsLoaded()
    {
        foreach (AuctionWeapon aw in ItemAuctionManager.Instance.userInboxAuctionWeapons)
        {
            Weapon weapon = aw.CreateWeapon(aw);
            weaponInbox.Add(weapon);
            AddSimpleItemIcon(weapon);
        }
    }

    public void AddSimpleItemIcon(Weapon weapon)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("simpleItemIcon"));
        go.transform.parent = itemContainer.transform;
        go.transform.localScale = new Vector3(1, 1, 1);

        SimpleItemIcon sim = go.GetComponent<SimpleItemIcon>();
        sim.occupiedItemType = ItemType.weapon;
        sim.occupiedWeapon = weapon;
        sim.icon.sprite = Resources.Load<Sprite>(weapon.icon);
    }

    /// <summary>
    /// Moves the icon's weapon from the inbox into the inventory.
    /// </summary>
    public void TakeWeapon(SimpleItemIcon sim)
    {
        AudioManager.Instance.playClip(AudioClip.click);
        if (InventoryManager.Instance.getFirstEmptyOrLockedSlot(SlotState.empty) == null) {
            InventoryController.Instance.InventoryFull();
            return;
        }
        InventoryManager.Instance.addItem(sim.occupiedWeapon, true);
        weaponInbox.Remove(sim.occupiedWeapon);
        Destroy(sim.gameObject);
    }
}
