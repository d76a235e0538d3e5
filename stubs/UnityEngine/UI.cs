// Stand-in of Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) for running the
// game outside Unity: not the real engine. Widgets keep the state the player reads; the EventSystem
// sends pointer and drag events to the handlers of the object the host points at, if the pointer reaches it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	/// <summary>A call set in the inspector: a method by name on an object; Instantiate points it into the copy.</summary>
	[Serializable]
	public class PersistentCall {
		public Object target;
		public string method;
		public object argument;
		internal void Invoke (object arg) {
			if (target == null) return;
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == method && x.GetParameters().Length <= 1);
			m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument ?? arg });
		}
	}

	public abstract class UnityEventBase {
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		/// <summary>The host's inspector wiring: call target.method (with argument, if given).</summary>
		public void AddPersistentListener (Object target, string method, object argument = null) {
			persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
		}
		internal abstract System.Collections.IList Runtime ();
	}

	public class UnityEvent : UnityEventBase {
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		internal override System.Collections.IList Runtime () { return listeners ?? (listeners = new List<UnityAction>()); }
		public void AddListener (UnityAction call) { Runtime().Add(call); }
		public void Invoke () {
			foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(null);
			foreach (UnityAction a in Runtime().Cast<UnityAction>().ToArray()) a();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		internal override System.Collections.IList Runtime () { return listeners ?? (listeners = new List<UnityAction<T0>>()); }
		public void AddListener (UnityAction<T0> call) { Runtime().Add(call); }
		public void Invoke (T0 arg) {
			foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(arg);
			foreach (UnityAction<T0> a in Runtime().Cast<UnityAction<T0>>().ToArray()) a(arg);
		}
	}
}

namespace UnityEngine {
	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
	public class Canvas : Behaviour {
		public int sortingOrder;
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}
	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public float fillAmount = 1f;
		public Type type;
	}

	public class Text : MaskableGraphic {
		public string text = "";
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable {
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string _text = "";
		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		/// <summary>Setting the text shows it and raises onValueChanged, as typing does.</summary>
		public string text {
			get { return _text; }
			set {
				string v = value ?? "";
				if (textComponent != null) textComponent.text = v;
				if (v == _text) return;
				_text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Slider : Selectable {
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float _value;
		public float minValue = 0f, maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		public float value {
			get { return _value; }
			set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit (PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag (PointerEventData eventData); }

	public class BaseEventData { }
	public class PointerEventData : BaseEventData {
		public Vector2 position;
		public PointerEventData (EventSystem eventSystem) { }
	}
	public struct RaycastResult {
		public GameObject gameObject;
	}

	/// <summary>Pointer and drag events for the UI object under the pointer (the one the host points at).</summary>
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
		public static GameObject pointerOver;

		/// <summary>The object under the pointer and the objects it sits in, topmost first.</summary>
		public void RaycastAll (PointerEventData data, List<RaycastResult> results) {
			for (Transform t = pointerOver == null || !pointerOver.activeInHierarchy ? null : pointerOver.transform; t != null; t = t.parent)
				results.Add(new RaycastResult { gameObject = t.gameObject });
		}

		static PointerEventData Data (GameObject go) {
			return new PointerEventData(current) { position = Camera.main == null ? (Vector2)go.transform.position : (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) };
		}
		/// <summary>Whether the pointer on go reaches it: no CanvasGroup it sits in lets rays through, and no
		/// canvas drawn over its own (a higher sortingOrder) has a CanvasGroup that blocks them (without
		/// layout, such a canvas covers the screen).</summary>
		static bool Reaches (GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.blocksRaycasts) return false;
			Canvas own = go.GetComponentInParent<Canvas>();
			return !FindObjectsOfType<Canvas>().Any(c => c.enabled && c.sortingOrder > (own == null ? 0 : own.sortingOrder)
				&& c.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && g.blocksRaycasts);
		}
		/// <summary>A Selectable takes clicks when it and every CanvasGroup it sits in are interactable.</summary>
		static bool Interactable (UI.Selectable s) {
			for (Transform t = s.transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
			return s.interactable;
		}
		/// <summary>Sends the event to the first object from go upwards that has a handler of T.</summary>
		static bool Execute<T> (GameObject go, Action<T, PointerEventData> call, PointerEventData data) {
			for (Transform t = go.transform; t != null; t = t.parent) {
				T[] handlers = t.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
				if (handlers.Length == 0) continue;
				foreach (T h in handlers) call(h, data);
				return true;
			}
			return false;
		}
		/// <summary>The pointer moves onto go (null: off the UI, onto the world): the object it leaves gets its
		/// exit before go its enter; go gets nothing if the pointer doesn't reach it.</summary>
		public static void Enter (GameObject go) {
			GameObject hit = go != null && Reaches(go) ? go : null;
			if (pointerOver != null && pointerOver != hit) Execute<IPointerExitHandler>(pointerOver, (h, d) => h.OnPointerExit(d), Data(pointerOver));
			pointerOver = hit;
			if (go != null) Input.mousePosition = Data(go).position;
			if (hit != null) Execute<IPointerEnterHandler>(hit, (h, d) => h.OnPointerEnter(d), Data(hit));
		}
		/// <summary>A click: the Button's onClick if it has one, else the pointer-click handler.</summary>
		public static void Click (GameObject go) {
			Enter(go);
			if (pointerOver != go) return;
			UI.Button b = go.GetComponent<UI.Button>();
			if (b != null && b.isActiveAndEnabled) { if (Interactable(b)) b.onClick.Invoke(); return; }
			Execute<IPointerClickHandler>(go, (h, d) => h.OnPointerClick(d), Data(go));
		}
		/// <summary>The dragged object follows the pointer and goes back to its place when dropped: then the
		/// pointer leaves it for the object it was dropped on.</summary>
		public static void Drag (GameObject from, GameObject to) {
			Enter(from);
			if (pointerOver != from) return;
			PointerEventData data = Data(from);
			Execute<IBeginDragHandler>(from, (h, d) => h.OnBeginDrag(d), data);
			pointerOver = Reaches(to) ? to : null;
			data.position = Input.mousePosition = Data(to).position;
			Execute<IDragHandler>(from, (h, d) => h.OnDrag(d), data);
			Execute<IEndDragHandler>(from, (h, d) => h.OnEndDrag(d), data);
			pointerOver = from;
			Enter(to);
		}
	}
}
