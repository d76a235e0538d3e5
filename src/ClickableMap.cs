/*
 * Loads the Map scene on click unless the bazaar, inbox or equipment panel is open or clickables
 * are disabled.
 */
using UnityEngine;

public class ClickableMap : ClickableObject
{
    public override void OnClick()
    {
        if (BazaarCanvasController.Instance.isOpen) return;
        if (InboxController.Instance.isOpen) return;
        if (EquipmentController.Instance.isOpen) return;
        if (GameManager.Instance.disableClickables) return;

        GameManager.Instance.CallLoadSceneNow("Map", true);
    }
}
