using UnityEngine;

/// <summary>
/// A wave's marker on the battle canvas (the "CircleMarker" prefab): an empty circle whose filled
/// child shows once the wave is cleared.
/// </summary>
public class MapCircle : MonoBehaviour
{
    public GameObject filled;

    public void SetFilled(bool isFilled)
    {
        filled.SetActive(isFilled);
    }
}
