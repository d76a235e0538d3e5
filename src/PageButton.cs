/*
 * Colours a page number button bright or dark and, when clicked, asks either the merchant or the
 * bazaar controller to load its page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageButton : MonoBehaviour
{
    public Color highlighted;
    public Color dark;

    public Image box;
    public Text text;
    public int pageValue;

    public bool isMerchantButton;

    public void IsHighlighted(bool b)
    {
        if (b)
        {
            text.color = highlighted;
            box.color = highlighted;
        }
        else
        {
            Debug.Log("Dark");
            text.color = dark;
            box.color = dark;
        }
    }

    public void Clicked()
    {
        // isMerchantButton chooses which singleton controller receives pageValue.
        if (isMerchantButton)
        {
            MerchantCanvasController.Instance.LoadNewPage(pageValue);
        }
        else
        {
            BazaarCanvasController.Instance.LoadNewPage(pageValue);
        }
    }
}
