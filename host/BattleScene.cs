// The host's "Battle", "Victory" and "Defeat" scenes (Unity's scene files).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void BattleScene () { }
	static void VictoryScene () { }
	static void DefeatScene () { }
}

public static partial class Data {
	static void Enemies (EnemyManager enemies) { }
}
