using UnityEngine;
using System;

//this script is used to have a simlar character name and id to compare to the main enemy index containers
[Serializable]
public struct EnemyIndex
{
    /// <summary>
    /// Serializable so that enemy indexes can be edited in Inspector lists.
    /// </summary>
    public string enemyName;
    public int id;
}
