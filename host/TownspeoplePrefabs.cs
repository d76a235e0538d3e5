// The host's prefabs of talking, quests and the merchant (Unity's prefab files under Resources): the
// dialogue canvas and its buttons, the speech bubble, the quest pop-ups and icons, the journal rows,
// the shop rows, the quantity dialog and the drop notices.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	/// <summary>
	/// Registers each prefab under its Resources name with a function that builds its object, so
	/// the names here are the paths the game loads: Merchant/itemRow and Quantity/QuantityCanvas
	/// sit in subfolders.
	/// </summary>
	public static void Townspeople () {
		Build.Prefab("SpeechBubb", () => {
			GameObject go = Scenes.Canvas("SpeechBubb", null);
			go.AddComponent<Animator>();
			Build.Add<SpeechBubble>(go);
			return go;
		});
		Build.Prefab("NPCDialogueCanvas", DialogueCanvas);
		Build.Prefab("ButtonResponse", () => {
			GameObject go = Plain("ButtonResponse");
			// The button's click goes to the ButtonResponse added on the same object, by the
			// method name Clicked, so the row needs no label or handler of its own.
			go.GetComponent<Button>().onClick.AddPersistentListener(Build.Add<ButtonResponse>(go), "Clicked");
			return go;
		});
		Build.Prefab("ButtonQuest", () => {
			GameObject go = Plain("ButtonQuest");
			ButtonQuest b = Build.Add<ButtonQuest>(go);
			// The same green as the dialogue canvas's green (0.3, 0.9, 0.3), so quest rows and the
			// dialogue share one tone.
			b.greenTone = new Color(0.3f, 0.9f, 0.3f);
			go.GetComponent<Button>().onClick.AddPersistentListener(b, "Clicked");
			return go;
		});
		Build.Prefab("QuestAcceptedCanvas", () => {
			GameObject go = Scenes.Canvas("QuestAcceptedCanvas", null);
			Build.Label(go, "Header", "Quest Accepted!");
			Build.Add<QuestAcceptedCanvas>(go);
			// This pop-up has no OK button; a DisableDestroyOnTimer with timer 3 takes it away,
			// unlike the completed-quest pop-up, which waits for its OK.
			Build.Set(go.AddComponent<DisableDestroyOnTimer>(), d => d.timer = 3f);
			return go;
		});
		Build.Prefab("QuestRedeemedCanvas", () => {
			GameObject go = Scenes.Canvas("QuestRedeemedCanvas", null);
			Build.Label(go, "Header", "Quest Complete!");
			Build.Add<QuestRedeemedCanvas>(go);
			// The GenericPopUp is added here only to be the target of the OK button's ClickedOk.
			Build.Button(go, "OK", go.AddComponent<GenericPopUp>(), "ClickedOk");
			return go;
		});
		Build.Prefab("smallSimpleItemIcon", () => Icon("smallSimpleItemIcon"));
		Build.Prefab("FeathersParticles", () => Build.Set(Build.Obj("FeathersParticles"), go => go.AddComponent<DisableDestroyOnTimer>().timer = 2f));
		// The item and peso notices share one builder and one ItemDropNotification script and
		// differ only in name; both carry a timer of 3.
		Build.Prefab("ItemDropNotification", () => DropNotification("ItemDropNotification"));
		Build.Prefab("PesoDropNotification", () => DropNotification("PesoDropNotification"));
		Build.Prefab("ButtonQuestJournal", () => {
			GameObject go = Plain("ButtonQuestJournal");
			// Only the journal rows get this tag; the quest rows of the dialogue built above are
			// untagged.
			go.tag = "ButtonQuestJournal";
			ButtonQuestJournal b = Build.Add<ButtonQuestJournal>(go);
			b.greenTone = new Color(0.3f, 0.9f, 0.3f);
			go.GetComponent<Button>().onClick.AddPersistentListener(b, "Clicked");
			return go;
		});
		// A bare label with no parent; the prefab is the label's own object, so its root holds the
		// text.
		Build.Prefab("ObjectiveSummary", () => Build.Label(null, "ObjectiveSummary").gameObject);

		Build.Prefab("Merchant/itemRow", () => {
			GameObject go = Plain("itemRow");
			// The row's script is created inline and is also the click target, ClickedItem.
			go.GetComponent<Button>().onClick.AddPersistentListener(Build.Add<MerchantItemRow>(go), "ClickedItem");
			return go;
		});
		Build.Prefab("Merchant/NotEnoughPesos", () => {
			GameObject go = Scenes.Canvas("NotEnoughPesos", null);
			Build.Label(go, "Message", "Not enough pesos!");
			Build.Button(go, "OK", go.AddComponent<GenericPopUp>(), "ClickedOk");
			return go;
		});
		Build.Prefab("Quantity/QuantityCanvas", () => {
			GameObject go = Scenes.Canvas("QuantityCanvas", null);
			QuantityCanvas q = go.AddComponent<QuantityCanvas>();
			GameObject field = Build.Obj("qty", go);
			field.AddComponent<Image>();
			// The InputField goes on the child qty, which has an Image, and is stored on the
			// canvas before its text label and its change listener are set.
			q.qty = field.AddComponent<InputField>();
			q.qty.textComponent = Build.Label(field, "Text");
			// Each edit of the field calls OnQTYChanged on the QuantityCanvas.
			q.qty.onValueChanged.AddPersistentListener(q, "OnQTYChanged");
			Build.Wire(q);
			Build.Button(go, "OK", q, "ClickedOk");
			// Cancel calls Close on the same QuantityCanvas that OK reports to with ClickedOk.
			Build.Button(go, "Cancel", q, "Close");
			return go;
		});
	}

	/// <summary>The name, role and menu buttons animate in and out together (anim); the amity meter
	/// and the replies stay out of that animation, so they show while the menu is closed.</summary>
	static GameObject DialogueCanvas () {
		GameObject go = Scenes.Canvas("NPCDialogueCanvas", null);
		go.tag = "NPCDialogueCanvas";
		NPCDialogueCanvas d = go.AddComponent<NPCDialogueCanvas>();
		// Green matches the quest rows' greenTone; red is (1, 0.3, 0.3).
		d.red = new Color(1f, 0.3f, 0.3f); d.green = new Color(0.3f, 0.9f, 0.3f); d.white = Color.white;
		GameObject menu = Build.Obj("Menu", go);
		d.anim = menu.AddComponent<Animator>();
		d.NPCName = Build.Label(menu, "NPCName");
		d.role = Build.Label(menu, "role");
		d.buttonContainer = Build.Obj("buttonContainer", menu);
		d.talk = Build.Button(d.buttonContainer, "Talk", d, "Talk").gameObject;
		d.quests = Build.Button(d.buttonContainer, "Quests", d, "Quest").gameObject;
		// The Shop button calls the method named ArmorShop, not one named after its label.
		d.shop = Build.Button(d.buttonContainer, "Shop", d, "ArmorShop").gameObject;
		d.craft = Build.Button(d.buttonContainer, "Craft", d, "Craft").gameObject;
		d.gift = Build.Button(d.buttonContainer, "Gift", d, "Gift").gameObject;
		d.leave = Build.Button(d.buttonContainer, "Leave", d, "Leave").gameObject;

		GameObject amity = Build.Obj("Amity", go);
		d.amityImage = Build.Obj("amityImage", amity);
		d.face = d.amityImage.AddComponent<Image>();
		d.amityMeter = Build.Obj("amityMeter", amity);
		// A Filled image, so the meter's fillAmount sets how much of it shows.
		d.amityMeter.AddComponent<Image>().type = Image.Type.Filled;
		d.amityText = Build.Label(amity, "amityText").gameObject;
		d.amityLabelText = Build.Label(amity, "amityLabelText").gameObject;
		d.addAmity = Build.Obj("addAmity", amity);
		d.addAmity.AddComponent<Animator>();
		d.amityUpAmountText = Build.Label(d.addAmity, "amityUpAmountText");
		// The gain and loss notices each have their own Animator and start inactive until shown.
		d.addAmity.SetActive(false);
		d.loseAmity = Build.Obj("loseAmity", amity);
		d.loseAmity.AddComponent<Animator>();
		d.amityDownAmountText = Build.Label(d.loseAmity, "amityDownAmountText");
		d.loseAmity.SetActive(false);

		// The replies get an Animator of their own, apart from the menu's anim.
		d.responses = Build.Obj("responses", go);
		d.responses.AddComponent<Animator>();
		d.responsesContainer = Build.Obj("responsesContainer", d.responses);
		return go;
	}

	/// <summary>A button whose texts are its script's own (no label of its name).</summary>
	static GameObject Plain (string name) {
		GameObject go = Build.Obj(name, null, true);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		return go;
	}

	static GameObject Icon (string name) {
		GameObject go = Build.Obj(name, null, true);
		go.AddComponent<Image>();
		Build.Add<SimpleItemIcon>(go);
		return go;
	}

	static GameObject DropNotification (string name) {
		GameObject go = Build.Obj(name, null, true);
		Build.Add<ItemDropNotification>(go);
		go.AddComponent<DisableDestroyOnTimer>().timer = 3f;
		return go;
	}
}
