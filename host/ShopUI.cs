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
	static void MerchantPanel (GameObject ui) { Build.Add<MerchantCanvasController>(Canvas("MerchantCanvas", ui)); }
}
