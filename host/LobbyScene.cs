// The host's "AdventurerLobby" scene (Unity's scene file): the campfire slots and character select.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void LobbyScene () { }
}
