// Stand-in for the Unity engine, not its code: plain C# objects, components, the frame loop with level
// loading, input, time, PlayerPrefs, audio state and sphere physics, with only the members that the game's
// scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>The object leaves the scene at the end of the frame in which the delay runs out.</summary>
		public static void Destroy(Object obj, float t = 0) {
			// Only GameObjects can be destroyed in this stub: passing a component fails the cast.
			// Unity's Destroy on a component removes just that component.
			Engine.destroys.Add(((GameObject)obj, Time.time + t));
		}

		public override string ToString() => name;
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			// In this stub, SetActive only flips the flag and sends no OnEnable or OnDisable.
			// Unity calls those when an object is activated or deactivated.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				Engine.Added(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public override string ToString() => gameObject.name + " (" + GetType().Name + ")";
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}

	/// <summary>Positions only: a child's position is its parent's plus its local position.</summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// <summary>
		/// This stub returns the direction unchanged, ignoring rotation. Unity rotates it by the
		/// transform's rotation.
		/// </summary>
		public Vector3 TransformDirection(Vector3 direction) => direction;
	}

	/// <summary>
	/// The host's side: the level builders by name, the frame loop, and the keys pressed this frame or held.
	/// </summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		public static bool quit;
		internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
		internal static string levelToLoad;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider trigger, Collider other)> touching = new HashSet<(Collider, Collider)>();
		static bool building;

		public static void Load(string level) {
			Application.LoadLevel(level);
			LoadPending();
		}

		public static void Frame(float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy).ToList()) {
				if (!b.awoken) {
					Wake(b);
				}
				if (b.enabled && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			// In this stub, FixedUpdate runs exactly once per rendered frame with the same
			// deltaTime. Unity runs it on its own fixed timestep, which may be zero or several
			// times per frame.
			Each("FixedUpdate");
			Triggers();
			Each("Update");
			pressed.Clear();
			foreach (var due in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(due);
				objects.Remove(due.obj);
				behaviours.RemoveAll(b => b.gameObject == due.obj);
			}
			LoadPending();
		}

		internal static void Added(MonoBehaviour behaviour) {
			behaviours.Add(behaviour);
			if (!building && behaviour.gameObject.activeInHierarchy) {
				Wake(behaviour);
			}
		}

		internal static IEnumerable<Collider> Colliders() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>());

		/// <summary>
		/// Every object leaves and the level's builder runs; Awake waits until it has wired every field.
		/// </summary>
		static void LoadPending() {
			if (levelToLoad == null) {
				return;
			}
			string level = levelToLoad;
			levelToLoad = null;
			objects.Clear();
			behaviours.Clear();
			destroys.Clear();
			touching.Clear();
			Application.loadedLevelName = level;
			building = true;
			levels[level]();
			building = false;
			List<MonoBehaviour> loaded = behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
			loaded.ForEach(Wake);
			loaded.ForEach(b => Send(b, "OnLevelWasLoaded"));
		}

		static void Wake(MonoBehaviour behaviour) {
			behaviour.awoken = true;
			Send(behaviour, "Awake");
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) {
					Send(b, message);
				}
			}
		}

		/// <summary>A trigger that overlaps a solid collider gets Enter once, Stay every frame, Exit when they part.</summary>
		static void Triggers() {
			List<Collider> colliders = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger)) {
				foreach (Collider other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject)) {
					if (Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.radius + other.radius) {
						now.Add((trigger, other));
					}
				}
			}
			foreach (var pair in now) {
				if (!touching.Contains(pair)) {
					Message(pair.Item1, "OnTriggerEnter", pair.Item2);
				}
				Message(pair.Item1, "OnTriggerStay", pair.Item2);
			}
			foreach (var pair in touching.Where(p => !now.Contains(p))) {
				Message(pair.trigger, "OnTriggerExit", pair.other);
			}
			touching = now;
		}

		static void Message(Component to, string message, Collider other) {
			foreach (MonoBehaviour b in to.gameObject.GetComponents<MonoBehaviour>()) {
				Send(b, message, other);
			}
		}

		/// <summary>Calls a script's message method, declared with or without its parameter; an error is logged as Unity does.</summary>
		static void Send(MonoBehaviour behaviour, string message, object argument = null) {
			var key = (behaviour.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method)) {
				messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}

		public static float GetStreamProgressForLevel(string name) => Engine.levels.ContainsKey(name) ? 1 : 0;

		public static void Quit() {
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Q, E, Tab, Escape, W, Mouse0 }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key) || GetKeyDown(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Gizmos {
		public static Color color;

		/// <summary>
		/// This stub draws nothing, whereas Unity draws the sphere in the editor's scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class QualitySettings {
		public static int masterTextureLimit, antiAliasing;
	}

	public class Camera : Behaviour {
		public float farClipPlane = 1000;

		/// <summary>
		/// In this stub, main is the first active, enabled camera in creation order, whatever its
		/// tag. Unity returns the enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material {
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset) {
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 offset) ? offset : default;
		public override string ToString() => string.Join(", ", offsets.Select(o => o.Key + " offset " + o.Value));
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}
}
