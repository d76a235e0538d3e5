/*
 * Enumerates five character states: normal, dead, haste, slow and poison.
 */
using UnityEngine;

public enum CharacterState{
	normal,
	dead,
	haste,
	slow,
    poison
}
