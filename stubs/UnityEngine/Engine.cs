// Stand-in for the Unity engine (not the engine): the scene objects and behaviours that the scripts
// call, run as the engine runs them, and Host, the host's side that loads prefabs and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only GameObjects can be copied, and the rotation argument is ignored; Unity's
		/// Instantiate accepts any Object and applies the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Clone();
			copy.name += "(Clone)";
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		/// <summary>
		/// Only the flag changes: unlike Unity, no OnEnable or OnDisable runs when an object is
		/// activated or deactivated.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new() { return Add(new T()); }

		private T Add<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.Add(c.Copy());
			foreach (Transform child in transform)
				child.gameObject.Clone().transform.parent = copy.transform;
			return copy;
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		/// <summary>
		/// This is a shallow copy, so lists and other referenced objects are shared by the original
		/// and the clone; Unity copies serialized fields and remaps references inside the cloned
		/// hierarchy.
		/// </summary>
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		private Transform parent_;
		public Vector3 position;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get => parent_;
			set { parent_?.children.Remove(this); parent_ = value; value?.children.Add(this); }
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
				found = found?.children.FirstOrDefault(c => c.name == part);
			return found;
		}

		public Transform GetChild(int index) { return children[index]; }

		public void SetAsLastSibling()
		{
			parent.children.Remove(this);
			parent.children.Add(this);
		}

		/// <summary>
		/// Angles are simply added, so z can pass 360 or go below 0, whereas Unity keeps
		/// eulerAngles between 0 and 360.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
		internal bool started;

		public static void print(object message) { Console.WriteLine(message); }

		public void StartCoroutine(string methodName) { Host.StartCoroutine((IEnumerator)Call(methodName)); }

		internal bool Has(string method) { return GetType().GetMethod(method, ANY) != null; }

		internal object Call(string method, params object[] args)
		{
			return GetType().GetMethod(method, ANY)?.Invoke(this, ANY, null, args, null);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return prefabs.GetValueOrDefault(path); }
	}

	/// <summary>
	/// The host's side: clears and fills the scene, registers prefabs, runs frames and taps.
	/// Each frame: Start once, Update, coroutines, then OnTriggerEnter2D for colliders that begin to
	/// overlap.
	/// </summary>
	public static class Host
	{
		private class Routine { public IEnumerator body; public float wait; }

		private static List<Routine> routines = new List<Routine>();
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Clear()
		{
			GameObject.scene.Clear();
			Resources.prefabs.Clear();
			routines.Clear();
			touching.Clear();
			Time.time = 0;
			AudioListener.pause = false;
		}

		/// <summary>Takes a prefab out of the scene and lets Resources.Load find it by name.</summary>
		public static void Register(GameObject prefab)
		{
			GameObject.scene.RemoveAll(g => g == prefab || g.transform.parent?.gameObject == prefab);
			Resources.prefabs[prefab.name] = prefab;
		}

		/// <summary>Runs the body now up to its first yield, then once a frame after Update.</summary>
		public static void StartCoroutine(IEnumerator body)
		{
			Routine routine = new Routine { body = body };
			if (Step(routine))
				routines.Add(routine);
		}

		public static void Delay(float seconds, Action action) { StartCoroutine(After(seconds, action)); }

		private static IEnumerator After(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}

		private static bool Step(Routine routine)
		{
			if (!routine.body.MoveNext())
				return false;
			routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
			return true;
		}

		private static List<MonoBehaviour> Behaviours(GameObject g)
		{
			return g.activeInHierarchy ? g.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList() : new List<MonoBehaviour>();
		}

		public static void Frame()
		{
			Time.deltaTime = 1.0f / Application.targetFrameRate;
			Time.time += Time.deltaTime;
			List<Routine> due = routines.ToList();
			for (int i = 0; i < GameObject.scene.Count; i++)
				foreach (MonoBehaviour b in Behaviours(GameObject.scene[i]).Where(b => !b.started))
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in GameObject.scene.ToList().SelectMany(Behaviours).Where(b => b.started))
				b.Call("Update");
			foreach (Routine routine in due)
				if ((routine.wait -= Time.deltaTime) < 0.0001f && !Step(routine))
					routines.Remove(routine);

			List<Collider2D> colliders = GameObject.scene.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			// Only the side with an OnTriggerEnter2D method is told, after Update, with no trigger
			// flag or Rigidbody2D needed; Unity calls both sides during its physics step before
			// Update.
			foreach (Collider2D a in colliders.Where(c => Behaviours(c.gameObject).Any(b => b.Has("OnTriggerEnter2D"))))
				foreach (Collider2D other in colliders.Where(c => c != a && c.Overlaps(a)))
					if (now.Add((a, other)) && !touching.Contains((a, other)))
						foreach (MonoBehaviour b in Behaviours(a.gameObject))
							b.Call("OnTriggerEnter2D", other);
			touching = now;
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * Application.targetFrameRate); i > 0; i--)
				Frame();
		}

		/// <summary>A touch that begins at this screen point, held for one frame.</summary>
		public static void Tap(float x, float y)
		{
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) } };
			Frame();
			Input.touches = new Touch[0];
		}
	}
}
