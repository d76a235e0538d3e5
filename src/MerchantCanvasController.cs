using System.Linq;
using UnityEngine;

/// <summary>
/// The shop of the townsperson being talked to (NPCDialogueCanvas.ArmorShop): the entries of
/// InventoryManager's shop lists that they own and that their amity unlocks, items, then weapons,
/// then equipment, eight rows to a page as in the bazaar.
/// </summary>
public class MerchantCanvasController : MonoBehaviour
{
    public CanvasGroup cg;
    public GameObject itemContainer;
    /// <summary>
    /// Four PageButtons with isMerchantButton set.
    /// </summary>
    public PageButton[] pageButtons;

    private static MerchantCanvasController _instance;

    public static MerchantCanvasController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MerchantCanvasController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Opening lists the first page for the current townsperson; the close button passes false.
    /// </summary>
    public void toggleMenu(bool shouldOpen)
    {
        if (shouldOpen)
        {
            LoadNewPage(0);
        }
        cg.alpha = shouldOpen ? 1f : 0f;
        cg.blocksRaycasts = shouldOpen;
        cg.interactable = shouldOpen;
    }

    public void LoadNewPage(int _page)
    {
        foreach (Transform child in itemContainer.transform)
        {
            Destroy(child.gameObject);
        }

        InventoryManager im = InventoryManager.Instance;
        string owner = NPCManager.Instance.currentNPCInformation.NPCname;
        int amity = NPCManager.Instance.currentNPCInformation.amity;
        int begin = _page * 8;
        int end = begin + 7;
        int index = 0;

        foreach (ShopItem s in im.shopItems.Where(x => x.npcOwner == owner && amity >= x.requiredAmity))
        {
            if (index >= begin && index <= end)
            {
                Item i = im.itemsDB.Where(x => x.ID == s.id).FirstOrDefault();
                NewRow().SetItem(i.name, i.itemType, (int)i.cost, i.icon, null, null, i);
            }
            index++;
        }
        foreach (ShopWeapon s in im.shopWeapons.Where(x => x.npcOwner == owner && amity >= x.requiredAmity))
        {
            if (index >= begin && index <= end)
            {
                Weapon w = im.weaponsDB.Where(x => x.ID == s.id).FirstOrDefault();
                NewRow().SetItem(w.name, ItemType.weapon, (int)w.cost, w.icon, w, null, null);
            }
            index++;
        }
        foreach (ShopEquipment s in im.shopEquipment.Where(x => x.npcOwner == owner && amity >= x.requiredAmity))
        {
            if (index >= begin && index <= end)
            {
                Equipment e = im.equipmentsDB.Where(x => x.ID == s.id).FirstOrDefault();
                NewRow().SetItem(e.name, ItemType.equipment, (int)e.cost, e.icon, null, e, null);
            }
            index++;
        }

        SetPageButtons(_page);
    }

    private MerchantItemRow NewRow()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Merchant/itemRow"));
        go.transform.parent = itemContainer.transform;
        return go.GetComponent<MerchantItemRow>();
    }

    /// <summary>
    /// As BazaarCanvasController.SetPageButtonNumbers and SetHighlightedPageButton: reaching the
    /// last button moves all four up by 3, reaching the first (above 0) moves them back.
    /// </summary>
    private void SetPageButtons(int page)
    {
        int shift = 0;
        if (page >= pageButtons[3].pageValue) shift = 3;
        else if (pageButtons[0].pageValue != 0 && page <= pageButtons[0].pageValue) shift = -3;

        foreach (PageButton b in pageButtons)
        {
            b.pageValue += shift;
            b.text.text = b.pageValue.ToString();
            b.IsHighlighted(b.pageValue == page);
        }
    }
}
