// Stand-in of Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour) for running the game outside Unity: not the real engine. A destroyed object
// compares equal to null, as in Unity; Instantiate makes a deep copy whose references into the
// original point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags;

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public override bool Equals (object o) { return o is Object && this == (Object)o || o == null && IsNull(this); }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static void Destroy (Object obj) { Engine.Destroy(obj); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// Marks the root of the hierarchy, so passing a child keeps its whole tree across loads;
		/// Unity honours DontDestroyOnLoad only for root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType (Type type) {
			if (type == typeof(GameObject)) return Engine.Live().Where(g => g.activeInHierarchy).ToArray();
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public static Object Instantiate (Object original) { return Engine.Clone(original); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52 }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, isAsset, awoken;
		bool _active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name, params Type[] types) {
			this.name = name;
			isAsset = Engine.buildingAsset;
			components.Add(new Transform { gameObject = this });
			foreach (Type t in types) AddComponent(t);
			if (!isAsset) Engine.Register(this);
		}
		internal GameObject (string name, Transform transform) {
			this.name = name;
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) {
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (isAsset) return;
			if (!was && activeInHierarchy) Engine.Activated(this);
			else if (was && !activeInHierarchy) Engine.Deactivated(this);
		}
		public bool CompareTag (string t) { return tag == t; }

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform) { components[0] = c; return c; }
			components.Add(c);
			if (!isAsset && awoken && activeInHierarchy) Engine.Awaken(c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T> () { return transform.GetComponent<T>(); }
		public Component GetComponent (Type t) { return transform.GetComponent(t); }
		public T[] GetComponents<T> () { return transform.GetComponents<T>(); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return transform.GetComponentInParent<T>(); }
		public void SendMessage (string method, object value = null) { transform.SendMessage(method, value); }

		public static GameObject Find (string name) {
			if (name.Contains('/')) return Engine.Live().Where(g => g.transform.parent == null && g.activeInHierarchy)
				.Select(g => g.transform.Find(name.Substring(name.IndexOf('/') + 1)) is Transform t && g.name == name.Split('/')[0] ? t.gameObject : null)
				.FirstOrDefault(g => g != null && g.activeInHierarchy);
			return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object {
		GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag (string t) { return gameObject.tag == t; }

		static bool Alive (Component c) { return !c.destroyed; }
		public T GetComponent<T> () { return gameObject.components.Where(Alive).OfType<T>().FirstOrDefault(); }
		public Component GetComponent (Type t) { return gameObject.components.Where(Alive).FirstOrDefault(t.IsInstanceOfType); }
		public T[] GetComponents<T> () { return gameObject.components.Where(Alive).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			return transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.Where(Alive).OfType<T>()).ToArray();
		}
		/// <summary>
		/// Walks up without checking whether each GameObject is active, while Unity's
		/// GetComponentInParent skips inactive ones by default.
		/// </summary>
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public void SendMessage (string method, object value = null) {
			foreach (Component c in gameObject.components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, method, value == null ? new object[0] : new[] { value });
		}
	}

	public class Transform : Component, IEnumerable {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			// World position here is only the sum of local positions up the chain, with parent
			// rotation and scale ignored; Unity applies both.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		/// <summary>
		/// Gives the local rotation as the world one, while Unity combines it with every parent's
		/// rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale); } }
		static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public void SetParent (Transform p) { SetParent(p, true); }
		/// <summary>
		/// Keeps only the world position when worldPositionStays is true; Unity also keeps world
		/// rotation and scale.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			if (gameObject.isAsset) return;
			if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
			else if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
		}
		public void SetAsLastSibling () { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }
		/// <summary>A child by name, or by a path of names a/b/c.</summary>
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		/// <summary>
		/// Scales and offsets the point but never rotates it, unlike Unity's TransformPoint.
		/// </summary>
		public Vector3 TransformPoint (Vector3 p) { Vector3 s = lossyScale; return position + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z); }
		/// <summary>
		/// Adds the offset unrotated, while Unity's Translate moves along the object's own axes by
		/// default.
		/// </summary>
		public void Translate (Vector3 d) { localPosition += d; }
		/// <summary>
		/// Adds Euler angles component by component, while Unity composes the turn as a quaternion,
		/// so results differ once more than one axis turns.
		/// </summary>
		public void Rotate (Vector3 e) { eulerAngles += e; }
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
		internal IEnumerable<Transform> Walk () {
			yield return this;
			foreach (Transform c in children.ToArray()) foreach (Transform t in c.Walk()) yield return t;
		}
	}

	/// <summary>A UI transform: anchoredPosition moves it like localPosition; sizeDelta is its box.</summary>
	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject == null || gameObject.isAsset || !gameObject.awoken || !gameObject.activeInHierarchy || !Engine.awoken.Contains(this)) return;
				Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		public static void print (object message) { Debug.Log(message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines () { Engine.coroutines.RemoveAll(c => c.owner == this); }
		public void StopCoroutine (Coroutine routine) { Engine.coroutines.Remove(routine); }

		public void Invoke (string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute (string header) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute (string tooltip) { } }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute (float min, float max) { } }
	public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute () { } public TextAreaAttribute (int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menu) { } }
}
