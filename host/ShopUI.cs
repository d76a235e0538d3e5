// The host's bazaar, inbox and merchant canvases (Unity's scene file).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void BazaarPanel (GameObject ui) { Build.Add<BazaarCanvasController>(Canvas("BazaarCanvas", ui)); }
	static void InboxPanel (GameObject ui) { Build.Add<InboxController>(Canvas("InboxCanvas", ui)); }
	static void TownBazaar (TownManager tm) { }
	/// <summary>The merchant's rows (itemContainer), its four page buttons and a close button.</summary>
	static void MerchantPanel (GameObject ui) {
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
