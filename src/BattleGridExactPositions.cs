using UnityEngine;

//the positions of adventurers on the battle grid
public enum BattleGridAdventurerPosition
{
    L0, L1, R0, R1
}

//this script is used to assign blocks on the battle grid with the enums and their respective a[x][y]
public enum BattleGridPositionExact
{
    /// <summary>
    /// There are 28 spots, fourteen per side prefix: two B, four M and eight S.
    /// </summary>
    LB0, LB1, LM0, LM1, LM2, LM3, LS0, LS1, LS2, LS3, LS4, LS5, LS6, LS7, RB0, RB1, RM0, RM1, RM2, RM3, RS0, RS1, RS2, RS3, RS4, RS5, RS6, RS7
}
