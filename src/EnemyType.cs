using UnityEngine;
//this script identifies what type of enemies there are to be used for fights and some skills
public enum EnemyType{
	/// <summary>
	/// Ordered by rank, so boss is the highest value.
	/// </summary>
	normal,
	miniboss,
    boss
}
