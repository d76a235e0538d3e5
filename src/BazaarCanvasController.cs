/*
 * Runs the bazaar screen. Buying shows pages of other players' auction weapons. Selling lets the
 * player put one inventory weapon in a box, price it, and post it for a 10% pesos tax. Requests go
 * to ItemAuctionManager, and its results come back through EventManager events, subscribed while
 * the object is enabled, which rebuild the item or sell rows and hide the loading gear.
 * pageButtonCool blocks new page loads from the moment LoadNewPage starts until one of those
 * events arrives. The four page buttons show a window of page numbers that shifts by three as the
 * player pages past either end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BazaarCanvasController : MonoBehaviour
{

    public Text minPrice;
    /// <summary>
    /// Half the boxed weapon's cost, set by SetWeaponBox. Register rejects any lower price.
    /// </summary>
    public float minPriceAllowed;
    public Color selectedColor;
    public Color unselectedColor;
    public Image sellButtonImage;
    public Image purchButtonImage;
    public int itemToRemoveFromBazaar;
    /// <summary>
    /// Register refuses once this many active SellRow-tagged rows exist.
    /// </summary>
    public int uploadWeaponLimit = 2;

    public GameObject loadingGear;

    public int pageNumber;

    public PageButton pageButton0;
    public PageButton pageButton1;
    public PageButton pageButton2;
    public PageButton pageButton3;

    public Text weaponBoxText;
    public Text weaponPrice;
    public Image weaponBox;
    public Weapon weaponInBox;

    public GameObject buySection;
    public GameObject sellSection;
    public GameObject buyBorder;
    public GameObject sellBorder;

    public Animator anim;
    public GameObject itemContainer;
    public GameObject sellItemContainer;

    public bool isOpen;
    private static BazaarCanvasController _instance;

    /// <summary>
    /// Found lazily with FindObjectOfType on first use and then cached. It is null if no such
    /// object is in the scene.
    /// </summary>
    public static BazaarCanvasController Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<BazaarCanvasController>();

            return _instance;
        }
    }

    /// <summary>
    /// True when a page load may start. LoadNewPage clears it, and only the two load events set it
    /// again.
    /// </summary>
    public bool pageButtonCool = true;

    // Use this for initialization
    void Start()
    {
        weaponInBox = null;
        buySection.SetActive(true);
        sellSection.SetActive(false);
        buyBorder.SetActive(true);
        sellBorder.SetActive(false);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so results that arrive while the object is disabled are
        // not handled here.
        EventManager.OnUserAuctionWeaponsLoaded += OnUserAuctionWeaponsLoaded;
        EventManager.OnAuctionWeaponsLoaded += OnAuctionWeaponsLoaded;
    }

    void OnDisable()
    {
        EventManager.OnUserAuctionWeaponsLoaded -= OnUserAuctionWeaponsLoaded;
        EventManager.OnAuctionWeaponsLoaded -= OnAuctionWeaponsLoaded;
    }

    #region PAGEBUTTONS
    public void SetPageButtonNumbers(int page)
    {
        Debug.Log("We need to reset the pages first");

        //Are We Exceeding the maximum pages given the items?
        if (page >= pageButton3.pageValue)
        {
            // Reaching the last button shifts the window forward by three: buttons 0 to 3 with
            // page 3 become 3 to 6, so the requested page sits on the first button.
            pageButton0.pageValue += 3;
            pageButton0.text.text = pageButton0.pageValue.ToString();

            pageButton1.pageValue += 3;
            pageButton1.text.text = pageButton1.pageValue.ToString();

            pageButton2.pageValue += 3;
            pageButton2.text.text = pageButton2.pageValue.ToString();

            pageButton3.pageValue += 3;
            pageButton3.text.text = pageButton3.pageValue.ToString();
        }
        else if (pageButton0.pageValue != 0 && page <= pageButton0.pageValue)
        {
            // A page at or below the first button shifts the window back by three, but not when
            // the first button already shows 0: buttons 3 to 6 with page 2 become 0 to 3. Pages
            // strictly between the first and last buttons leave the window as it is.
            pageButton0.pageValue -= 3;
            pageButton0.text.text = pageButton0.pageValue.ToString();

            pageButton1.pageValue -= 3;
            pageButton1.text.text = pageButton1.pageValue.ToString();

            pageButton2.pageValue -= 3;
            pageButton2.text.text = pageButton2.pageValue.ToString();

            pageButton3.pageValue -= 3;
            pageButton3.text.text = pageButton3.pageValue.ToString();
        }
    }

    public void SetHighlightedPageButton(int page)
    {
        Debug.Log("Page Chosen in Highlight:" + page);

        pageButton0.IsHighlighted(false);
        pageButton1.IsHighlighted(false);
        pageButton2.IsHighlighted(false);
        pageButton3.IsHighlighted(false);

        Debug.Log("SetHighlightedPageButton()");

        // If no button shows the page, none is left highlighted.
        if (pageButton0.pageValue == page)
        {
            pageButton0.IsHighlighted(true);
        }
        if (pageButton1.pageValue == page)
        {
            pageButton1.IsHighlighted(true);

        }
        if (pageButton2.pageValue == page)
        {
            pageButton2.IsHighlighted(true);

        }
        if (pageButton3.pageValue == page)
        {
            pageButton3.IsHighlighted(true);

        }
    }

    public void RefreshPageButtons(int page)
    {
        // Sets four consecutive pages starting at page and highlights the first.
        pageButton0.pageValue = page;
        pageButton0.text.text = page.ToString();
        pageButton0.IsHighlighted(true);

        pageButton1.pageValue = page + 1;
        pageButton1.text.text = (page + 1).ToString();
        pageButton1.IsHighlighted(false);

        pageButton2.pageValue = page + 2;
        pageButton2.text.text = (page + 2).ToString();
        pageButton2.IsHighlighted(false);

        pageButton3.pageValue = page + 3;
        pageButton3.text.text = (page + 3).ToString();
        pageButton3.IsHighlighted(false);
    }
    #endregion

    #region GEAR
    public void ToggleLoadingGear(bool b)
    {
        loadingGear.SetActive(b);
    }
    #endregion

    #region LISTENERS
    public void OnUserAuctionWeaponsLoaded()
    {
        pageButtonCool = true;
        // Old rows are cleared before the callback adds one row per weapon in userAuctionWeapons,
        // so rows are not duplicated.
        ClearSellRows(PopulateUserAuctionItems);
        ToggleLoadingGear(false);
    }

    public void OnAuctionWeaponsLoaded()
    {
        pageButtonCool = true;
        // Item rows are not cleared here. LoadNewPage clears them before requesting the page.
        PopulateAuctionItems();
        ToggleLoadingGear(false);
    }

    public void PopulateUserAuctionItems()
    {
        foreach (AuctionWeapon a in ItemAuctionManager.Instance.userAuctionWeapons)
        {
            AddExistingSellItemRow(a.cost, a);
        }
    }

    public void PopulateAuctionItems()
    {
        foreach (AuctionWeapon a in ItemAuctionManager.Instance.allAuctionWeapons)
        {
            AddItemRow(a);
        }
    }
    #endregion

    #region UI / WEAPON BOX
    public void WeaponBoxClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        // Returns the boxed weapon to the inventory, undoing the removal in SetWeaponBox.
        InventoryManager.Instance.addItem(this.weaponInBox, true);
        ClearWeaponBox();

    }
    public void AddItemRow(AuctionWeapon aw)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Bazaar/itemRow"));

        BazaarItemRow bir = go.GetComponent<BazaarItemRow>();
        bir.SetItem(aw.icon, 1, 1, aw.cost, aw.userName, aw.name, aw.UniqueID, aw.CreateWeapon(aw));

        // Parenting to itemContainer places the row in the buy list.
        go.transform.parent = itemContainer.transform;
    }
    public void SetWeaponBox(Weapon weapon)
    {
        AudioManager.Instance.playClip(AudioClip.click);

        // The minimum is half the cost. The label shows the least whole price Register accepts:
        // cost 75 gives 37.5, shown as 38.
        minPriceAllowed = weapon.cost * 0.5f;
        int minPriceInt = (int)Math.Ceiling(minPriceAllowed);
        minPrice.text = "Minimum Price:" + minPriceInt;
        this.weaponInBox = weapon;

        // The weapon leaves the inventory while boxed. WeaponBoxClicked or closing the bazaar puts
        // it back, while Register clears the box without returning it once the weapon is posted.
        InventoryManager.Instance.RemoveExactWeapon(weaponInBox);
        this.weaponBox.sprite = Resources.Load<Sprite>(weapon.icon);
        this.weaponBox.enabled = true;
        // Full alpha shows the icon. ClearWeaponBox hides it again with alpha 0.
        this.weaponBox.color = new Color(1, 1, 1, 1);
        this.weaponBoxText.enabled = false;
    }
    public void ClearWeaponBox()
    {
        this.weaponPrice.text = "0";
        this.minPrice.text = string.Empty;
        this.weaponInBox = null;
        this.weaponBox.color = new Color(1, 1, 1, 0);
        this.weaponBoxText.enabled = true;
    }
    public void Register()
    {
        // Checked first, so at the limit nothing happens and no prompt is shown.
        if (CountSellRows() >= uploadWeaponLimit)
        {
            return;
        }
        int weaponPriceInt = 0;
        // Unparsable text leaves the price at 0, which fails the minimum check below for any
        // weapon with a positive cost.
        Int32.TryParse(this.weaponPrice.text, out weaponPriceInt);

        Debug.Log("Weapon In Box:" + weaponInBox);

        if (this.weaponInBox == null)
        {
            Instantiate(Resources.Load("Bazaar/PleaseChooseItem"));
            return;
        }
        // Compares against the unrounded half cost: cost 75 needs at least 38, since 37 is below
        // 37.5.
        if (weaponPriceInt < minPriceAllowed)
        {
            Instantiate(Resources.Load("Bazaar/PleaseChooseItem"));
            return;
        }
        // The tax is a tenth of the price, so 100 gives 10 pesos. It is taken before the row is
        // posted. With too few pesos nothing is posted and the weapon stays in the box.
        float taxCalc = weaponPriceInt * 0.1f;

        Debug.Log("TAX WAS:"+taxCalc);
        if (GameManager.Instance.pesos >= taxCalc)
        {
            GameManager.Instance.incPesos(-taxCalc);
        }
        else
        {
            Instantiate(Resources.Load("Bazaar/NotEnoughPesos"));
            return;
        }

        // Posts the weapon, then empties the box without returning the weapon to the inventory.
        AddSellItemRow(weaponPriceInt, weaponInBox);

        AudioManager.Instance.playClip(AudioClip.bazaar);

        ClearWeaponBox();
    }
    public void AddSellItemRow(int cost, Weapon weapon)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Bazaar/SellRow"));

        BazaarItemRow bir = go.GetComponent<BazaarItemRow>();
        bir.SetItem(weapon.icon, 1, 1, cost, GameManager.Instance.steamUserName, weapon.name, "0", weapon);

        go.transform.parent = sellItemContainer.transform;  
        AuctionWeapon aw = new AuctionWeapon();
        int priceInt = 0;
        // The posted price is parsed from the weaponPrice field rather than taken from cost. When
        // called from Register the two are the same value.
        Int32.TryParse(weaponPrice.text, out priceInt);

        aw = aw.CreateAuctionItem(weapon,priceInt);

        ItemAuctionManager.Instance.PostItem(aw);

 
    }
    public void AddExistingSellItemRow(int cost, AuctionWeapon auctionWeapon)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Bazaar/SellRow"));

        BazaarItemRow bir = go.GetComponent<BazaarItemRow>();
        bir.SetItem(auctionWeapon.icon, 1, 1, cost, GameManager.Instance.steamUserName, auctionWeapon.name, auctionWeapon.UniqueID, auctionWeapon.CreateWeapon(auctionWeapon));

        go.transform.parent = sellItemContainer.transform;

    }
    /// <summary>
    /// Counts active objects tagged SellRow anywhere in the scene, not only those under
    /// sellItemContainer.
    /// </summary>
    public int CountSellRows()
    {

        GameObject[] oldRows = GameObject.FindGameObjectsWithTag("SellRow");
        return oldRows.Length;
    }
    /// <summary>
    /// followingMethod may be null; it runs after the Destroy calls. The rows are hidden first, so
    /// CountSellRows no longer counts them.
    /// </summary>
    public void ClearSellRows(System.Action followingMethod)
    {
        GameObject[] oldRows = GameObject.FindGameObjectsWithTag("SellRow");
        foreach (GameObject go in oldRows)
        {
            go.SetActive(false);
            // Destroy takes effect at the end of the frame, while deactivation hides the row at
            // once.
            Destroy(go);
        }
        if(followingMethod != null) followingMethod();
    }

    public void ClearItemRows(System.Action followingMethod)
    {
        GameObject[] oldRows = GameObject.FindGameObjectsWithTag("ItemRow");
        foreach (GameObject go in oldRows)
        {
            // These rows are not deactivated, so they can still be found by tag until the end of
            // the frame.
            Destroy(go);
        }
        if(followingMethod != null) followingMethod();
    }

    public void toggleMenu()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.playClip(AudioClip.slide);
        }
        // Flips the open state. The overload handles the version check and the animation.
        toggleMenu(!this.isOpen);
    }

    public void toggleMenu(bool _isOpen)
    {
        if (_isOpen)
        {
            // When the version is out of date, a prompt is shown and the method returns before
            // isOpen is set, so the bazaar stays closed.
            if (GameManager.Instance.isVersionCurrent)
            {
                pageNumber = 0;
                LoadNewPage(pageNumber);

                if (InboxController.Instance.isOpen)
                {
                    InboxController.Instance.toggleMenu(false);
                }
                if (EquipmentController.Instance.isOpen)
                {
                    EquipmentController.Instance.toggleMenu(false);
                }

                // Opening the bazaar closes the inbox, equipment and skills menus.
                SkillsCanvasController.Instance.toggleMenu(false);
                anim.CrossFade("FadeInBazaar", 0f);
            }
            else
            {
                Instantiate(Resources.Load("Bazaar/PleaseDownload"));
                return;
            }
        }
        else if (this.isOpen)
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.playClip(AudioClip.click);
            }
            // A weapon left in the box goes back to the inventory before the bazaar fades out.
            if (weaponInBox != null)
            {
                WeaponBoxClicked();
            }
            anim.CrossFade("FadeOutBazaar", 0f);
        }

        this.isOpen = _isOpen;
    }

    public void PurchaseClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        sellButtonImage.color = unselectedColor;
        purchButtonImage.color = selectedColor;
        sellSection.SetActive(false);
        buySection.SetActive(true);
        buyBorder.SetActive(true);
        sellBorder.SetActive(false);
        pageNumber = 0;
        LoadNewPage(pageNumber);
        // Shown after LoadNewPage, which hides the gear, so it stays visible until
        // OnAuctionWeaponsLoaded hides it.
        ToggleLoadingGear(true);
    }
    /// <summary>
    /// LoadNewPage stores the page it loads, so a press while a load is pending changes nothing.
    /// </summary>
    public void PageUp()
    {
        LoadNewPage(pageNumber + 1);
    }
    public void PageDown()
    {
        // Clamped, so paging down from page 0 reloads page 0.
        LoadNewPage(Math.Max(pageNumber - 1, 0));
    }
    public void LoadNewPage(int _page)
    {
        // A request made before the load event arrives is dropped entirely, page number included.
        if(!pageButtonCool) return;
        pageButtonCool = false;
        pageNumber = _page;

        //Clear the previously populated set
        ClearItemRows(null);
        //Get the next set of pages according to _page
        int begin = _page * 8;
        // Eight items per page over an inclusive range: page 2 requests 16 to 23.
        int end = begin + 7;
        ItemAuctionManager.Instance.GetItems(false, begin, end);

        //Set the Page Buttons
        //"To figure out where to start, check what the 4th button is."
        SetPageButtonNumbers(_page);
        SetHighlightedPageButton(_page);



        // Hides the gear right away. The load itself completes later through
        // OnAuctionWeaponsLoaded.
        ToggleLoadingGear(false);
    }
    public void SellClicked()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        sellButtonImage.color = selectedColor;
        purchButtonImage.color = unselectedColor;
        sellSection.SetActive(true);
        buySection.SetActive(false);
        buyBorder.SetActive(false);
        sellBorder.SetActive(true);

        // Old rows go now, and OnUserAuctionWeaponsLoaded clears again before refilling.
        ClearSellRows(null);
        ItemAuctionManager.Instance.GetItemsByUser(GameManager.Instance.steamUserName);

        ToggleLoadingGear(true);
    }
    #endregion

    #region GUI
    void OnGUI()
    {
        // These test buttons are drawn only while ADMINCONTROL is set.
        if (GameManager.Instance.ADMINCONTROL)
        {
            if (GUI.Button(new Rect(700, 220, 120, 30), "Bazaar"))
            {
                toggleMenu(true);
                SellClicked();
            }
            if (GUI.Button(new Rect(820, 220, 120, 30), "-buyTest"))
            {
                // Passes the inspector value itemToRemoveFromBazaar as the item to buy.
                ItemAuctionManager.Instance.BuyItem(itemToRemoveFromBazaar);
            }
            if (GUI.Button(new Rect(940, 220, 120, 30), "LoadItems"))
            {
                ItemAuctionManager.Instance.GetItems(false, 0, 6);
            }
            if (GUI.Button(new Rect(1060, 220, 120, 30), "LoadItemsFOrUser"))
            {
                ItemAuctionManager.Instance.GetItemsByUser(GameManager.Instance.steamUserName);
            }
            if (GUI.Button(new Rect(1180, 220, 120, 30), "Clear All"))
            {
                ItemAuctionManager.Instance.ClearItems();
            }
            if (GUI.Button(new Rect(1300, 220, 120, 30), "AddSellItem"))
            {
                // Posts weaponsDB[3] without taking it from the inventory or charging tax. The
                // posted price comes from the weaponPrice field.
                AddSellItemRow(100, InventoryManager.Instance.weaponsDB[3]);
            }
        }
    }
    #endregion

}
