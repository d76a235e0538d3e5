/*
 * Runs the auction bazaar's calls to a web backend through Unity's WWW class. Most public methods
 * clear dbReadComplete, build a URL with a query string or a form, and start a coroutine. That
 * coroutine waits for the reply, sets the flag true again, parses the JSON and hands the result to
 * other game singletons. Reads fill one of three lists and then raise an EventManager event, so
 * listeners should read the list once the event fires. Buying, cancelling and posting change
 * pesos, inventory or inbox and then reload the matching bazaar view.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ItemAuctionManager : MonoBehaviour
{
    /// <summary>
    /// Filled only by HandleWWWGETAllInboxWeapons; each load replaces the list rather than
    /// appending to it.
    /// </summary>
    public List<AuctionWeapon> userInboxAuctionWeapons = new List<AuctionWeapon>();
    /// <summary>
    /// Holds the listings loaded by GetItemsByUser, replaced wholesale on each load.
    /// </summary>
    public List<AuctionWeapon> userAuctionWeapons = new List<AuctionWeapon>();
    /// <summary>
    /// Holds the listings loaded by GetItems, either one page or every row.
    /// </summary>
    public List<AuctionWeapon> allAuctionWeapons = new List<AuctionWeapon>();

    public string serverUrl = "http://game-server.example";
    public string dbUsername;
    public string dbPassword = "DB_PASSWORD_PLACEHOLDER";
    /// <summary>
    /// One flag shared by all read, buy and cancel requests; ClearItems and PostItem never change
    /// it.
    /// </summary>
    public bool dbReadComplete;

    private static ItemAuctionManager _instance;

    /// <summary>
    /// Looks the component up in the scene only while the cached reference is null, and returns
    /// null if the scene has none.
    /// </summary>
    public static ItemAuctionManager Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<ItemAuctionManager>();
            return _instance;
        }
    }

    void Start()
    {
    }

    public void LoadServerMessage()
    {
        dbReadComplete = false;
        StartCoroutine(HandleWWWServerMessage(serverUrl + "/Main/ServerMessage.php"));
    }

    private IEnumerator HandleWWWServerMessage(string url)
    {
        WWW www = new WWW(url);
        // Suspends the coroutine until the download finishes, whether it succeeded or failed.
        yield return www;

        dbReadComplete = true;
        Debug.Log("ServerText Loaded:" + www.text);
        GameManager.Instance.serverMessage = www.text;
        EventManager.Instance.CallServerMessageLoaded();
    }

    public void VerifyLatestVersion()
    {
        dbReadComplete = false;
        StartCoroutine(HandleWWWGETLatestVersion(serverUrl + "/Main/GetLatestVersion.php"));
    }

    private IEnumerator HandleWWWGETLatestVersion(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        Debug.Log("LatestVersion:" + www.text);
        GameManager.Instance.latestVersionNumberAvailable = www.text;
        // Plain string equality with no trimming, so a reply of "1.2 " against a local "1.2"
        // counts as outdated.
        if(GameManager.Instance.latestVersionNumberAvailable == GameManager.Instance.versionNumber)
        {
            GameManager.Instance.isVersionCurrent = true;
        }
        else
        {
            GameManager.Instance.isVersionCurrent = false;
        }
    }


    public void CancelItem(string uniqueID)
    {
        BazaarCanvasController.Instance.ToggleLoadingGear(true);

        // Passes the listing id as a query parameter, e.g. "?uniqueid=42".
        string query = "?uniqueid=" + uniqueID;

        dbReadComplete = false;
        StartCoroutine(HandleWWWCancelAuctionItem(serverUrl + "/Main/CancelAuctionItem.php" + query));
    }

    private IEnumerator HandleWWWCancelAuctionItem(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        // A cancel that fails or is refused (the listing was sold meanwhile) gives nothing back;
        // the own rows are loaded again either way.
        if (www.error == null)
        {
            // The reply is expected to be one JSON object for the cancelled listing, which is
            // turned back into a Weapon.
            AuctionWeapon auctionWeaponBought = ParseAuctionWeaponFromJson(www.text);
            InventoryManager.Instance.addItem(auctionWeaponBought.CreateWeapon(auctionWeaponBought), true);
        }
        BazaarCanvasController.Instance.SellClicked();
    }

    public void BuyItem(int uniqueID)
    {
        string query = "?uniqueid=" + uniqueID;

        dbReadComplete = false;
        StartCoroutine(HandleWWWBuyItem(serverUrl + "/Main/BuyItem.php" + query));

        // This can safely come after StartCoroutine: the coroutine stops at its first yield, so
        // the handler cannot finish before the gear is shown.
        BazaarCanvasController.Instance.ToggleLoadingGear(true);
    }

    private IEnumerator HandleWWWBuyItem(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        // A buy that fails or is refused (the listing is gone) takes no pesos and gives no weapon;
        // the page is loaded again either way.
        if (www.error == null)
        {
            AuctionWeapon auctionWeaponBought = ParseAuctionWeaponFromJson(www.text);
            // The price is taken off by passing a negative amount, e.g. cost 500 gives
            // incPesos(-500).
            GameManager.Instance.incPesos(-auctionWeaponBought.cost);
            Weapon newWeapon = auctionWeaponBought.CreateWeapon(auctionWeaponBought);
            // A bought weapon goes to the inbox, both as an icon and as a list entry, not into the
            // inventory.
            InboxController.Instance.AddSimpleItemIcon(newWeapon);
            InboxController.Instance.weaponInbox.Add(newWeapon);
            Debug.Log("Item bought officially!");
        }

        // Reloads whichever page was open, so the sold listing drops out of view.
        BazaarCanvasController.Instance.LoadNewPage(BazaarCanvasController.Instance.pageNumber);
    }

    public void GetItems(bool isAllRows,int start,int end)
    {
        string query = string.Empty;

        // With isAllRows true no query is sent, so the endpoint gets no range; otherwise start 0
        // and end 20 give "?start=0&end=20".
        if (!isAllRows)
        {
            query = "?start=" + start + "&end=" + end;
        }

        dbReadComplete = false;
        StartCoroutine(HandleWWWGETPagedItems(serverUrl + "/Main/GetAllBazaarItems.php" + query));
    }


    /// <summary>
    /// Uses the same endpoint as GetItems but a different handler, so the results land in
    /// userAuctionWeapons and not in allAuctionWeapons.
    /// </summary>
    public void GetItemsByUser(string userName)
    {
        // The name is escaped, so "a b&c" is sent as "a%20b%26c".
        string query = "?username=" + System.Uri.EscapeDataString(userName);

        dbReadComplete = false;
        StartCoroutine(HandleWWWGETItems(serverUrl + "/Main/GetAllBazaarItems.php" + query));
    }

    public void GetItemsFromInbox()
    {
        string query = "?username=" +  System.Uri.EscapeDataString(GameManager.Instance.steamUserName);

        dbReadComplete = false;
        StartCoroutine(HandleWWWGETAllInboxWeapons(serverUrl + "/Main/GetAllInboxWeapons.php" + query));
    }

    private IEnumerator HandleWWWGETItems(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        userAuctionWeapons = ParseAuctionWeaponsFromJson(www.text);
        EventManager.Instance.CallUserAuctionWeaponsLoaded();
    }

    private IEnumerator HandleWWWGETAllInboxWeapons(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        userInboxAuctionWeapons = ParseAuctionWeaponsFromJson(www.text);
        EventManager.Instance.CallInboxWeaponsLoaded();
        Debug.Log("JsonImport:" + www.text);
    }

    private IEnumerator HandleWWWGETPagedItems(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        dbReadComplete = true;
        allAuctionWeapons = ParseAuctionWeaponsFromJson(www.text);
        EventManager.Instance.CallAuctionWeaponsLoaded();
    }

    /// <summary>
    /// Splits on '{' and puts the brace back on each piece, so it expects a flat array with no
    /// nested objects and no '{' inside strings. For [{"a":1},{"a":2}] the pieces are "[",
    /// "\"a\":1},", "\"a\":2}]", and indices 1 and 2 are parsed. An empty source yields one piece
    /// and an empty list.
    /// </summary>
    private List<AuctionWeapon> ParseAuctionWeaponsFromJson(string source)
    {
        List<AuctionWeapon> returnList = new List<AuctionWeapon>();
        
        string[] jsonString = source.Split('{');
        for (int i = 1; i  < jsonString.Length; i++)
        {
            AuctionWeapon auctionWeapon = JsonUtility.FromJson<AuctionWeapon>("{" + jsonString[i]);
            returnList.Add(auctionWeapon);
        }

        return returnList;
    }

    
    /// <summary>
    /// Uses the same brace-splitting scheme as ParseAuctionWeaponsFromJson, but for InboxPesos
    /// rows.
    /// </summary>
    public List<InboxPesos> ParseInboxPesosFromJson(string source)
    {
        List<InboxPesos> returnList = new List<InboxPesos>();

        string[] jsonString = source.Split('{');
        for (int i = 1; i < jsonString.Length; i++)
        {
            InboxPesos inboxPesos = JsonUtility.FromJson<InboxPesos>("{" + jsonString[i]);
            returnList.Add(inboxPesos);
        }

        return returnList;
    }
    
    private AuctionWeapon ParseAuctionWeaponFromJson(string source)
    {
        Debug.Log(source);
        // Parses a single object with no splitting, as used for buy and cancel replies and for the
        // post fallback.
        return JsonUtility.FromJson<AuctionWeapon>(source);
    }

    public void ClearItems()
    {
        Dictionary<string, string> post = new Dictionary<string, string>();

        // The clear request goes as a POST form field rather than in the URL.
        post.Add("Password", "CLEAR_PASSWORD_PLACEHOLDER");
        StartCoroutine(HandleWWWClearItems(serverUrl + "/Main/ClearBazaar.php", post));
    }

    private IEnumerator HandleWWWClearItems(string url, Dictionary<string, string> post)
    {
        Debug.Log("HandleWWWClearItems");
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);

        yield return www;

        // Only logs the reply, with no event and no flag change.
        Debug.Log("Clear success - www:" + www.text);
    }

    public void PostItem(AuctionWeapon auctionWeapon)
    {      
        // The whole listing is serialised into one form field, and PostItem keeps that same string
        // in the dictionary so the failure branch can rebuild the weapon from it.
        string jsonString = JsonUtility.ToJson(auctionWeapon);

        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("JsonData", jsonString);
        Debug.Log("In Unity JsonData:" + jsonString.ToString());
        StartCoroutine(HandleWWWPOSTItems(serverUrl + "/Main/PostBazaarItems.php", post));
    }

    private IEnumerator HandleWWWPOSTItems(string url, Dictionary<string, string> post)
    {
        Debug.Log("HandleWWWPOSTItems");
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);

        yield return www;
        if (www.error == null)
        {
            // On success a confirmation canvas is created from the Resources prefab
            // "ItemRegisteredCanvas".
            Instantiate(Resources.Load("ItemRegisteredCanvas"));
        }
        else
        {
            // Nothing was listed: the weapon that Register took out of the inventory goes back,
            // and so does its 10% tax.
            AuctionWeapon auctionWeapon = ParseAuctionWeaponFromJson(post["JsonData"]);
            InventoryManager.Instance.addItem(auctionWeapon.CreateWeapon(auctionWeapon), true);
            // For example, cost 200 returns 20 pesos.
            GameManager.Instance.incPesos(auctionWeapon.cost * 0.1f);
        }
        // The user's own listings are reloaded on both outcomes.
        GetItemsByUser(GameManager.Instance.steamUserName);
    }
}
