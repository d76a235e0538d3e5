// The host's "Map" scene (Unity's scene file): the world map with its nodes, and the map object in Town.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void MapScene () { }
	static void TownMapObject (TownManager tm) { }
}
