// Stand-in for the Unity engine, which no registry serves here: not the engine, a plain replacement
// with only the members that the game's scripts, the example host and the tests call. It keeps one
// scene of GameObjects and runs its frames through PlayerLoop, which the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj, float t = 0)
		{
			// Only a GameObject is queued: destroying a component does nothing here, unlike Unity,
			// which removes that component.
			if (obj is GameObject gameObject)
			{
				PlayerLoop.destroys.Add((gameObject, PlayerLoop.time + t));
			}
		}

		/// <summary>
		/// Copies the original's whole GameObject with its tag and its components, field by field.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			// The copy is always active, unlike Unity, whose copy of an inactive object stays
			// inactive.
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			foreach (Component component in source.components)
			{
				// This is a shallow copy. Lists and other reference fields stay shared, and the
				// awake and started flags come along, so a copy of a started behaviour gets no
				// Awake or Start. Children aren't copied. Unity copies serialized fields and the
				// whole hierarchy, and wakes the copy.
				copy.Add((Component)component.MemberwiseClone());
			}
			copy.transform.rotation = rotation;
			copy.transform.position = position;
			copy.transform.parent = parent;
			return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		// One scene here: nothing is unloaded.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			PlayerLoop.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next PlayerLoop.Frame, unlike Unity, which runs it inside
			// AddComponent on an active object; fields set just after AddComponent are therefore
			// seen by Awake here.
			return (T)Add(new T());
		}

		internal Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				PlayerLoop.behaviours.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			// Inactive objects are searched too, unlike Unity's default, which skips them.
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag nobody uses gives null here, unlike Unity, which throws for a tag that is not
			// defined.
			return PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Transform
	{
		public GameObject gameObject;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 worldPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
			}
		}

		// Children keep their offset: moving a transform moves them with it.
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 shift = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
				{
					child.position = child.position + shift;
				}
			}
		}

		public void Translate(float x, float y, float z)
		{
			// Moves along world axes and ignores rotation, unlike Unity's default of the object's
			// own axes.
			position = position + new Vector3(x, y, z);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		/// <summary>
		/// Runs the routine to its first yield at once; the player loop resumes it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Step(new PlayerLoop.Routine { owner = this, steps = routine });
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The engine's frame for the host: Awake, Start, Update, coroutines, physics, LateUpdate, then
	/// due destroys with their OnDestroy; a frame is 1/60 s of real time.
	/// </summary>
	public static class PlayerLoop
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public double due;
			public bool realtime;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(GameObject target, double at)> destroys = new List<(GameObject, double)>();
		static readonly List<Action> callbacks = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static int frameCount;
		internal static double time;
		internal static double realtime => frameCount / 60.0;

		/// <summary>
		/// Empties the scene for a new launch.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroys.Clear();
			callbacks.Clear();
			touching.Clear();
			frameCount = 0;
			time = 0;
			Time.timeScale = 1;
		}

		/// <summary>
		/// Hands a plug-in's callback to the main loop, which runs it at the start of the next frame.
		/// </summary>
		internal static void NextFrame(Action callback)
		{
			callbacks.Add(callback);
		}

		public static void Frame()
		{
			Action[] due = callbacks.ToArray();
			callbacks.Clear();
			foreach (Action callback in due)
			{
				callback();
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.awake && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.awake = true;
					Call(behaviour, "Awake");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			CallStarted("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.owner.gameObject.destroyed)
				{
					routines.Remove(routine);
				}
				else if (routine.owner.gameObject.activeInHierarchy && routine.frame < frameCount && (routine.realtime ? realtime : time) >= routine.due)
				{
					Step(routine);
				}
			}
			// Physics and trigger messages come after Update here; Unity runs them before Update.
			Physics();
			CallStarted("LateUpdate");
			foreach (var destroy in destroys.ToArray())
			{
				if (time >= destroy.at)
				{
					destroys.Remove(destroy);
					Remove(destroy.target);
				}
			}
			Input.Clear();
			time += Time.deltaTime;
			frameCount++;
		}

		internal static void Step(Routine routine)
		{
			routine.frame = frameCount;
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			if (!routines.Contains(routine))
			{
				routines.Add(routine);
			}
			object wait = routine.steps.Current;
			routine.realtime = wait is WaitForSecondsRealtime;
			routine.due = wait is WaitForSeconds scaled ? time + scaled.seconds : wait is WaitForSecondsRealtime real ? realtime + real.seconds : 0;
		}

		// Joints bring their connected body to the joint's object; every collider is a circle, and a
		// pair that has just come to overlap calls OnTriggerEnter2D on both objects.
		static void Physics()
		{
			foreach (HingeJoint2D joint in Object.FindObjectsOfType<HingeJoint2D>())
			{
				if (joint.connectedBody != null)
				{
					joint.connectedBody.transform.position = joint.transform.position;
				}
			}
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int k = i + 1; k < colliders.Length; k++)
				{
					Collider2D a = colliders[i], b = colliders[k];
					Vector3 d = a.transform.position - b.transform.position;
					float reach = a.radius + b.radius;
					// Any overlapping pair triggers, with no isTrigger flag or Rigidbody2D needed
					// as in Unity, and no exit message follows.
					if (a.gameObject == b.gameObject || d.x * d.x + d.y * d.y >= reach * reach)
					{
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						Trigger(a.gameObject, b);
						Trigger(b.gameObject, a);
					}
				}
			}
			touching = now;
		}

		static void Trigger(GameObject target, Collider2D other)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
			{
				Call(behaviour, "OnTriggerEnter2D", other);
			}
		}

		static void CallStarted(string method)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started)
				{
					Call(behaviour, method);
				}
			}
		}

		// Messages are found by name, public or not, as the engine does.
		static void Call(MonoBehaviour behaviour, string method, params object[] args)
		{
			if (!behaviour.gameObject.activeInHierarchy)
			{
				return;
			}
			(Type, string) key = (behaviour.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			info?.Invoke(behaviour, args);
		}

		static void Remove(GameObject target)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.awake))
			{
				Call(behaviour, "OnDestroy");
			}
			foreach (Transform child in target.transform.children.ToArray())
			{
				Remove(child.gameObject);
			}
			target.destroyed = true;
			objects.Remove(target);
			behaviours.RemoveAll(b => b.gameObject == target);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
	}

	public static class Mathf
	{
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// The upper bound is excluded; a min above the max gives a value between the two.
		public static int Range(int min, int max) => min <= max ? random.Next(min, max) : random.Next(max + 1, min + 1);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class Rigidbody2D : Component
	{
	}

	public class Collider2D : Component
	{
		public float radius = 0.5f;
	}

	public class HingeJoint2D : Component
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true, enableCollision;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class LineRenderer : Component
	{
		Vector3[] positions = new Vector3[2];

		public Vector3 GetPosition(int index) => positions[index];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class Sprite : Object
	{
	}

	/// <summary>
	/// An orthographic camera at its transform, with Screen's aspect.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		float halfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 1280;
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>
	/// What the host set for the current frame; cleared after it.
	/// </summary>
	public static class Input
	{
		public static bool mouseButtonDown;
		public static Touch[] touches = new Touch[0];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount => touches.Length;

		// A touch that begins also presses the left button, as the engine simulates the mouse with
		// touches by default.
		public static bool GetMouseButtonDown(int button) => button == 0 && (mouseButtonDown || touchCount > 0 && touches[0].phase == TouchPhase.Began);

		public static Touch GetTouch(int index) => touches[index];

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

		internal static void Clear()
		{
			mouseButtonDown = false;
			touches = new Touch[0];
			axes.Clear();
			EventSystems.EventSystem.pointerOverUI = null;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed step, unlike Unity's measured frame time.
		/// </summary>
		public static float deltaTime => timeScale / 60f;
	}

	/// <summary>
	/// Keeps every value in memory; Save writes them to the file named by UNITY_PLAYERPREFS, else
	/// to unity-playerprefs.txt in the temp folder, which a later launch reads back.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = Load();

		static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Path.GetTempPath(), "unity-playerprefs.txt");

		static Dictionary<string, object> Load()
		{
			Dictionary<string, object> loaded = new Dictionary<string, object>();
			foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
			{
				string[] part = line.Split('\t', 3);
				loaded[part[1]] = part[0] == "int" ? int.Parse(part[2], CultureInfo.InvariantCulture) : part[0] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : part[2];
			}
			return loaded;
		}

		public static void Save()
		{
			// Only this writes the file, unlike Unity, which also saves on quit, so values set
			// without Save are lost when the host ends.
			File.WriteAllLines(FilePath, values.Select(v => (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out object value) && value is float f ? f : 0;
		public static string GetString(string key) => values.TryGetValue(key, out object value) ? value as string ?? "" : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Stands for the phone's motor: a vibration prints a line.
	/// </summary>
	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("[phone] vibrate");
		}
	}

	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		// Set by the host for a frame in which a pointer is over the UI: -1 the mouse, else a touch's
		// fingerId.
		public static int? pointerOverUI;

		void Awake()
		{
			current = this;
		}

		public bool IsPointerOverGameObject(int pointerId = -1) => pointerOverUI == pointerId;
	}
}

namespace UnityEngine.SceneManagement
{
}
