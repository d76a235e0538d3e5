// The example host: loads the first scene and carries out the typed commands of a player (click, hover,
// drag, key, hold, type, gui, slide, wait, show, quit). The same calls are public for the tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host {
	/// <summary>Frames follow the wall clock, as in Unity; tests turn this off to run time without waiting.</summary>
	public static bool Paced = true;

	/// <summary>Starts a new run: registers the scenes and prefabs, loads "Start" and lets its first two
	/// seconds run (the party is set up in them).</summary>
	public static void Boot () {
		Engine.Reset();
		// a new run starts as a new process would: the scripts' static fields (events, cached singletons) empty
		foreach (Type t in typeof(GameManager).Assembly.GetTypes())
			foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (!f.IsInitOnly && !f.IsLiteral && !t.ContainsGenericParameters) f.SetValue(null, null);
		PlayerPrefs.Reload();
		Scenes.Register();
		Engine.LoadNow("Start");
		Wait(2f);
	}

	static void Frame () {
		Stopwatch sw = Stopwatch.StartNew();
		Engine.Step();
		if (Paced) { int left = (int)(Engine.FrameTime * 1000 - sw.ElapsedMilliseconds); if (left > 0) Thread.Sleep(left); }
	}
	public static void Wait (float seconds) {
		int n = (int)Math.Round(seconds / Engine.FrameTime);
		for (int i = 0; i < n && !Engine.quitRequested; i++) Frame();
	}

	/// <summary>The active object of that name, or of that path a/b/c (its last names); NAME#2 is the second of
	/// them; a UI button whose visible label reads that comes before a world object of that name.</summary>
	public static GameObject Find (string name) {
		int hash = name.LastIndexOf('#'), nth;
		if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth)) nth = 1; else name = name.Substring(0, hash);
		string[] parts = name.Split('/');
		GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy && Matches(g.transform, parts))
			.OrderByDescending(g => g.transform.GetComponentInParent<Canvas>() != null).Skip(nth - 1).FirstOrDefault();
		if (go == null || !IsUI(go))
			go = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text == name && Visible(t)).Select(t => t.GetComponentInParent<Button>()).Skip(nth - 1).FirstOrDefault(b => b != null)?.gameObject ?? go;
		if (go == null) throw new ArgumentException("no active object named '" + name + "'");
		return go;
	}
	static bool Matches (Transform t, string[] parts) {
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != parts[i] && t.name != parts[i] + "(Clone)") return false;
		return true;
	}
	static bool IsUI (GameObject go) { return go.transform is RectTransform; }

	/// <summary>A UI object gets the click of the EventSystem; a world object gets the mouse on its
	/// screen point and the left button down for one frame.</summary>
	public static void Click (string name) {
		GameObject go = Find(name);
		if (IsUI(go)) { Engine.RunStarts(); EventSystem.Click(go); }
		else { EventSystem.Enter(null); Input.PressMouse(Camera.main.WorldToScreenPoint(go.transform.position)); }
		Frame();
	}
	public static void Hover (string name) {
		GameObject go = Find(name);
		if (IsUI(go)) EventSystem.Enter(go); else { EventSystem.Enter(null); Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position); }
		Frame();
	}
	public static void Drag (string from, string to) { EventSystem.Drag(Find(from), Find(to)); Frame(); }
	public static void Key (string key) { Input.PressKey(Input.Parse(key)); Frame(); }
	public static void Hold (string key, float seconds) { Input.HoldKey(Input.Parse(key), seconds); Wait(seconds); }
	/// <summary>Types into an InputField of that name, or into the OnGUI text area after the label of that name.</summary>
	public static void Type (string name, string text) {
		InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name && f.isActiveAndEnabled);
		if (field != null) field.text = text; else GUI.Type(name, text);
		Frame();
	}
	public static void Gui (string label) { GUI.Press(label); Frame(); }
	/// <summary>Moves the Slider of that name to a value, raising its value-changed event as a drag of its handle does.</summary>
	public static void Slide (string name, float value) { Find(name).GetComponent<Slider>().value = value; Frame(); }

	/// <summary>Quits as Unity does: OnApplicationQuit everywhere.</summary>
	public static void Quit () {
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) b.SendMessage("OnApplicationQuit");
		Engine.quitRequested = true;
	}

	/// <summary>The loaded scene, every text the player can see, what OnGUI draws and the sounds that play.</summary>
	public static string Show () {
		StringBuilder sb = new StringBuilder("Scene: " + Application.loadedLevelName + "\n");
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (Visible(t)) sb.Append("  " + t.name + ": " + t.text.Replace("\n", " / ") + "\n");
		foreach (string g in GUI.Drawn) sb.Append("  gui " + g + "\n");
		foreach (AudioSource a in AudioSource.All) foreach (string s in a.Sounding()) sb.Append("  sound " + s + "\n");
		return sb.ToString();
	}
	public static bool Visible (Graphic g) {
		if (!g.isActiveAndEnabled || g.color.a <= 0.01f || g is Text && string.IsNullOrEmpty(((Text)g).text)) return false;
		for (Transform t = g.transform; t != null; t = t.parent) {
			CanvasGroup cg = t.GetComponent<CanvasGroup>();
			if (cg != null && cg.enabled && cg.alpha <= 0.01f) return false;
			Animator a = t.GetComponent<Animator>();
			if (a != null && a.state != null && new[] { "Hide", "Hidden", "Close", "FadeOut" }.Any(a.state.Contains)) return false;
			Canvas c = t.GetComponent<Canvas>();
			if (c != null && !c.enabled) return false;
		}
		return true;
	}

	/// <summary>Carries out one typed command; returns what it prints.</summary>
	public static string Execute (string line) {
		string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0]) {
			case "click": Click(rest); break;
			case "hover": Hover(rest); break;
			case "drag": Drag(w[1], w[2]); break;
			case "key": Key(rest); break;
			case "hold": Hold(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "type": Type(w[1], w.Length > 2 ? w[2] : ""); break;
			case "gui": Gui(rest); break;
			case "slide": Slide(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "show": return Show();
			case "quit": Quit(); break;
			default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}
}
