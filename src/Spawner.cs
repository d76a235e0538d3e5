using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the battle grid with a wave's enemies, walks them on from outside their side and raises
/// EventManager.spawnComplete once all of them stand on their places.
/// </summary>
public class Spawner : MonoBehaviour
{
    private static Spawner _instance;

    [Tooltip("How far outside its grid place, on its own side, an enemy starts its walk on")]
    public float entranceDistance = 15f;

    private int spawnedCount;

    public static Spawner Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Spawner>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Each EnemySpawn comes when its chance (0 to 100) rolls and a place of its size and side is
    /// free, at most totalEnemiesAllowed in all.
    /// </summary>
    public void spawnBattleGrid(List<EnemySpawn> leftLarge, List<EnemySpawn> rightLarge, List<EnemySpawn> leftMedium, List<EnemySpawn> rightMedium, List<EnemySpawn> leftSmall, List<EnemySpawn> rightSmall, int totalEnemiesAllowed)
    {
        // The previous wave is gone, so every place is free again (a big enemy's death frees only
        // its own flags).
        BattleGrid.Instance.clearGrid();
        List<EnemySpawn>[] lists = { leftLarge, rightLarge, leftMedium, rightMedium, leftSmall, rightSmall };
        BattleGridPositions[] positions = { BattleGridPositions.LEFTBIG, BattleGridPositions.RIGHTBIG, BattleGridPositions.LEFTMEDIUM, BattleGridPositions.RIGHTMEDIUM, BattleGridPositions.LEFTSMALL, BattleGridPositions.RIGHTSMALL };
        int spawned = 0;
        for (int i = 0; i < lists.Length; i++)
        {
            foreach (EnemySpawn enemySpawn in lists[i])
            {
                if (spawned < totalEnemiesAllowed && Random.Range(0, 100) < enemySpawn.chance && BattleGrid.Instance.isPositionAvailable(positions[i]))
                {
                    spawnEnemy(enemySpawn.id, positions[i]);
                    spawned++;
                }
            }
        }
        StartCoroutine(waitForEntrances());
    }

    /// <summary>
    /// Enemy.ID is the enemy's id in EnemyManager.enemyIndex, the id that the kill counter and the
    /// quests count; each instance gets a name of its own (enemyName plus a number).
    /// </summary>
    private void spawnEnemy(int id, BattleGridPositions position)
    {
        EnemyIndex index = EnemyManager.Instance.enemyIndex.Find(e => e.id == id);
        GameObject enemyObj = Instantiate(Resources.Load(index.enemyName)) as GameObject;
        spawnedCount++;
        enemyObj.name = index.enemyName + spawnedCount;

        Vector3 target = BattleGrid.Instance.getAndMarkNextPosition(position);
        Enemy enemy = enemyObj.GetComponent<Enemy>();
        enemy.ID = id;
        enemy.battleGridPositionExact = BattleGrid.Instance.lastBattleGridPositionExact;

        bool isLeft = BattleGrid.Instance.isLeftSide(enemy.battleGridPositionExact);
        // Enemy art faces left, toward the party; the left side's enemies turn round.
        if (isLeft)
        {
            enemyObj.transform.Rotate(Vector3.up * 180);
        }
        Vector3 source = target + new Vector3(isLeft ? -entranceDistance : entranceDistance, 0, 0);
        enemyObj.transform.position = source;
        enemyObj.GetComponent<EnemyController>().callEntrance(source, target);
    }

    private IEnumerator waitForEntrances()
    {
        // callEntrance has set isHome false, so this waits for every walk on.
        while (!BattleManager.Instance.CheckAllEnemiesHome())
        {
            yield return null;
        }
        EventManager.Instance.callSpawnComplete();
    }
}
