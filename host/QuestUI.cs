// The host's quest journal and tooltip canvases (Unity's scene file).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void QuestJournalPanel (GameObject ui) { Build.Add<QuestJournalCanvas>(Canvas("QuestJournalCanvas", ui)); }
	static void ToolTipPanel (GameObject ui) { Build.Add<ToolTipCanvasController>(Canvas("ToolTipCanvas", ui)); }
}
