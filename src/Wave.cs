using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave of a battle map, placed where the grid stands for it: the enemies that may come on each
/// side and size (EnemySpawn), read by BattleManager.StartWave and the Spawner.
/// </summary>
public class Wave : MonoBehaviour
{
    public List<EnemySpawn> leftLarge = new List<EnemySpawn>();
    public List<EnemySpawn> rightLarge = new List<EnemySpawn>();
    public List<EnemySpawn> leftMedium = new List<EnemySpawn>();
    public List<EnemySpawn> rightMedium = new List<EnemySpawn>();
    public List<EnemySpawn> leftSmall = new List<EnemySpawn>();
    public List<EnemySpawn> rightSmall = new List<EnemySpawn>();

    [Tooltip("Most enemies this wave spawns")]
    public int totalEnemiesAllowed;
    [Tooltip("The party fights this wave where it stands, without running to it")]
    public bool NoRunning;
    [Tooltip("How far behind the first wave the party starts its run onto the battle")]
    public int initialRunningDistance;
}
