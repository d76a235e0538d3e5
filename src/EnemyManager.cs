/*
 * Keeps a list of EnemyIndex entries behind a singleton that Instance finds in the scene the first
 * time it is read and then caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{

    private static EnemyManager _instance;

    public List<EnemyIndex> enemyIndex = new List<EnemyIndex>();

    public static EnemyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<EnemyManager>();

            }
            return _instance;
        }
    }
}
