using UnityEngine;

/// <summary>
/// The clickable box on a hero's selector, which shows while that hero waits for input: a click in
/// the player's turn opens the hero's item menu ("AdventurerActions" prefab) at the box, one menu
/// at a time (AdventurerActions.CloseConsumables clears menuOpen).
/// </summary>
public class SelectionBox : MonoBehaviour
{
    public bool menuOpen;

    private BoxCollider bc;

    void Start()
    {
        bc = GetComponent<BoxCollider>();
    }

    void Update()
    {
        if (menuOpen || !Input.GetMouseButtonDown(0) || BattleManager.Instance.turnState != TurnState.PLAYERINPUT || !BattleCanvas.Instance.clicksEnabled)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider == bc)
        {
            menuOpen = true;
            GameObject menu = Instantiate(Resources.Load("AdventurerActions")) as GameObject;
            menu.GetComponent<AdventurerActions>().selectionBox = this;
            menu.transform.position = transform.position;
        }
    }
}
