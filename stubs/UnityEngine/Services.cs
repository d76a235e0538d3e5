// Stand-in of Unity's services (Debug, Application, Resources, PlayerPrefs, JsonUtility, WWW, scenes,
// input, GUI) for running the game outside Unity: not the real engine. The data folder comes from
// GAME_DATA_DIR; WWW does real HTTP; GUI records what OnGUI draws and presses the buttons the host asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		public static void LogException (Exception e, Object context = null) {
			Console.WriteLine("Exception" + (context == null ? "" : " in " + context) + ": " + e);
			if (ThrowExceptions) throw new Exception("script error", e);
		}
		/// <summary>Tests set this so an error in a script fails them instead of only printing.</summary>
		public static bool ThrowExceptions;
	}


	public static class Application {
		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel (string name) { Engine.LoadLater(name); }
		public static void OpenURL (string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Resources {
		/// <summary>A prefab the host registered; art nobody drew is a blank placeholder named after the path.</summary>
		public static Object Load (string path) { return Engine.Resource(path) ?? Missing(path); }
		public static T Load<T> (string path) where T : Object { return (Engine.Resource(path) as T) ?? (T)Placeholder(path, typeof(T)); }
		static Object Missing (string path) { Debug.LogWarning("Resources.Load: nothing at '" + path + "'"); return null; }
		static Object Placeholder (string path, Type type) {
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Missing(path);
			Object o = (Object)Activator.CreateInstance(type);
			o.name = path;
			return o;
		}
	}

	public class Sprite : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Values {
			get {
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		/// <summary>Forgets what was read, so the next read comes from the (maybe other) data folder.</summary>
		public static void Reload () { values = null; }
		static void Set (string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save () { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static void SetInt (string key, int v) { Set(key, v); }
		public static int GetInt (string key, int d = 0) { JsonElement e; return Values.TryGetValue(key, out e) ? e.GetInt32() : d; }
		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void DeleteAll () { Values.Clear(); Save(); }
	}

	/// <summary>Public fields to and from JSON, enums as numbers, as Unity's JsonUtility does.</summary>
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T>(json, options); }
		public static string ToJson (object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField (string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
	}

	/// <summary>A real HTTP request; a coroutine that yields it resumes once the answer is in.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task task;
		string _text = "", _error;
		public WWW (string url) : this(url, (WWWForm)null) { }
		public WWW (string url, WWWForm form) {
			task = Task.Run(async () => {
				try {
					HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					_text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				} catch (Exception e) { _error = e.Message; }
			});
		}
		internal void Wait () { task.Wait(); }
		public string text { get { Wait(); return _text; } }
		/// <summary>Null on success; the HTTP status ("404 Not Found") or the failure's message otherwise.</summary>
		public string error { get { Wait(); return _error; } }
	}

	public class AsyncOperation : YieldInstruction {
		internal string sceneName;
		internal int frames;
		public bool allowSceneActivation = true;
		public bool isDone;
	}

	public static class RenderSettings {
		public static Color ambientSkyColor = Color.white;
		public static float ambientIntensity = 1f;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum KeyCode {
		None, Space, Return, Escape, Tab, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow, LeftShift,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1
	}

	/// <summary>Keys and the mouse, fed by the host for the next frame; held keys drive the axes.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, float> held = new Dictionary<KeyCode, float>();
		static bool mousePending, mouseDown;
		public static Vector3 mousePosition;

		public static void PressKey (KeyCode k) { pending.Add(k); }
		public static void HoldKey (KeyCode k, float seconds) { held[k] = Time.time + seconds; pending.Add(k); }
		public static void PressMouse (Vector3 position) { mousePosition = position; mousePending = true; }
		internal static void BeginFrame () {
			down.Clear(); down.UnionWith(pending); pending.Clear();
			mouseDown = mousePending; mousePending = false;
		}
		internal static void EndFrame () {
			// half a frame of slack: the summed frame times fall a little short of the seconds held
			foreach (KeyCode k in held.Keys.ToArray()) if (held[k] <= Time.time + Engine.FrameTime / 2) held.Remove(k);
		}
		internal static void Reset () { pending.Clear(); down.Clear(); held.Clear(); mousePending = mouseDown = false; }

		public static bool GetKeyDown (KeyCode k) { return down.Contains(k); }
		public static bool GetKeyDown (string k) { return GetKeyDown(Parse(k)); }
		public static bool GetKey (KeyCode k) { return held.ContainsKey(k) || down.Contains(k); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton (int button) { return button == 0 && mouseDown; }
		public static float GetAxis (string axis) {
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			return 0f;
		}
		public static KeyCode Parse (string k) {
			switch (k.ToLowerInvariant()) {
				case "space": return KeyCode.Space;
				case "escape": case "esc": return KeyCode.Escape;
				case "return": case "enter": return KeyCode.Return;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				default: return (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
			}
		}
	}

	/// <summary>Immediate-mode GUI: labels and text areas are recorded for the host to show; a button
	/// returns true in the frame the host pressed its label; a text area returns what the host typed
	/// into the area that follows the label of that name.</summary>
	public static class GUI {
		static string pressed;
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static string lastLabel;
		static List<string> drawing = new List<string>();
		public static List<string> Drawn = new List<string>();
		public static void Press (string label) { pressed = label; }
		public static void Type (string field, string text) { typed[field.TrimEnd(':')] = text; }
		internal static void BeginFrame () { drawing = new List<string>(); lastLabel = null; }
		/// <summary>A press or typing is for one frame: a button or area not drawn in it gets nothing.</summary>
		internal static void EndFrame () { Drawn = drawing; pressed = null; typed.Clear(); }
		internal static void Reset () { pressed = null; typed.Clear(); Drawn = new List<string>(); }

		public static void Label (Rect r, string text) { drawing.Add(text); lastLabel = text; }
		public static bool Button (Rect r, string text) {
			drawing.Add("[" + text + "]");
			if (pressed != text) return false;
			pressed = null;
			return true;
		}
		public static string TextArea (Rect r, string text, int maxLength) {
			string key = (lastLabel ?? "").TrimEnd(':'), t;
			if (typed.TryGetValue(key, out t)) { typed.Remove(key); text = t.Length > maxLength ? t.Substring(0, maxLength) : t; }
			drawing.Add(key + " [" + text + "]");
			return text;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync (string name) {
			AsyncOperation op = new AsyncOperation { sceneName = name };
			Engine.loads.Add(op);
			return op;
		}
	}
}
