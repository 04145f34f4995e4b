// Stand-in for the Unity engine's object model: UnityEngine.Object, GameObject, components, the scene
// and the frame loop. Plain: nothing is drawn; written from the calls that the game's scripts make.
// Members marked "host-only" are not Unity's: the host (the example or a test) uses them to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Keeps a list of scene objects, each with its components and a transform tree, and steps it
	/// one fixed frame at a time. Frame sends Start, Update and FixedUpdate by reflection, moves
	/// rigid bodies, runs Invoke calls and coroutine steps that are due, then removes the objects
	/// queued by Destroy. Instantiate copies an object tree and points the copied references at the
	/// copies. Load rebuilds a registered scene and keeps the roots marked by DontDestroyOnLoad.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class WaitForEndOfFrame { }

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original); }

		public static void DontDestroyOnLoad(Object target) {
			Transform t = (target as Component)?.transform ?? (target as GameObject).transform;
			while (t.parentT != null) t = t.parentT;
			t.go.kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform transformC;
		internal bool active = true, kept, inScene;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, Type.EmptyTypes, true) { }
		public GameObject(string name, params Type[] components) : this(name, components, true) { }

		internal GameObject(string name, Type[] types, bool wake) {
			this.name = name;
			Engine.objects.Add(this);
			inScene = true;
			Attach(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) Attach(t);
			if (wake) Engine.Wake(this);
		}

		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			if (c is Transform t) transformC = t;
			components.Add(c);
			return c;
		}

		public Transform transform { get { return transformC; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transformC.parentT == null || transformC.parentT.go.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component {
			T c = (T)Attach(typeof(T));
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transformC.children) child.go.Collect(found);
		}

		public void SetActive(bool value) {
			active = value;
			// Unity sends OnEnable and OnDisable when an object is activated or deactivated, or
			// when a Behaviour's enabled changes; this stub sends neither, and activating only
			// sends Awake to components that have not had it yet.
			if (value) Engine.Wake(this);
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Send(b, methodName);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transformC; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public bool CompareTag(string tag) { return go.tag == tag; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

		/// <summary>
		/// Unity returns a Coroutine and stops the routine when its object is deactivated; this
		/// stub returns nothing and drops the routine only once its owner is destroyed.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
	}

	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Parents move their children; their scale and rotation are not applied.
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void SetParent(Transform newParent) {
			Vector3 world = position;
			parentT?.children.Remove(this);
			parentT = newParent;
			newParent?.children.Add(this);
			position = world;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	/// <summary>Host-only: the scene registry, the frame loop and the messages it sends.</summary>
	public static class Engine {
		public const float STEP = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(MonoBehaviour, IEnumerator)> nextFrame = new List<(MonoBehaviour, IEnumerator)>();
		static List<(MonoBehaviour, IEnumerator)> endOfFrame = new List<(MonoBehaviour, IEnumerator)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool loading;

		/// <summary>Set by Application.Quit: the host stops.</summary>
		public static bool quit;

		/// <summary>The data folder: GAME_DATA_DIR, else data/ under the working directory.</summary>
		public static string DataDir {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : dir;
			}
		}

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		/// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject Prefab(GameObject g) {
			objects.Remove(g);
			g.inScene = false;
			foreach (Transform child in g.transformC.children) Prefab(child.go);
			return g;
		}

		/// <summary>The scene's objects without a parent, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transformC.parentT == null).ToList(); }

		internal static void Load(string scene) {
			foreach (GameObject g in Roots().Where(g => !g.kept)) Kill(g);
			Application.loadedLevelName = scene;
			loading = true;
			try { scenes[scene](); } finally { loading = false; }
			foreach (GameObject g in Roots()) Wake(g);
		}

		// Awake, once, for each component of an active object in the scene (not while a scene is built).
		internal static void Wake(GameObject g) {
			if (loading || !g.inScene || !g.activeInHierarchy) return;
			foreach (Component c in g.components.Where(c => !c.awoken).ToList()) {
				c.awoken = true;
				Send(c, "Awake");
			}
			foreach (Transform child in g.transformC.children.ToList()) Wake(child.go);
		}

		// Sends a message by name to a script, public or not; false where it has no such method.
		internal static bool Send(Component c, string name, params object[] args) {
			var key = (c.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				}
				methods[key] = m;
			}
			if (m == null || c.destroyed) return false;
			m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		// The components of type T on the active objects of the scene.
		internal static List<T> Live<T>() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList(); }

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.go.inScene && b.go.activeInHierarchy; }

		/// <summary>Runs one frame of STEP seconds of game time.</summary>
		public static void Frame() {
			Time.deltaTime = STEP * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Behaviour> live = Live<Behaviour>();
			foreach (Behaviour b in live.Where(b => b.awoken && !b.started)) {
				if (!Runs(b)) continue;
				b.started = true;
				Send(b, "Start");
			}
			foreach (Behaviour b in live.Where(b => b.started)) if (Runs(b)) Send(b, "Update");
			// Unity runs FixedUpdate before Update, once for each fixed time step that has passed;
			// this stub runs it exactly once per frame, after Update.
			foreach (Behaviour b in live.Where(b => b.started)) if (Runs(b)) Send(b, "FixedUpdate");
			Physics();
			foreach (var call in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(call);
				Send(call.Item1, call.Item2);
			}
			Resume(ref nextFrame);
			Resume(ref endOfFrame);
			foreach (Object o in doomed.ToList()) Kill(o);
			doomed.Clear();
			Input.down = false;
			Input.key = KeyCode.None;
		}

		/// <summary>A touch at screen pixels, down for one frame.</summary>
		public static void Tap(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = true;
			Frame();
		}

		/// <summary>A key, down for one frame.</summary>
		public static void Key(KeyCode key) {
			Input.key = key;
			Frame();
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			// Any yielded value other than WaitForEndOfFrame resumes on the next frame here, so
			// yielding a nested IEnumerator or a wait in seconds does not hold the routine as it
			// would in Unity.
			if (owner.destroyed || !routine.MoveNext()) return;
			(routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add((owner, routine));
		}

		static void Resume(ref List<(MonoBehaviour, IEnumerator)> list) {
			var due = list;
			list = new List<(MonoBehaviour, IEnumerator)>();
			foreach (var (owner, routine) in due) Step(owner, routine);
		}

		// A body falls under gravity and lands on the top (transform y) of another object's collider.
		static void Physics() {
			float dt = Time.deltaTime;
			List<Collider2D> colliders = Live<Collider2D>();
			foreach (Rigidbody2D body in Live<Rigidbody2D>()) {
				Transform t = body.transform;
				Vector3 pos = t.position;
				float fromY = pos.y;
				body.velocity.y += -9.81f * body.gravityScale * dt;
				pos.x += body.velocity.x * dt;
				pos.y += body.velocity.y * dt;
				Collider2D ground = colliders.FirstOrDefault(c => c.go != body.go && fromY >= c.transform.position.y && pos.y <= c.transform.position.y);
				bool landed = ground != null && body.velocity.y <= 0, wasResting = body.resting;
				if (landed) {
					pos.y = ground.transform.position.y;
					body.velocity = Vector2.zero;
				}
				t.position = pos;
				body.resting = landed;
				if (landed && !wasResting) {
					Collision2D hit = new Collision2D { collider = ground };
					foreach (MonoBehaviour b in body.go.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnCollisionEnter2D", hit);
				}
			}
		}

		static void Kill(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				foreach (Transform child in g.transformC.children.ToList()) Kill(child.go);
				g.transformC.parentT?.children.Remove(g.transformC);
				objects.Remove(g);
				foreach (Component c in g.components.ToList()) Kill(c);
			} else if (o is Component c) {
				if (c.awoken) Send(c, "OnDestroy");
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Copies a GameObject with its children and components; references inside point at the copy.
		internal static T Clone<T>(T original) where T : Object {
			GameObject root = (original as Component)?.go ?? original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, null, map);
			foreach (var pair in map.ToList()) {
				for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
						// Only public fields are copied, and a plain class or a List is shared
						// with the original; Unity also copies private fields marked
						// SerializeField and gives the copy its own serializable class values.
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
					}
				}
			}
			copy.name = root.name + "(Clone)";
			Wake(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(g.name, g.components.Select(c => c.GetType()).ToArray(), false);
			copy.tag = g.tag;
			copy.active = g.active;
			map[g] = copy;
			for (int i = 0; i < g.components.Count; i++) map[g.components[i]] = copy.components[i];
			copy.transformC.SetParent(parent);
			foreach (Transform child in g.transformC.children) CopyTree(child.go, copy.transformC, map);
			return copy;
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			if (value is Object[] array) {
				Object[] mapped = (Object[])array.Clone();
				for (int i = 0; i < mapped.Length; i++) mapped[i] = (Object)Map(mapped[i], map);
				return mapped;
			}
			return value;
		}
	}
}
