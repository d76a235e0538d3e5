using UnityEngine;

//this script is for input states during battles

public enum InputState{
	/// <summary>
	/// Only two states here; TurnState holds the wider turn phase.
	/// </summary>
	attacking,
	waiting
}
