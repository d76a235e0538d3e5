using UnityEngine;

//this script is used to determine the state of the turn, e.g. turning or running, used for battles
public enum TurnState{
	/// <summary>
	/// PLAYERINPUT is zero, the value a fresh TurnState holds.
	/// </summary>
	PLAYERINPUT,
	ENEMYINPUT,
	WAITING,
	RUNNING
}
