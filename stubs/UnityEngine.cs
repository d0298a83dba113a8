// Stand-in for the Unity engine (UnityEngine, 4.x API): only the members that src/ calls, plus the
// frame loop, input and scene switch that the engine runs itself. Members marked "host" are for
// example/ and tests. There is no renderer, physics or sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal static Dictionary<Object, float> dying = new Dictionary<Object, float>();

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original)
		{
			// Only GameObjects can be copied here: a component argument throws on this cast,
			// unlike Unity, which clones the component's object. Children are not copied either,
			// while Unity clones the whole hierarchy.
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)");
			foreach (var c in from.components.Skip(1)) // the first is the Transform, which the copy has
				copy.Attach(c.Copy());
			copy.SetActive(from.activeSelf);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// A destroyed component is only flagged here, not removed from its object as in Unity;
		/// only a GameObject leaves the scene list.
		/// </summary>
		public static void Destroy(Object obj, float t) => dying[obj] = t;
	}

	public sealed class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>(); // host: the running scene
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Collider collider => GetComponent<Collider>();
		public GUIText guiText => GetComponent<GUIText>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value) => activeSelf = value;

		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (var child in scene.Where(g => g.transform.parent == transform).ToList())
				child.SetActiveRecursively(value);
		}

		/// <summary>
		/// A message that no script answers is silently dropped here, while Unity's default
		/// SendMessage logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var script in components.OfType<MonoBehaviour>().ToList())
				script.Call(method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent; // host
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		internal virtual void Tick() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal static List<Routine> routines = new List<Routine>();

		internal class Routine
		{
			public IEnumerator it;
			public float wait;

			public bool Step()
			{
				if (!it.MoveNext())
					return false;
				wait = it.Current is WaitForSeconds w ? w.seconds : 0;
				return true;
			}
		}

		/// <summary>
		/// Coroutines live in one shared list and keep running after their object is deactivated or
		/// destroyed, until they finish or a scene load clears them. Unity stops them when the
		/// object goes.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { it = routine };
			if (r.Step())
				routines.Add(r);
		}

		internal void Call(string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			var p = m.GetParameters();
			var args = p.Length == 0 ? null : new[] { arg == null ? null : Convert.ChangeType(arg, p[0].ParameterType) };
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal override void Tick()
		{
			if (started)
				Call("Update");
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion { }

	public struct Rect // host: places a GUITexture on the screen
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear => new Color(0, 0, 0, 0);
		public static Color black => new Color(0, 0, 0, 1);

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public class Texture2D : Object { }

	public class AudioClip : Object { }

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
		public Color color;
		public Rect pixelInset; // host

		public bool HitTest(Vector2 position) => pixelInset.Contains(position);
	}

	public class AudioSource : Behaviour
	{
		// No sound device: the clip is logged instead.
		public void PlayOneShot(AudioClip clip) => Debug.Log("sound " + clip.name);
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> values = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => values[name] = value;
		public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
		public void SetTrigger(string name) => values[name] = true;

		internal override Component Copy()
		{
			var copy = (Animator)base.Copy();
			copy.values = new Dictionary<string, bool>(values);
			return copy;
		}
	}

	// No navigation mesh: the agent walks straight to its destination over an open floor.
	public class NavMeshAgent : Behaviour
	{
		public float stoppingDistance, speed, acceleration;
		Vector3 destination;

		public void SetDestination(Vector3 target) => destination = target;

		internal override void Tick()
		{
			var p = transform.position;
			float d = Vector3.Distance(p, destination);
			if (d > stoppingDistance)
				transform.position = p + (destination - p) * (Math.Min(speed * Time.deltaTime, d) / d);
		}
	}

	public class Collider : Behaviour { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
	}

	public class SkinnedMeshRenderer : Component
	{
		public Mesh sharedMesh; // host

		public void BakeMesh(Mesh mesh) => mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
	}

	public class Collision { }

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them between runs.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string name) => prefabs.TryGetValue(name, out var p) ? p : null;

		// host: takes the object out of the scene and keeps it as a prefab under its name
		public static void Add(GameObject prefab)
		{
			GameObject.scene.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public enum TouchPhase { Began, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0]; // host sets them for one frame
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>(); // host: keys down this frame

		public static int touchCount => touches.Length;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;
		public static string[] levels; // host: the build's level list
		public static Action<string> layout; // host: lays out a scene's objects
		public static bool quitting; // host: set by Quit
		static string pending;

		public static void LoadLevel(string name) => pending = name;
		public static void Quit() => quitting = true;

		// host: switches scenes now, as a pending LoadLevel does at the end of a frame; the next
		// Frame starts the new scene
		public static void Load(string name)
		{
			pending = null;
			foreach (var g in GameObject.scene)
				g.destroyed = true;
			GameObject.scene.Clear();
			MonoBehaviour.routines.Clear();
			Object.dying.Clear();
			loadedLevel = Array.IndexOf(levels, loadedLevelName = name);
			layout(name);
		}

		// host: one frame of the given seconds
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			StartNew();
			foreach (var c in GameObject.scene.ToList().SelectMany(g => g.components).ToList())
				if (c.gameObject.activeInHierarchy && c is Behaviour b && b.enabled)
					b.Tick();
			foreach (var r in MonoBehaviour.routines.ToList())
				if ((r.wait -= Time.deltaTime) <= 0 && !r.Step())
					MonoBehaviour.routines.Remove(r);
			foreach (var o in Object.dying.Keys.ToList())
				if ((Object.dying[o] -= Time.deltaTime) <= 0)
				{
					Object.dying.Remove(o);
					o.destroyed = true;
					GameObject.scene.Remove(o as GameObject);
				}
			StartNew();
			Input.touches = new Touch[0];
			Input.keys.Clear();
			if (pending != null)
			{
				Load(pending);
				Frame(seconds); // the new scene's first frame
			}
		}

		// Awake, then Start, of each script on an active object that has not started yet.
		static void StartNew()
		{
			var fresh = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => !m.started).ToList();
			foreach (var m in fresh)
			{
				m.started = true;
				m.Call("Awake");
			}
			// Start is called here even on disabled scripts, and Awake only at the next frame.
			// Unity skips Start for a disabled script and calls Awake as soon as an active object
			// gets the component.
			foreach (var m in fresh)
				m.Call("Start");
		}
	}
}
