// Stand-in for the Unity engine (UnityEngine.dll), which is not rebuilt here: the members that src/
// calls, run as Unity runs them, and Host, which plays the engine's part for the example and the tests
// (the scene's objects, frame steps, mouse taps, scene loads). No physics simulation, no rendering,
// no audio output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (Dead(a) && Dead(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>
		/// In this stub the clone's scripts are not woken until the next Host.Step, unlike Unity,
		/// which calls Awake and OnEnable on an active clone inside Instantiate.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject go = original.Clone(position - original.transform.position);
			go.transform.rotation = rotation;
			return go;
		}
		/// <summary>
		/// In this stub a Component passed here throws on the cast to GameObject, unlike Unity,
		/// which removes only that component. The kill happens in a later Host.Step, not at the end
		/// of the current frame.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) { Host.doomed.Add(((GameObject)obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Host.Kill((GameObject)obj); }
		public static void DontDestroyOnLoad(Object target) { (target is Component c ? c.gameObject : (GameObject)target).keep = true; }
		public static T FindObjectOfType<T>() where T : Object {
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool _active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public bool active { get { return _active; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// In this stub only this object's own components get OnEnable or OnDisable, unlike Unity,
		/// which also notifies active children whose hierarchy state changes.
		/// </summary>
		public void SetActive(bool value) {
			if (_active == value) return;
			_active = value;
			foreach (Component c in components.ToList()) {
				if (value) c.Wake(); else c.Disable();
			}
		}

		/// <summary>
		/// In this stub Awake and OnEnable wait for the next Host.Step, unlike Unity, which calls
		/// them inside AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component {
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// In this stub inactive children are included, unlike Unity's GetComponentsInChildren
		/// without arguments, which skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }

		// Calls the named method on each of this object's scripts that has one.
		public void SendMessage(string methodName, SendMessageOptions options) {
			// In this stub options is ignored, unlike Unity, which logs an error under
			// RequireReceiver when no script has the method.
			foreach (Component c in components.ToList()) c.Call(methodName);
		}

		internal GameObject Clone(Vector3 offset) {
			GameObject go = new GameObject(name) { tag = tag, layer = layer, _active = _active };
			go.transform.position = transform.position + offset;
			go.transform.rotation = transform.rotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components) go.components.Add(c.CopyTo(go));
			foreach (Transform child in transform.children) child.gameObject.Clone(offset).transform.parent = go.transform;
			return go;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		internal bool awake, started, enabledCalled;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal bool live { get { return !destroyed && enabledCalled && gameObject.activeInHierarchy; } }

		// Awake once, then OnEnable, when the component is on an active object.
		internal void Wake() {
			if (destroyed || !gameObject.activeInHierarchy) return;
			if (!awake) { awake = true; Call("Awake"); }
			if (!enabledCalled && !destroyed) { enabledCalled = true; Call("OnEnable"); }
		}
		internal void Disable() {
			if (enabledCalled) { enabledCalled = false; Call("OnDisable"); }
		}
		internal void Call(string method) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		internal Component CopyTo(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.awake = c.started = c.enabledCalled = false;
			return c;
		}
	}

	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		/// <summary>
		/// In this stub position is a plain field that ignores the parent, unlike Unity, where
		/// moving a parent moves its children's world position.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent {
			get { return _parent; }
			set { if (_parent != null) _parent.children.Remove(this); _parent = value; if (value != null) value.children.Add(this); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public Vector3 normalized {
			get { float m = (float)Math.Sqrt(x * x + y * y + z * z); return m > 0 ? this / m : zero; }
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		public static bool HasKey(string key) { return Host.prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Host.prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Host.prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Host.prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Host.prefs[key] = value; }
		public static void Save() { }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Hits the nearest active object on a layer in the mask whose box (position plus or minus
		// half its localScale in x and y) holds the ray's x and y, within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			GameObject hit = Host.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
				.Where(o => Math.Abs(ray.origin.x - o.transform.position.x) <= o.transform.localScale.x / 2
					&& Math.Abs(ray.origin.y - o.transform.position.y) <= o.transform.localScale.y / 2)
				.Where(o => o.transform.position.z - ray.origin.z >= 0 && o.transform.position.z - ray.origin.z <= maxDistance)
				.OrderBy(o => o.transform.position.z).FirstOrDefault();
			if (hit == null) return false;
			hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, hit.transform.position.z);
			return true;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return go == null ? null : go.GetComponent<Camera>(); }
		}
		// Screen points map to world x and y; the ray looks along z from the camera.
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, pos.y, transform.position.z), new Vector3(0, 0, 1)); }
	}

	public static class Input {
		internal static bool down;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) { return down && button == 0; }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		// The sum of the forces added, for the host to read.
		public Vector3 force;
		public void AddForce(Vector3 f) { force = force + f; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Resources {
		// Missing art: a blank clip named by its path.
		public static Object Load(string path) { return new AudioClip { name = path }; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Mathf {
		public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Application {
		public static void LoadLevel(string name) { Host.Load(name); }
		public static void LoadLevelAsync(string name) { Host.Load(name); }
	}

	public class WaitForSeconds {
		public WaitForSeconds(float seconds) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	// The engine's part, for the example and the tests.
	public static class Host {
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static List<(GameObject go, float at)> doomed = new List<(GameObject go, float at)>();
		// Builds the scene of the given name, as its scene file would.
		public static Action<string> build;
		// The scene asked for last.
		public static string scene;
		static bool loading;

		public static void Reset() {
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Kill(go);
			prefs.Clear();
			doomed.Clear();
			scene = null;
			loading = Input.down = false;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = AudioListener.volume = 1;
		}

		// Takes the object and its children out of the scene: it is then a prefab.
		public static GameObject Prefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		// One frame: wakes what is new, Start before the first Update, then Update; destroys what is
		// due, and loads a scene asked for.
		public static void Step(float seconds = 0.02f) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Component> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
			foreach (Component c in live) c.Wake();
			foreach (Component c in live) {
				if (!c.started && c.live) { c.started = true; c.Call("Start"); }
			}
			foreach (Component c in live) {
				if (c.started && c.live) c.Call("Update");
			}
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) {
				doomed.Remove(d);
				Kill(d.go);
			}
			if (loading) Open(scene);
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds; t += 0.02f) Step();
		}

		// A mouse press at a screen point, seen by the next frame.
		public static void Tap(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = true;
			Step();
			Input.down = false;
		}

		internal static void Load(string name) {
			scene = name;
			loading = true;
		}

		// Clears every object not kept by DontDestroyOnLoad and builds the scene.
		public static void Open(string name) {
			scene = name;
			loading = false;
			foreach (GameObject go in objects.Where(o => !o.keep && o.transform.parent == null).ToList()) Kill(go);
			if (build != null) build(name);
		}

		internal static void Kill(GameObject go) {
			if (go.destroyed) return;
			foreach (Component c in go.components) c.Disable();
			go.destroyed = go.transform.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
			go.transform.parent = null;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) { Host.Load(sceneName); }
	}
}
