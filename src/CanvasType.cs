using UnityEngine;

//each canvas enum for each camera, depending on the camera chosen, they are turned back on to previous
public enum CanvasType
{
    /// <summary>
    /// FrontEnemyVanquished is zero, so an unset CanvasType field means that canvas.
    /// </summary>
    FrontEnemyVanquished,
    InventoryFull,
    LevelUp
}
