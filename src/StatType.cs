using UnityEngine;

//describes the stat types, like attack and defense
public enum StatType{
	/// <summary>
	/// none is zero, so an unset stat type means no stat.
	/// </summary>
	none,
	atk,
	def,
	crit,
	cp,
	hpperc,
	spperc,
    accperc,
    crushperc,
    pierceperc,
    dodgeperc,
    blockperc
}
