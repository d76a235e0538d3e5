// The host's bazaar, inbox and merchant canvases (Unity's scene file).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The bazaar: purchase tab (rows, four page buttons, PageUp/PageDown) and sell tab (own rows,
	/// the weapon box "weapBox" that Draggable drops onto, the price field, Register).</summary>
	static void BazaarPanel (GameObject ui) {
		// The bazaar canvas sits under ui, so StartScene's closing loops also set any Animators it
		// holds to "Hidden" and any CanvasGroups it holds to alpha 0.
		GameObject go = Canvas("BazaarCanvas", ui);
		BazaarCanvasController b = go.AddComponent<BazaarCanvasController>();
		b.selectedColor = Color.white; b.unselectedColor = Color.grey;
		Build.Label(go, "Title", "Bazaar");
		// Only the Image of each tab button is kept, as purchButtonImage and sellButtonImage; the
		// buttons themselves stay wired to PurchaseClicked and SellClicked.
		b.purchButtonImage = Build.Button(go, "Purchase", b, "PurchaseClicked").GetComponent<Image>();
		b.sellButtonImage = Build.Button(go, "Sell", b, "SellClicked").GetComponent<Image>();
		// Close calls toggleMenu with false, the same call that the inbox, merchant and journal
		// close buttons make.
		Build.Button(go, "CloseBazaar", b, "toggleMenu", false);
		b.buySection = Build.Obj("buySection", go);
		b.itemContainer = Build.Obj("itemContainer", b.buySection);
		// Four page buttons labelled 0 to 3. Each is made with no target and then wired to its own
		// PageButton.Clicked, and that component holds the page number, its Image, its Text and
		// its two tints.
		PageButton[] pages = new PageButton[4];
		for (int i = 0; i < 4; i++) {
			Button pb = Build.Button(b.buySection, "Page" + i, null, null);
			pages[i] = pb.gameObject.AddComponent<PageButton>();
			pages[i].box = pb.GetComponent<Image>(); pages[i].text = pb.GetComponentInChildren<Text>();
			pages[i].text.text = i.ToString(); pages[i].pageValue = i;
			pages[i].highlighted = Color.white; pages[i].dark = Color.grey;
			pb.onClick.AddPersistentListener(pages[i], "Clicked");
		}
		// The controller keeps four separate fields, so the array is copied out index by index:
		// pages[2] becomes pageButton2.
		b.pageButton0 = pages[0]; b.pageButton1 = pages[1]; b.pageButton2 = pages[2]; b.pageButton3 = pages[3];
		Build.Button(b.buySection, "PageUp", b, "PageUp");
		Build.Button(b.buySection, "PageDown", b, "PageDown");
		b.sellSection = Build.Obj("sellSection", go);
		b.sellItemContainer = Build.Obj("sellItemContainer", b.sellSection);
		b.weaponBox = Build.Obj("weapBox", b.sellSection).AddComponent<Image>();
		// Besides taking dropped weapons, the box is a button that calls WeaponBoxClicked.
		b.weaponBox.gameObject.AddComponent<Button>().onClick.AddPersistentListener(b, "WeaponBoxClicked");
		b.weaponBoxText = Build.Label(b.sellSection, "weaponBoxText", "Drag a weapon here");
		b.minPrice = Build.Label(b.sellSection, "minPrice");
		InputField price = Build.Obj("Price", b.sellSection).AddComponent<InputField>();
		// weaponPrice and the input field's textComponent are one Text, so what the player types
		// into Price is what the controller reads from weaponPrice; it starts as "0".
		b.weaponPrice = price.textComponent = Build.Label(price.gameObject, "weaponPrice", "0");
		Build.Button(b.sellSection, "Register", b, "Register");
		// Wire runs after every field above is set, and loadingGear is hidden only once it has
		// run.
		Build.Wire(b);
		b.loadingGear.SetActive(false);

		// Both row prefabs come from Row. The tag (ItemRow or SellRow) tells them apart, and the
		// one button calls Buy or Cancel.
		Build.Prefab("Bazaar/itemRow", () => Row("itemRow", "ItemRow", "Buy"));
		Build.Prefab("Bazaar/SellRow", () => Row("SellRow", "SellRow", "Cancel"));
		// The popups under Bazaar/ are registered by that full path, while each canvas takes only
		// the last segment as its name.
		Popup("Bazaar/PleaseChooseItem", "Please choose a weapon and a price of at least the minimum.");
		Popup("Bazaar/NotEnoughPesos", "Not enough pesos for the tax.");
		Popup("Bazaar/PleaseDownload", "Please download the latest version to use the bazaar.");
		Popup("ItemRegisteredCanvas", "Your weapon is listed in the bazaar.");
	}

	/// <summary>
	/// The action string names both the button and the BazaarItemRow method it calls: "Cancel"
	/// gives a Cancel button that calls r.Cancel. Wire runs before the button is added.
	/// </summary>
	static GameObject Row (string name, string tag, string action) {
		GameObject go = Build.Obj(name, null, true);
		go.tag = tag;
		BazaarItemRow r = go.AddComponent<BazaarItemRow>();
		Build.Wire(r);
		Build.Button(go, action, r, action);
		return go;
	}

	/// <summary>A message canvas with an OK button (GenericPopUp.ClickedOk destroys it).</summary>
	static GameObject Popup (string path, string message) {
		return Build.Prefab(path, () => {
			// The canvas name is the text after the last slash: "Bazaar/NotEnoughPesos" gives
			// "NotEnoughPesos". With no slash, LastIndexOf returns -1 and the substring starts at
			// 0, so "ItemRegisteredCanvas" keeps its whole name.
			GameObject go = Canvas(path.Substring(path.LastIndexOf('/') + 1), null);
			Build.Label(go, "Message", message);
			// The GenericPopUp is added and used as the button's target in one step, so OK reaches
			// the popup's own component.
			Build.Button(go, "OK", go.AddComponent<GenericPopUp>(), "ClickedOk");
			return go;
		});
	}

	/// <summary>The inbox: an icon a weapon (click takes it); the sold rows come in their own canvas.</summary>
	static void InboxPanel (GameObject ui) {
		InboxController inbox = Build.Add<InboxController>(Canvas("InboxCanvas", ui));
		Build.Label(inbox.gameObject, "Title", "Inbox");
		Build.Button(inbox.gameObject, "CloseInbox", inbox, "toggleMenu", false);
		Build.Prefab("simpleItemIcon", () => {
			SimpleItemIcon icon = Build.Add<SimpleItemIcon>(Build.Obj("simpleItemIcon", null, true));
			// Each icon starts with a quantity of "1".
			icon.qty.text = "1";
			return icon.gameObject;
		});
		// The sold canvas carries both ItemSoldCanvas and GenericPopUp, so its OK closes it the
		// same way as the bazaar popups.
		Build.Prefab("ItemSoldCanvas", () => {
			GameObject go = Canvas("ItemSoldCanvas", null);
			Build.Label(go, "Title", "Sold in the bazaar");
			Build.Add<ItemSoldCanvas>(go);
			Build.Button(go, "OK", go.AddComponent<GenericPopUp>(), "ClickedOk");
			return go;
		});
		Build.Prefab("ItemSoldRow", () => Build.Add<ItemSoldRow>(Build.Obj("ItemSoldRow", null, true)).gameObject);
	}

	/// <summary>The bazaar stall in Eternal Farmland, clicked through TownManager's raycast.</summary>
	static void TownBazaar (TownManager tm) {
		// townMap[0] is Eternal Farmland, the first map in TownScene's order. The 3 by 3 by 1 box
		// gives TownManager's raycast a surface to hit.
		GameObject stall = Build.Obj("BazaarStall", tm.townMap[0], new Vector3(-8, 2, 0));
		stall.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
		stall.AddComponent<ClickableBazaar>();
	}

	/// <summary>The merchant's rows (itemContainer), its four page buttons and a close button.</summary>
	static void MerchantPanel (GameObject ui) {
		// These are built like the bazaar's page buttons, but isMerchantButton is set and the
		// buttons are kept in the pageButtons array rather than in four fields.
		MerchantCanvasController merchant = Build.Add<MerchantCanvasController>(Canvas("MerchantCanvas", ui));
		merchant.pageButtons = new PageButton[4];
		for (int i = 0; i < 4; i++) {
			Button b = Build.Button(merchant.gameObject, "MerchantPage" + i, null, null);
			PageButton page = b.gameObject.AddComponent<PageButton>();
			page.pageValue = i; page.isMerchantButton = true;
			page.box = b.GetComponent<Image>(); page.text = b.GetComponentInChildren<Text>();
			page.highlighted = Color.white; page.dark = Color.gray;
			b.onClick.AddPersistentListener(page, "Clicked");
			merchant.pageButtons[i] = page;
		}
		Build.Button(merchant.gameObject, "CloseMerchant", merchant, "toggleMenu", false);
	}
}
