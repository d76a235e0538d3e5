// The host's quest journal and tooltip canvases (Unity's scene file).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>The journal (opened from the menu bar's Quests button) with its lists and a close button.</summary>
	static void QuestJournalPanel (GameObject ui) {
		QuestJournalCanvas journal = Build.Add<QuestJournalCanvas>(Canvas("QuestJournalCanvas", ui));
		Build.Button(journal.gameObject, "CloseJournal", journal, "toggleMenu", false);
	}

	static void ToolTipPanel (GameObject ui) { Build.Add<ToolTipCanvasController>(Canvas("ToolTipCanvas", ui)); }
}
