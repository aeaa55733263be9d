// Stand-in for the Unity engine: only the members that the scripts of src/ call, plain but working.
// The scene is a set of GameObjects; nothing is drawn. Engine, at the end, is not Unity's: it is the
// host's hook, doing the player loop's part (frames, coroutines, messages, scene unloading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool kept;

		public override string ToString()
		{
			return name;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here. Unity's Instantiate also clones components and
			// other assets.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Unity delays destruction to the end of the frame and also accepts components. Here
			// the object leaves the scene at once, and anything but a GameObject fails the cast.
			GameObject gone = (GameObject)obj;
			foreach (MonoBehaviour b in gone.GetComponentsInChildren<MonoBehaviour>())
			{
				if (b.enabled)
					Engine.Call(b, "OnDisable");
				Engine.Call(b, "OnDestroy");
			}
			if (gone.transform.parent != null)
				gone.transform.parent.children.Remove(gone.transform);
			GameObject.roots.Remove(gone);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			obj.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			roots.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Unlike Unity, switching an object off or on calls no OnDisable or OnEnable here.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				// Unity runs Awake and OnEnable only on an active object, and OnEnable only on an
				// enabled script. Here both run on every attach, copies included.
				Engine.Call(b, "Awake");
				Engine.Call(b, "OnEnable");
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string method, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, method, value);
		}

		// A name with '/' is a path of names, each the parent of the next; only shown objects are found.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return Engine.Objects().FirstOrDefault(o => o.activeInHierarchy && o.At(path, path.Length - 1));
		}

		bool At(string[] path, int i)
		{
			return name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.At(path, i - 1));
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Unity throws for a tag that is not defined. Here any string is accepted.
			return Engine.Objects().Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.Attach(c.Clone());
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return up; }
			set
			{
				// Unity's parent setter keeps the world position. Here localPosition is kept, so
				// the world position moves with the new parent.
				if (up != null)
					up.children.Remove(this);
				else
					GameObject.roots.Remove(gameObject);
				up = value;
				if (up != null)
					up.children.Add(this);
				else
					GameObject.roots.Add(gameObject);
			}
		}

		public Transform root { get { return up == null ? this : up.root; } }

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		// Turns the forward axis toward the point, with no roll.
		public void LookAt(Vector3 point)
		{
			Vector3 d = point - position;
			float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler(new Vector3(pitch, MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
		}

		internal IEnumerable<Transform> Walk()
		{
			return new[] { this }.Concat(children.ToList().SelectMany(c => c.Walk()));
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		bool on = true;
		List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		/// <summary>
		/// Unity returns a Coroutine that can be stopped. Here nothing is returned.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? Time.deltaTime : wait.seconds)));
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal void Step()
		{
			foreach (var r in routines.Where(r => r.Value <= Time.time).ToList())
			{
				routines.Remove(r);
				StartCoroutine(r.Key);
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees, applied about Z, then X, then Y.
		public static Quaternion Euler(Vector3 e)
		{
			return Axis(new Vector3(0, 1, 0), e.y) * Axis(new Vector3(1, 0, 0), e.x) * Axis(new Vector3(0, 0, 1), e.z);
		}

		static Quaternion Axis(Vector3 a, float degrees)
		{
			float s = MathF.Sin(degrees * MathF.PI / 360);
			return new Quaternion(a.x * s, a.y * s, a.z * s, MathF.Cos(degrees * MathF.PI / 360));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public class Camera : Component
	{
		public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// No sound is made: Play only marks the source as playing.
	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// This is a fixed 0.02 s per frame, whereas Unity measures each frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		// The top is left out.
		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}

		public static void LogException(Exception e)
		{
			Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
		}
	}

	public static class Application
	{
		// The level asked for, taken by the host when the frame ends.
		public static string levelRequested;

		public static void LoadLevel(string name)
		{
			levelRequested = name;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host registers a prefab; it leaves the scene.
		public static void Add(GameObject prefab)
		{
			GameObject.roots.Remove(prefab);
			assets[prefab.name] = prefab;
		}

		public static Object Load(string path)
		{
			return assets.GetValueOrDefault(path);
		}
	}

	public static class Engine
	{
		// The scene's objects, each parent before its children.
		public static List<GameObject> Objects()
		{
			return GameObject.roots.ToList().SelectMany(r => r.transform.Walk()).Select(t => t.gameObject).ToList();
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live)
				Call(b, "Update");
			foreach (MonoBehaviour b in live)
				b.Step();
			foreach (MonoBehaviour b in live)
				Call(b, "LateUpdate");
		}

		// A message to every script of the scene; objects kept across loads are not part of it.
		public static void Send(string method, object value)
		{
			foreach (GameObject o in Objects().Where(o => o.activeInHierarchy && !o.transform.root.gameObject.kept))
				o.SendMessage(method, value);
		}

		// Destroys the scene, and with all, the objects kept across loads too.
		public static void Unload(bool all)
		{
			foreach (GameObject o in GameObject.roots.ToList().Where(o => all || !o.kept))
				Object.Destroy(o);
		}

		// Calls a script's method by name, as the engine does; what it throws is printed.
		internal static void Call(MonoBehaviour b, string method, object value = null)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
