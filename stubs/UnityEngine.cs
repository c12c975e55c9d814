// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which is not rebuilt: the members
// the scripts call, on one plain scene. Nothing is drawn; example/ gives contacts, keys and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		static bool Gone (Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || Gone (a) && Gone (b);
		public static bool operator != (Object a, Object b) => !(a == b);

		/// <summary>
		/// Destruction takes effect at once here: the object leaves the scene list and equals null
		/// immediately, unlike Unity, which destroys objects at the end of the frame.
		/// </summary>
		public static void Destroy (Object o) {
			if (o == null) return;
			o.destroyed = true;
			if (o is GameObject g) {
				Engine.objects.Remove (g);
				foreach (var t in g.transform.children.ToArray ()) Destroy (t.gameObject);
			}
		}

		/// Fields that point inside the copied hierarchy are pointed at the copies, as in Unity.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			var clone = Copy (original, null, map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component> ())
				for (var t = c.GetType (); t != null; t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out var copy)) f.SetValue (c, copy);
			Engine.Awake (map.Values.OfType<GameObject> ());
			return clone;
		}

		static GameObject Copy (GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var n = new GameObject (g.name) { tag = g.tag };
			n.SetActive (g.activeSelf);
			n.transform.SetParent (parent);
			n.transform.localPosition = g.transform.localPosition;
			map [g] = n;
			map [g.transform] = n.transform;
			foreach (var c in g.components.Where (c => !(c is Transform)))
				n.components.Add ((Component)(map [c] = (Object)c.MemberwiseClone ()));
			foreach (var t in g.transform.children) Copy (t.gameObject, n.transform, map);
			return n;
		}

		public static Object FindObjectOfType (Type type) => Engine.Live ().SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;
		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Setting active state here calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}
		public static GameObject Find (string name) => Engine.Live ().FirstOrDefault (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.Live ().FirstOrDefault (g => g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoke, started;
		public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);
		public static void print (object message) => Console.WriteLine (message);
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }
		public Vector3 position {
			// Only the parent's position is added here; the parent's rotation and scale are
			// ignored, unlike Unity.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
		public void Rotate (Vector3 axis, float angle) => rotation.eulerAngles += axis * angle;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 ();
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion ();
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
	}

	public struct WheelHit {
		public Collider collider;
	}

	public class WheelCollider : Collider {
		internal Collider ground;
		public bool GetGroundHit (out WheelHit hit) {
			hit = new WheelHit { collider = ground };
			return ground != null;
		}
	}

	public class Animator : Behaviour {
		public void Play (string stateName) => Console.WriteLine (gameObject.name + " plays " + stateName);
	}

	public class Sprite : Object { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Each frame here is a fixed 0.02 s of game time, unlike Unity, where deltaTime follows
		/// the real time of the frame.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		public static bool GetKeyUp (KeyCode key) => Engine.key == key;
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Application {
		public static void LoadLevel (string name) => Engine.Load (name);
		public static void OpenURL (string url) => Console.WriteLine ("open " + url);
		public static void Quit () => Engine.quit = true;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> data = new Dictionary<string, object> ();
		public static int GetInt (string key) => data.TryGetValue (key, out var v) && v is int i ? i : 0;
		/// <summary>
		/// Prefs live only in memory for the process here, unlike Unity, which saves them to disk.
		/// </summary>
		public static void SetInt (string key, int value) => data [key] = value;
		public static void SetString (string key, string value) => data [key] = value;
	}

	public enum ScreenOrientation { LandscapeLeft = 3 }

	public static class Screen {
		public static ScreenOrientation orientation;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Resources {
		public static T Load<T> (string path) where T : Object, new () =>
			File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
	}

	/// The loop: Awake when a scene loads; each frame Start once, Update, then the coroutines.
	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static Dictionary<string, Action> scenes;
		internal static string scene;
		internal static KeyCode? key;
		internal static bool quit;
		static readonly List<Routine> routines = new List<Routine> ();

		class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal float wait;
		}

		internal static GameObject[] Live () => objects.Where (g => g.activeInHierarchy).ToArray ();
		static MonoBehaviour[] Behaviours (IEnumerable<GameObject> gs) => gs.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();

		internal static void Load (string name) {
			var build = scenes [name];
			foreach (var g in objects.ToArray ()) Object.Destroy (g);
			scene = name;
			build ();
			Awake (objects);
		}

		internal static void Awake (IEnumerable<GameObject> gs) {
			// Awake runs here for behaviours on inactive objects too, unlike Unity, which waits
			// until the object is first active.
			foreach (var b in Behaviours (gs).Where (b => !b.awoke)) {
				b.awoke = true;
				Call (b, "Awake");
			}
		}

		internal static void Frame () {
			foreach (var b in Behaviours (Live ()).Where (b => b != null && b.enabled && b.gameObject.activeInHierarchy)) {
				if (!b.started) Call (b, "Start");
				b.started = true;
				Call (b, "Update");
			}
			foreach (var r in routines.ToArray ())
				if (r.owner == null) routines.Remove (r);
				else if ((r.wait -= Time.deltaTime) <= 0) Step (r);
			key = null;
		}

		internal static void Run (MonoBehaviour owner, IEnumerator steps) {
			var r = new Routine { owner = owner, steps = steps };
			routines.Add (r);
			Step (r);
		}

		static void Step (Routine r) {
			try {
				if (r.steps.MoveNext ()) {
					r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
					return;
				}
			} catch (Exception e) {
				Report (e);
			}
			routines.Remove (r);
		}

		/// What a script throws is printed and the loop goes on.
		internal static void Call (object target, string method, params object[] args) {
			try {
				target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		internal static void Send (GameObject g, string method, object arg) {
			foreach (var b in Behaviours (new [] { g })) Call (b, method, arg);
		}

		static void Report (Exception e) => Console.WriteLine (e.GetType ().Name + ": " + e.Message);
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp (value, 0, 1); }
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour { }
}
