/*
 * Names six battle grid areas: big, medium and small, on the left and right sides.
 */
using UnityEngine;

public enum BattleGridPositions
{
    LEFTBIG,
    LEFTMEDIUM,
    LEFTSMALL,
    RIGHTBIG,
    RIGHTMEDIUM,
    RIGHTSMALL
}
