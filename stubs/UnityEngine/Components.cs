// Stand-in of Unity's built-in components (camera, renderers, colliders and physics queries, animator,
// audio) for running the game outside Unity: not the real engine. The camera is orthographic; a ray
// from it hits the enabled box colliders under the screen point; audio sources keep what plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public static Camera main {
			get {
				Camera[] all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}
		float Unit { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
		}
		public Ray ScreenPointToRay (Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), new Vector3(0, 0, 1)); }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}
	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
		public bool enabled = true;
	}
	/// <summary>A box around the object's position (center and size scaled by the object's scale).</summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal bool Contains (Vector3 p) {
			Vector3 s = transform.lossyScale, c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2f;
		}
	}
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		internal bool Overlaps (Collider2D o) {
			Vector3 a = transform.position + (Vector3)offset, b = o.transform.position + (Vector3)o.offset;
			Vector3 sa = transform.lossyScale, sb = o.transform.lossyScale;
			return Math.Abs(a.x - b.x) * 2f <= Math.Abs(size.x * sa.x) + Math.Abs(o.size.x * sb.x)
				&& Math.Abs(a.y - b.y) * 2f <= Math.Abs(size.y * sa.y) + Math.Abs(o.size.y * sb.y);
		}
	}
	public class BoxCollider2D : Collider2D { }
	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce (Vector3 force) { velocity += force; }
		public void MovePosition (Vector3 p) { transform.position = p; }
		public void MoveRotation (Quaternion r) { transform.rotation = r; }
	}
	public class Joint : Component {
		public Vector3 connectedAnchor;
	}

	public static class Physics {
		/// <summary>The nearest enabled box collider of an active object under the ray (rays go along z).</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			BoxCollider best = FindObjectsOfBoxes().Where(b => b.enabled && b.Contains(ray.origin))
				.OrderBy(b => b.transform.position.z).FirstOrDefault();
			hit = new RaycastHit { collider = best };
			return best != null;
		}
		static IEnumerable<BoxCollider> FindObjectsOfBoxes () { return Object.FindObjectsOfType<BoxCollider>(); }
	}

	/// <summary>2D triggers: OnTriggerEnter2D(other) when two enabled 2D boxes start to overlap.</summary>
	public static class Physics2D {
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision (int a, int b, bool ignore = true) {
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		internal static void Reset () { touching.Clear(); ignored.Clear(); }
		internal static void Triggers (IEnumerable<GameObject> objects) {
			Collider2D[] all = objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => !c.destroyed && c.enabled).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].gameObject != all[j].gameObject && (all[i].isTrigger || all[j].isTrigger)
						&& !ignored.Contains((all[i].gameObject.layer, all[j].gameObject.layer)) && all[i].Overlaps(all[j]))
						now.Add((all[i], all[j]));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToArray()) {
				p.Item1.SendMessage("OnTriggerEnter2D", p.Item2);
				p.Item2.SendMessage("OnTriggerEnter2D", p.Item1);
			}
			touching.Clear(); touching.UnionWith(now);
		}
	}

	/// <summary>Keeps the state last set; that is what the player would see play.
	/// A trigger moves to the state of its name, as the controllers' transitions do.</summary>
	public class Animator : Behaviour {
		public string state;
		public void SetTrigger (string name) { state = name; }
		public void Play (string stateName) { state = stateName; }
		public void Play (string stateName, int layer, float normalizedTime = 0f) { state = stateName; }
		public void CrossFade (string stateName, float duration) { state = stateName; }
	}

	/// <summary>Keeps what plays (Play and each PlayOneShot) for the clip's length, with its volume.</summary>
	public class AudioSource : Behaviour {
		internal static readonly List<AudioSource> all = new List<AudioSource>();
		public AudioClip clip;
		float _volume = 1f;
		/// <summary>Kept within 0 and 1, as the engine does.</summary>
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public bool loop;
		float playingUntil = -1f;
		[NonSerialized] public List<(AudioClip clip, float volume, float until)> oneShots = new List<(AudioClip, float, float)>();
		public AudioSource () { all.Add(this); }
		public bool isPlaying { get { return playingUntil >= 0f && (loop || Time.time < playingUntil); } }
		public void Play () { playingUntil = Time.time + (clip == null ? 0f : clip.length); }
		public void Stop () { playingUntil = -1f; }
		public void PlayOneShot (AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot (AudioClip c, float volumeScale) { if (c != null) oneShots.Add((c, volume * volumeScale, Time.time + c.length)); }
		/// <summary>What this source is playing now: clip names with their volume.</summary>
		public IEnumerable<string> Sounding () {
			oneShots.RemoveAll(s => s.until < Time.time);
			if (isPlaying && clip != null) yield return clip.name + " (volume " + volume.ToString("0.##") + ")";
			foreach (var s in oneShots) yield return s.clip.name + " (volume " + s.volume.ToString("0.##") + ")";
		}
		public static IEnumerable<AudioSource> All { get { return all.Where(a => a != null && a.isActiveAndEnabled).ToArray(); } }
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour { }
}
