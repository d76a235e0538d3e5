// The host's part of Unity's scene and prefab files: small helpers to make objects, components and
// the inspector references that the scripts dereference.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build {
	/// <summary>A new object under parent; a UI object (under a canvas) gets a RectTransform.</summary>
	public static GameObject Obj (string name, GameObject parent = null, bool ui = false) {
		GameObject go = new GameObject(name);
		if (ui || parent != null && parent.transform is RectTransform) go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}
	public static GameObject Obj (string name, GameObject parent, Vector3 position) {
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		return go;
	}

	/// <summary>Adds a script and fills its empty engine-typed inspector fields (see Wire).</summary>
	public static T Add<T> (GameObject go) where T : Component {
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		Wire(c);
		return c;
	}
	public static T Comp<T> (string name, GameObject parent = null) where T : Component { return Add<T>(Obj(name, parent)); }

	/// <summary>Fills each empty public field of an engine type: a CanvasGroup, Animator or AudioSource on the
	/// object itself; a GameObject, Text, Image, Button, Transform or other part as a child named after the field.</summary>
	public static void Wire (Component c) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type t = f.FieldType;
			if (f.GetValue(c) as UnityEngine.Object != null || t.Assembly != typeof(GameObject).Assembly || t == typeof(Camera)) continue;
			if (t == typeof(CanvasGroup) || t == typeof(Animator) || t == typeof(AudioSource) || t == typeof(Canvas))
				f.SetValue(c, c.GetComponent(t) ?? c.gameObject.AddComponent(t));
			else if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
			else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(c, Obj(f.Name, c.gameObject, t == typeof(RectTransform)).transform);
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(t));
		}
	}

	public static Text Label (GameObject parent, string name, string text = "") {
		Text t = Obj(name, parent, true).AddComponent<Text>();
		t.text = text;
		return t;
	}
	/// <summary>A button named name that calls target.method (with arg) as the inspector's onClick would.</summary>
	public static Button Button (GameObject parent, string name, UnityEngine.Object target, string method, object arg = null) {
		GameObject go = Obj(name, parent, true);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Label(go, "Text", name);
		if (target != null) b.onClick.AddPersistentListener(target, method, arg);
		return b;
	}

	/// <summary>Registers a prefab under its Resources path; it is built outside the running scene.</summary>
	public static GameObject Prefab (string path, Func<GameObject> build) {
		GameObject go = Engine.Asset(build);
		Engine.RegisterResource(path, go);
		return go;
	}
	public static T Set<T> (T target, Action<T> set) { set(target); return target; }
}
