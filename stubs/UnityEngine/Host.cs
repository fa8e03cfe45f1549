// Stand-in for Unity's engine (UnityEngine): the player loop and the state the host feeds it
// (time, input, screen, platform, prefs, log).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The host's entry, played by the example and the tests: one frame at a time, as Unity's loop.
	/// </summary>
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(GameObject obj, float time)> doomed = new List<(GameObject, float)>();
		internal static List<(float time, Action action)> later = new List<(float, Action)>();
		static float clock;

		/// <summary>Keeps a host-built object and its children out of the frame loop, as a prefab.</summary>
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		/// <summary>Unloads the scene and clears the host's state; PlayerPrefs stay, as on a device.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList())
				Kill(go);
			doomed.Clear();
			later.Clear();
			Time.timeScale = 1;
			Input.horizontal = 0;
			Input.acceleration = Vector3.zero;
			Input.mousePosition = Vector3.zero;
			Debug.isDebugBuild = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			AudioListener.volume = 1;
		}

		/// <summary>Runs one frame that lasts the given seconds of unscaled time.</summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			clock += seconds;
			foreach (var l in later.Where(l => l.time <= clock).ToList()) {
				later.Remove(l);
				l.action();
			}
			List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
			List<MonoBehaviour> scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.awoken && Alive(s)).ToList()) {
				s.awoken = true;
				s.Call("Awake");
			}
			foreach (MonoBehaviour s in scripts.Where(s => !s.started && s.enabled && Alive(s)).ToList()) {
				s.started = true;
				s.Call("Start");
			}
			Each(scripts, "FixedUpdate");
			Physics2D.Step(live);
			Each(scripts, "Update");
			foreach (MonoBehaviour s in scripts.Where(Alive))
				s.StepCoroutines();
			for (int i = doomed.Count - 1; i >= 0; i--) {
				var d = doomed[i];
				doomed[i] = (d.obj, d.time - Time.deltaTime);
				if (d.time <= 0) {
					doomed.RemoveAt(i);
					Kill(d.obj);
				}
			}
			Input.keysDown.Clear();
			Input.mouseDown = Input.mouseUp = false;
			Input.touches = new Touch[0];
		}

		static bool Alive(MonoBehaviour s) {
			return s && s.gameObject.activeInHierarchy;
		}

		static void Each(List<MonoBehaviour> scripts, string method) {
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.enabled && Alive(s))
					s.Call(method);
		}

		static void Kill(GameObject go) {
			if (go.destroyed)
				return;
			go.destroyed = true;
			foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>())
				if (s.awoken)
					s.Call("OnDestroy");
			foreach (Transform child in go.transform.children.ToList())
				Kill(child.gameObject);
			go.transform.SetParent(null, false);
			objects.Remove(go);
		}

		/// <summary>Runs the action at the start of a frame once the seconds have passed, as a reply from outside.</summary>
		internal static void Later(float seconds, Action action) {
			later.Add((clock + seconds, action));
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, H }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
	}

	/// <summary>
	/// The fields are set by the host; keys, mouse presses and touches last one frame.
	/// </summary>
	public static class Input {
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static float horizontal;
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url) {
			Debug.Log("Opening " + url);
		}
	}

	public static class Debug {
		public static bool isDebugBuild;

		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) ? (int)v : 0; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) ? (string)v : ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}
}
