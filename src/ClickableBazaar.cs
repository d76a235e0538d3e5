/// <summary>
/// On click, opens the bazaar on its sell view, unless the bazaar, inbox or equipment menu is
/// already open.
/// </summary>
public class ClickableBazaar : ClickableObject {

	public override void OnClick(){

		if(BazaarCanvasController.Instance.isOpen){
			return;
		}

		if(InboxController.Instance.isOpen){
			return;
		}

		if(EquipmentController.Instance.isOpen){
			return;
		}

		// Turn on Bazaar
		BazaarCanvasController.Instance.toggleMenu (true);
		BazaarCanvasController.Instance.SellClicked();
	}
}
