// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), not Unity itself:
// only the members that the game's scripts, its start and its tests call, run headless. The host calls
// Engine.Frame for each frame of a fixed step; in place of a renderer, each visible change prints a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null reference gives false here, while Unity's test also gives false for a
		/// destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null);
		}

		public override string ToString() {
			return name;
		}

		/// <summary>
		/// Copies an object with its components' field values and its children.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = copyOf(original);
			Engine.sync(copy);
			return copy;
		}

		static GameObject copyOf(GameObject original) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.activeSelf = original.activeSelf;
			copy.transform.position = original.transform.position;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				// Every field is copied shallowly, so a reference to the original's own child or
				// component still points at the original; Unity's Instantiate copies serialized
				// fields and points such references at the copy.
				Component n = (Component)c.MemberwiseClone();
				n.gameObject = copy;
				if (n is MonoBehaviour b) {
					b.awoken = b.started = b.isOn = false;
				}
				copy.components.Add(n);
			}
			foreach (Transform child in original.transform.children.ToList()) {
				copyOf(child.gameObject).transform.parent = copy.transform;
			}
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Component {
			return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
		}
	}

	public class GameObject : Object {
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (activeSelf != value) {
				activeSelf = value;
				Engine.show((value ? "show " : "hide ") + name);
				Engine.sync(this);
			}
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			// No Awake or OnEnable runs here when a behaviour is added to an active object, unlike
			// Unity, which calls them at once.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Calls the method on each behaviour of this object that has it, as a button's click does.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				// An object with no such method is passed over silently here, while Unity's
				// SendMessage by default logs an error when nothing receives it.
				b.call(methodName, value == null ? new object[0] : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// What the screen shows of this component, for Engine.Look.
		/// </summary>
		internal virtual string describe() {
			return "";
		}

		/// <summary>
		/// Sets a shown value, printing it when it changes.
		/// </summary>
		internal void change<T>(ref T field, T value, string what) {
			if (!Equals(field, value)) {
				field = value;
				Engine.show(what + " " + gameObject.name + ": " + value);
			}
		}
	}

	/// <summary>
	/// A child's position and z rotation follow its parent's.
	/// </summary>
	public class Transform : Component {
		Vector3 localPosition, localAngles;
		Transform up;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position, a = eulerAngles;
				if (up) {
					up.children.Remove(this);
				}
				up = value;
				if (up) {
					up.children.Add(this);
				}
				position = p;
				eulerAngles = a;
			}
		}

		public Vector3 position {
			get { return up ? up.position + turn(localPosition, up.eulerAngles.z) : localPosition; }
			set { localPosition = up ? turn(value - up.position, -up.eulerAngles.z) : value; }
		}

		public Vector3 eulerAngles {
			get { return up ? localAngles + new Vector3(0, 0, up.eulerAngles.z) : localAngles; }
			set { localAngles = up ? value - new Vector3(0, 0, up.eulerAngles.z) : value; }
		}

		static Vector3 turn(Vector3 v, float degrees) {
			double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
			return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
		}
	}

	public class RectTransform : Component {
		public Vector2 sizeDelta, anchoredPosition;

		internal override string describe() {
			return " size " + sizeDelta + " anchored at " + anchoredPosition;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started, isOn;

		/// <summary>
		/// Runs the routine at once up to its first yield; it stops when this object is hidden.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.run(new Engine.Routine { owner = this, it = routine });
		}

		internal void call(string method, params object[] args) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(this, args);
			} catch (Exception e) {
				Engine.error(e is TargetInvocationException ? e.InnerException : e, GetType().Name + "." + method);
			}
		}
	}

	/// <summary>
	/// Unity's player loop, driven by the host: one Frame call is one frame of the fixed step.
	/// </summary>
	public static class Engine {
		public const float step = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Func<bool>> tickers = new List<Func<bool>>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static bool building;
		static long frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public object wait;
			public float until;
			public long frame;
		}

		public static void Frame() {
			frame++;
			Time.deltaTime = step;
			Time.time = (float)(frame * (double)step);
			starts();
			foreach (MonoBehaviour b in behaviours()) {
				if (b.isOn && b.started) {
					b.call("Update");
				}
			}
			resume(r => r.wait == null ? r.frame < frame : r.wait is WaitForSeconds && Time.time >= r.until);
			tickers.RemoveAll(t => !t());
			// Trigger messages come after Update here, while Unity sends them in its physics step,
			// before Update.
			triggers();
			resume(r => r.wait is WaitForEndOfFrame);
			if (SceneManager.next != null) {
				load();
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.keyDown = KeyCode.None;
		}

		/// <summary>
		/// Prints one line for each active object: what a player would see.
		/// </summary>
		public static void Look() {
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy)) {
				float z = (g.transform.eulerAngles.z % 360 + 360) % 360;
				Console.WriteLine("  " + g.name + " at " + (Vector2)g.transform.position + (z == 0 ? "" : " turned " + num(z))
					+ string.Concat(g.components.Select(c => c.describe())));
			}
		}

		/// <summary>
		/// Start, once, for each active behaviour before its first Update.
		/// </summary>
		static void starts() {
			foreach (MonoBehaviour b in behaviours().Where(b => !b.started)) {
				if (b.isOn) {
					b.started = true;
					b.call("Start");
				}
			}
		}

		internal static string num(float f) {
			return (Math.Round(f, 2) + 0).ToString(CultureInfo.InvariantCulture);
		}

		internal static void show(string line) {
			if (!building) {
				Console.WriteLine(line);
			}
		}

		internal static void error(Exception e, string where) {
			Console.WriteLine(e.GetType().Name + " in " + where + ": " + e.Message);
		}

		static List<MonoBehaviour> behaviours() {
			return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		/// <summary>
		/// Awake and OnEnable for the behaviours of the object and its children that have become active; the
		/// hidden ones stop their coroutines.
		/// </summary>
		internal static void sync(GameObject g) {
			if (building) {
				return;
			}
			bool on = g.activeInHierarchy;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (on && !b.isOn) {
					b.isOn = true;
					if (!b.awoken) {
						b.awoken = true;
						b.call("Awake");
					}
					b.call("OnEnable");
				} else if (!on && b.isOn) {
					// A behaviour being hidden gets no OnDisable here, unlike Unity.
					b.isOn = false;
					routines.RemoveAll(r => r.owner == b);
				}
			}
			foreach (Transform child in g.transform.children.ToList()) {
				sync(child.gameObject);
			}
		}

		internal static void run(Routine r) {
			bool more;
			try {
				more = r.it.MoveNext();
			} catch (Exception e) {
				error(e, r.owner.GetType().Name + " coroutine");
				return;
			}
			if (more && r.owner.isOn) {
				r.wait = r.it.Current;
				r.frame = frame;
				if (r.wait is WaitForSeconds w) {
					r.until = Time.time + w.seconds;
				}
				routines.Add(r);
			}
		}

		static void resume(Func<Routine, bool> due) {
			foreach (Routine r in routines.ToList()) {
				if (routines.Contains(r) && due(r)) {
					routines.Remove(r);
					run(r);
				}
			}
		}

		internal static List<Collider2D> colliders() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList();
		}

		/// <summary>
		/// Sends OnTriggerEnter2D to both sides of each pair of colliders that has started to overlap.
		/// </summary>
		static void triggers() {
			List<Collider2D> cs = colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cs.Count; i++) {
				for (int j = i + 1; j < cs.Count; j++) {
					// Any two overlapping colliders count here, without the trigger flag or the
					// Rigidbody2D that Unity needs, and no OnTriggerStay2D or OnTriggerExit2D is
					// ever sent.
					if (cs[i].overlaps(cs[j])) {
						now.Add((cs[i], cs[j]));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList()) {
				enter(a, b);
				enter(b, a);
			}
			touching = now;
		}

		static void enter(Collider2D self, Collider2D other) {
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				if (b.isOn && other.gameObject.activeInHierarchy) {
					b.call("OnTriggerEnter2D", other);
				}
			}
		}

		/// <summary>
		/// Replaces the scene's objects with the scene that the host builds for the name.
		/// </summary>
		static void load() {
			string name = SceneManager.next;
			SceneManager.next = null;
			if (!SceneManager.scenes.TryGetValue(name, out Action build)) {
				Console.WriteLine("Scene '" + name + "' couldn't be loaded");
				return;
			}
			// The old objects are dropped without the OnDisable or OnDestroy that Unity sends on a
			// scene change.
			objects.Clear();
			routines.Clear();
			tickers.Clear();
			touching.Clear();
			SceneManager.active = name;
			building = true;
			build();
			building = false;
			show("scene " + name);
			foreach (GameObject g in objects.Where(g => !g.transform.parent).ToList()) {
				sync(g);
			}
			starts();
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public override string ToString() {
			return "(" + Engine.num(x) + ", " + Engine.num(y) + ")";
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return "RGBA(" + string.Join(", ", new[] { r, g, b, a }.Select(Engine.num)) + ")";
		}
	}

	public class Camera : Component {
		public static Camera main {
			get { return FindObjectOfType<Camera>(); }
		}

		/// <summary>
		/// A tap is given in units as seen from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			// Unity maps screen pixels through the camera's projection, but here the point only
			// moves by the camera's x and y.
			return new Vector3(position.x + transform.position.x, position.y + transform.position.y, 0);
		}
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// The host sets a press, a release or a key for one frame.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode keyDown;

		public static bool GetMouseButtonDown(int button) {
			// Only button 0 is ever reported here, and any other button gives false.
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}

		public static bool GetKeyDown(KeyCode key) {
			return key == keyDown;
		}
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	/// <summary>
	/// Ints kept across runs in a plain file of the working folder, written at each change.
	/// </summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> read() {
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0]) {
				int i = line.LastIndexOf('=');
				prefs[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
			}
			return prefs;
		}

		public static bool HasKey(string key) {
			return read().ContainsKey(key);
		}

		public static int GetInt(string key) {
			read().TryGetValue(key, out int value);
			return value;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void Save() {
			// SetInt has written the file already
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool hasQuit;

		public static void Quit() {
			// Play goes on after Quit here, since only the flag is set, while a Unity player
			// closes.
			hasQuit = true;
			Engine.show("quit");
		}

		public static void OpenURL(string url) {
			Engine.show("open " + url);
		}
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			Engine.show("sound " + clip);
		}
	}

	public class SpriteRenderer : Component {
		Sprite shown;

		public Sprite sprite {
			get { return shown; }
			set { change(ref shown, value, "sprite"); }
		}

		internal override string describe() {
			return " sprite " + shown;
		}
	}

	public abstract class Collider2D : Component {
		/// <summary>
		/// The distance from the point to the shape, 0 inside it.
		/// </summary>
		internal abstract float gap(Vector2 point);

		internal bool overlaps(Collider2D other) {
			if (other is CircleCollider2D circle) {
				return gap(circle.transform.position) <= circle.radius;
			}
			if (this is CircleCollider2D) {
				return other.overlaps(this);
			}
			return gap(((BoxCollider2D)other).closest(transform.position)) == 0;
		}

		internal static float distance(Vector2 a, Vector2 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal Vector2 closest(Vector2 p) {
			Vector2 c = transform.position;
			return new Vector2(Math.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2));
		}

		internal override float gap(Vector2 point) {
			return distance(point, closest(point));
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override float gap(Vector2 point) {
			return Math.Max(0, distance(point, transform.position) - radius);
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) {
			return Engine.colliders().FirstOrDefault(c => c.gap(point) == 0);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) {
			return rng.Next(min, max);
		}

		public static float Range(float min, float max) {
			// The max is never returned here because NextDouble stays below 1, while Unity's float
			// Range can return max.
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		Color shown = new Color(1, 1, 1, 1);
		Sprite picture;

		public Color color {
			get { return shown; }
			set { change(ref shown, value, "color"); }
		}

		public Sprite sprite {
			get { return picture; }
			set { change(ref picture, value, "sprite"); }
		}

		internal override string describe() {
			return " " + shown + (picture ? " sprite " + picture : "");
		}
	}

	public class Text : Component {
		string shown = "";

		public string text {
			get { return shown; }
			set { change(ref shown, value, "text"); }
		}

		internal override string describe() {
			return " text \"" + shown + "\"";
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		/// <summary>
		/// What the host builds for each scene name; the scene's objects are made there, in code.
		/// </summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string next, active;

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(string name) {
			next = name;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = active };
		}
	}
}
