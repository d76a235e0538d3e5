// Stand-in of Unity's player loop for running the game outside Unity: not the real engine. Time goes
// in fixed frames of 1/60 s; each frame runs Start, FixedUpdate, triggers, Update, coroutines and
// invokes, LateUpdate, OnGUI, then the destroys and scene loads that the frame asked for. Scenes and
// prefabs are what the host registers (the part of Unity's scene and prefab files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 1f / 60f;
		internal static bool buildingAsset, deferAwake;
		static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroys = new List<Object>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static string pendingLoad;
		public static string sceneName = "";
		public static bool quitRequested;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		// ---- what the host registers (the scene and prefab files' part) ----
		public static void RegisterScene (string name, Action build) { scenes.Add((name, build)); }
		/// <summary>Builds objects outside the running scene, as prefab assets: they run nothing.</summary>
		public static GameObject Asset (Func<GameObject> build) {
			bool was = buildingAsset;
			buildingAsset = true;
			try { return build(); } finally { buildingAsset = was; }
		}
		public static void RegisterResource (string path, Object asset) { resources[path] = asset; }
		internal static Object Resource (string path) { Object o; resources.TryGetValue(path, out o); return o; }

		/// <summary>Forgets every object, scene, prefab and timer, for a new run in the same process.</summary>
		public static void Reset () {
			live.Clear(); awoken.Clear(); started.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			scenes.Clear(); resources.Clear(); loads.Clear(); pendingLoad = null; sceneName = "";
			quitRequested = false; Time.Reset(); Input.Reset(); GUI.Reset(); Physics2D.Reset(); AudioSource.all.Clear();
			EventSystems.EventSystem.pointerOver = null;
		}

		internal static IEnumerable<GameObject> Live () { return live.Where(g => !g.destroyed).ToArray(); }
		internal static void Register (GameObject go) { live.Add(go); go.awoken = !deferAwake; }

		// ---- life cycle ----
		internal static object Call (Component c, string method, params object[] args) {
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= args.Length);
				if (m == null) continue;
				try { return m.Invoke(c, args.Take(m.GetParameters().Length).ToArray()); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException, c); return null; }
			}
			return null;
		}

		internal static void Awaken (Component c) {
			if (awoken.Add(c)) Call(c, "Awake");
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable");
		}
		internal static void Activated (GameObject go) {
			foreach (Transform t in go.transform.Walk())
				if (t.gameObject.awoken && t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components.ToArray()) if (!c.destroyed && t.gameObject.activeInHierarchy) Awaken(c);
		}
		internal static void Deactivated (GameObject go) {
			foreach (Transform t in go.transform.Walk())
				foreach (Component c in t.gameObject.components.ToArray()) {
					coroutines.RemoveAll(co => co.owner == c);
					if (awoken.Contains(c) && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
				}
		}

		static IEnumerable<MonoBehaviour> Running () {
			return live.ToArray().Where(g => !g.destroyed && g.awoken && g.activeInHierarchy)
				.SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
				.Where(b => !b.destroyed && b.enabled && awoken.Contains(b)).ToArray();
		}
		static void Each (string message) {
			foreach (MonoBehaviour b in Running()) if (!b.destroyed && b.isActiveAndEnabled) Call(b, message);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step () {
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here. Unity runs it on its own fixed
			// timestep (0.02 s by default), so it can run zero, one or several times in a frame.
			Each("FixedUpdate");
			Physics2D.Triggers(live.Where(g => !g.destroyed && g.activeInHierarchy));
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray()) if (coroutines.Contains(co) && co.Ready()) co.Step();
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time + 1e-5f).ToArray()) {
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				Call(i.owner, i.method);
			}
			Each("LateUpdate");
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			EndOfFrame();
			Input.EndFrame();
		}
		/// <summary>Start for each running script that hasn't had it, as at the top of a frame (the host runs
		/// it before a UI event too: in Unity a UI object can only be clicked after its Start).</summary>
		public static void RunStarts () {
			MonoBehaviour[] toStart;
			while ((toStart = Running().Where(b => !started.Contains(b)).ToArray()).Length > 0)
				// a script made inactive earlier in this pass gets its Start when it is next active, as in Unity
				foreach (MonoBehaviour b in toStart) if (!b.destroyed && b.isActiveAndEnabled && started.Add(b)) Call(b, "Start");
		}

		/// <summary>Carries out the destroys and scene loads asked for so far.</summary>
		public static void EndOfFrame () {
			Object[] due = destroys.ToArray(); destroys.Clear(); foreach (Object d in due) DestroyNow(d);
			AsyncOperation head = loads.FirstOrDefault();
			if (head != null) {
				head.frames++;
				// An async load here always finishes on its second end of frame once activation is
				// allowed. In Unity, how long it takes depends on the actual loading work.
				if (head.frames >= 2 && head.allowSceneActivation) { loads.Remove(head); Load(head.sceneName); head.isDone = true; }
			}
			// a scene loaded at once drops the preloads still held back: the scene that held them is gone
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; loads.RemoveAll(l => !l.allowSceneActivation); Load(n); }
		}

		// ---- destroying ----
		internal static void Destroy (Object obj) {
			if (obj == null) return;
			destroys.Add(obj);
		}
		internal static void DestroyNow (Object obj) {
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Ended(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform t in go.transform.Walk().Reverse())
				foreach (Component c in t.gameObject.components.ToArray()) Ended(c);
			foreach (Transform t in go.transform.Walk()) { t.gameObject.destroyed = true; t.destroyed = true; live.Remove(t.gameObject); }
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		static void Ended (Component c) {
			if (c.destroyed) return;
			if (awoken.Contains(c)) {
				if (c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			c.destroyed = true;
			awoken.Remove(c); started.Remove(c);
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		// ---- scenes ----
		internal static int SceneIndex (string name) { return scenes.FindIndex(s => s.name == name); }
		internal static void LoadLater (string name) { pendingLoad = name; }
		public static void LoadNow (string name) { Load(name); }
		static void Load (string name) {
			int index = SceneIndex(name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(g);
			sceneName = name;
			Debug.Log("[scene] " + name);
			List<GameObject> before = Live().ToList();
			deferAwake = true;
			try { scenes[index].build(); } finally { deferAwake = false; }
			GameObject[] made = Live().Except(before).ToArray();
			foreach (GameObject g in made) g.awoken = true;
			foreach (GameObject g in made.Where(g => g.transform.parent == null)) Activated(g);
			foreach (MonoBehaviour b in Running()) if (!b.destroyed) Call(b, "OnLevelWasLoaded", index);
		}

		// ---- Instantiate ----
		internal static Object Clone (Object original) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool was = deferAwake;
			deferAwake = true;
			GameObject copy;
			try { copy = CloneTree(src, map); } finally { deferAwake = was; }
			foreach (var pair in map.ToArray()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (!copy.isAsset && !deferAwake) {
				foreach (Transform t in copy.transform.Walk()) t.gameObject.awoken = true;
				Activated(copy);
			}
			return map[original];
		}
		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map) {
			Transform tr = (Transform)Activator.CreateInstance(src.transform.GetType());
			GameObject go = new GameObject(src.name, tr) { tag = src.tag, layer = src.layer, isAsset = buildingAsset };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go; map[src.transform] = tr;
			foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed)) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			if (!go.isAsset) Register(go);
			foreach (Transform child in src.transform.children) {
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parent_Set(tr);
			}
			return go;
		}
		static void parent_Set (this Transform child, Transform parent) {
			typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, parent);
			parent.children.Add(child);
		}

		static readonly string[] skip = { "_gameObject", "_parent", "children", "destroyed", "id", "_name" };
		static IEnumerable<FieldInfo> Serialized (Type type) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || skip.Contains(f.Name) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool engine = t.Assembly == typeof(Engine).Assembly;
					if (engine || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
				}
		}
		static void CopyFields (object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Serialized(from.GetType())) {
				object v = f.GetValue(from);
				if (Copyable(f.FieldType, v, from.GetType())) f.SetValue(to, CopyValue(v, map));
			}
		}
		static bool Copyable (Type declared, object v, Type owner) {
			if (v == null || v is Object || v is string || declared.IsValueType || v is Array) return true;
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return t.IsSerializable || t.Assembly == typeof(Engine).Assembly;
		}
		static object CopyValue (object v, Dictionary<Object, Object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) { Object m; return map.TryGetValue((Object)v, out m) ? m : v; }
			if (v is Array) {
				Array a = (Array)v, n = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (!Copyable(v.GetType(), v, null)) return v;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			ConstructorInfo ctor = v.GetType().GetConstructor(Type.EmptyTypes);
			if (ctor != null) copy = ctor.Invoke(null);
			CopyFields(v, copy, map);
			return copy;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float resumeAt;
		object waitingFor;
		internal bool done;
		internal Coroutine (MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		internal bool Ready () {
			if (waitingFor is Coroutine) return ((Coroutine)waitingFor).done || !Engine.coroutines.Contains((Coroutine)waitingFor);
			if (waitingFor is AsyncOperation) return ((AsyncOperation)waitingFor).isDone;
			return Time.time + 1e-5f >= resumeAt;
		}
		internal void Step () {
			waitingFor = null;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, owner); more = false; stack.Clear(); break; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds - 1e-5f;
				else if (y is WWW) { ((WWW)y).Wait(); resumeAt = Time.time + Engine.FrameTime; }
				else if (y is Coroutine || y is AsyncOperation) { waitingFor = y; if (Ready()) { waitingFor = null; continue; } }
				else resumeAt = Time.time + Engine.FrameTime;
				return;
			}
			done = true;
			Engine.coroutines.Remove(this);
		}
	}

	public static class Time {
		static float _time;
		public static float timeScale = 1f;
		public static float time { get { return _time; } }
		/// <summary>
		/// The frame time is fixed here, so deltaTime is always 1/60 s times timeScale. Unity
		/// measures deltaTime from real elapsed time, so it varies from frame to frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		internal static void Advance () { _time += deltaTime; }
		internal static void Reset () { _time = 0f; timeScale = 1f; }
	}
}
