/*
 * Shows and hides a menu panel and a tooltip by setting the alpha of two CanvasGroups, with a
 * public flag for each state. Each frame, holding the left mouse button hides a visible tooltip,
 * and an open inventory forces the menu open.
 */
using UnityEngine;

public class ToolTipCanvasController : MonoBehaviour
{

	private static ToolTipCanvasController _instance;

	public static ToolTipCanvasController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ToolTipCanvasController>();
			}

			return _instance;
		}
	}

	public bool isOpen;
	public bool tooltipVisible;
	public bool leftMouseButtonDown;

	public CanvasGroup cg;

	public CanvasGroup cgTooltip;

	void Update()
	{
		if (tooltipVisible && Input.GetMouseButton(0))
		{
			ToggleTooltip(false);
		}
		if (InventoryController.Instance.isOpen)
		{
			Instance.toggleMenu(true);
		}
	}

	public void toggleMenu(bool shouldOpen)
	{
		// Alpha changes only when the state actually flips, but the flag is stored on every call.
		if (isOpen && !shouldOpen)
		{
			cg.alpha = 0;
		}
		if (!isOpen && shouldOpen)
		{
			cg.alpha = 1;
		}
		this.isOpen = shouldOpen;
	}

	public void ToggleTooltip(bool shouldShow)
	{
		if (tooltipVisible && !shouldShow)
		{
			cgTooltip.alpha = 0;
		}
		if (!tooltipVisible && shouldShow)
		{
			cgTooltip.alpha = 1;
		}

		this.tooltipVisible = shouldShow;
	}

}
