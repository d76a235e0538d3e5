/*
 * Serializable inspector entry pairing an enemy id with a chance the inspector clamps to 0–100.
 */
using System;

[Serializable]
public class EnemySpawn
{
    [UnityEngine.Tooltip("Find EnemyID from _EnemyManager/Enemy Index list")]
    public int id;
    [UnityEngine.Tooltip("0 to 100 allowed")]
    [UnityEngine.Range(0, 100)]
    public float chance;	
}
