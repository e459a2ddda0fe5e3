// Stand-in for the Unity engine: a plain replacement that lets the scripts in src/ run, not the
// engine. It holds the types and members that the scripts call, and Engine's calls for the host
// (levels, frames, prefabs). It does plainly what the scripts rely on: a scene of objects, messages
// called by name, coroutines, fixed 0.1 s frames, level loads, saved preferences, input set by the
// host, and simple trigger and ray physics. Sounds and logs are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal static List<Object> doomed = new List<Object>();

		/// <summary>Takes effect at the end of the frame, or before Start when made during a load.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		/// <summary>
		/// Here the rotation is ignored, and only the prefab's own components are copied,
		/// shallowly, so reference fields are shared and child objects are not copied; Unity
		/// applies the rotation and copies the whole hierarchy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var prefab = (GameObject)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			foreach (var component in prefab.components.Skip(1))
				copy.Attach(component.Clone());
			copy.transform.position = position;
			Engine.Send(copy, "Awake");
			return copy;
		}

		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			if (inScene)
				Engine.scene.Add(this);
		}

		internal bool live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.live);

		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		public static GameObject Find(string name) => Engine.Live.FirstOrDefault(o => o.name == name);

		/// <summary>
		/// A tag that is not defined gives null in this stub; Unity throws for a tag missing from
		/// the project's tag list.
		/// </summary>
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live.Where(o => o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.GetComponent<Camera>();
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.GetComponent<GUIText>();

		/// <summary>This object's component first, then its children's.</summary>
		public Component GetComponentInChildren(Type type) =>
			gameObject.components.FirstOrDefault(type.IsInstanceOfType)
			?? transform.children.Select(child => child.GetComponentInChildren(type)).FirstOrDefault(c => c != null);

		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		Vector3 place;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localEulerAngles;
		public Vector3 forward = new Vector3(0, 0, 1);

		/// <summary>Moving an object moves its children with it.</summary>
		public Vector3 position
		{
			get => place;
			set
			{
				foreach (var child in children)
					child.position += value - place;
				place = value;
			}
		}

		public Transform parent
		{
			get => up;
			set
			{
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs at once up to the first yield.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's side: levels, frames and prefabs.</summary>
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(string name, Action build)> levels;
		internal static int? pendingLevel;
		static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		public static IEnumerable<GameObject> Live => scene.Where(o => o.live);

		/// <summary>A prefab is kept outside the scene until Instantiate copies it.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, false);

		/// <summary>Forgets the last game, registers the ordered levels and opens the first.</summary>
		public static void Start(params (string name, Action build)[] levelList)
		{
			scene.Clear();
			routines.Clear();
			Physics.touching.Clear();
			Object.doomed.Clear();
			pendingLevel = null;
			Time.frame = 0;
			Input.Clear();
			levels = levelList.ToList();
			Load(0, false);
		}

		public static void Frame()
		{
			Time.frame++;
			foreach (var behaviour in Behaviours().Where(b => !b.started).ToList())
			{
				behaviour.started = true;
				Send(behaviour, "Main");
				Send(behaviour, "Start");
			}
			Physics.Step();
			Broadcast("Update");
			foreach (var entry in routines.ToList())
			{
				if (entry.owner.destroyed || entry.owner.gameObject.destroyed)
					routines.Remove(entry);
				else if (entry.due <= Time.time + 0.001f)
				{
					routines.Remove(entry);
					Resume(entry.owner, entry.routine);
				}
			}
			Broadcast("LateUpdate");
			Flush();
			if (pendingLevel is int level)
			{
				pendingLevel = null;
				Load(level, true);
			}
			Input.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours() => Live.SelectMany(o => o.components.OfType<MonoBehaviour>());

		static void Broadcast(string message)
		{
			foreach (var behaviour in Behaviours().Where(b => b.started).ToList())
				if (behaviour.gameObject.live)
					Send(behaviour, message);
		}

		internal static void Send(GameObject target, string message, params object[] args)
		{
			foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, args);
		}

		/// <summary>Calls the message by name; one that returns IEnumerator runs as a coroutine.</summary>
		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				if (method?.Invoke(behaviour, args) is IEnumerator routine)
					behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
					routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		static void Flush()
		{
			foreach (var obj in Object.doomed.ToList())
			{
				if (obj is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
				else
					Remove((GameObject)obj);
			}
			Object.doomed.Clear();
		}

		static void Remove(GameObject obj)
		{
			obj.destroyed = true;
			scene.Remove(obj);
			obj.transform.parent = null;
			foreach (var child in obj.transform.children.ToList())
				Remove(child.gameObject);
		}

		static void Load(int index, bool message)
		{
			foreach (var root in scene.Where(o => o.transform.parent == null && !o.kept).ToList())
				Remove(root);
			Application.loadedLevel = index;
			Time.levelStart = Time.frame;
			var before = scene.ToList();
			levels[index].build();
			foreach (var made in scene.Except(before).ToList())
				Send(made, "Awake");
			Flush();
			if (message)
				foreach (var obj in Live.ToList())
					Send(obj, "OnLevelWasLoaded", index);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName => Engine.levels[loadedLevel].name;
		public static int levelCount => Engine.levels.Count;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.pendingLevel = index;

		public static void LoadLevel(string name) => LoadLevel(Engine.levels.FindIndex(level => level.name == name));
	}

	public static class Time
	{
		internal static int frame, levelStart;
		public static float time => frame * 0.1f;
		public static float timeSinceLevelLoad => (frame - levelStart) * 0.1f;
	}

	/// <summary>Saved as key=value lines in the file at path, which the next run reads.</summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path
		{
			get => file;
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static void DeleteAll() => Values.Clear();

		/// <summary>
		/// Nothing reaches the file until Save is called; Unity also saves preferences on its own
		/// when the application quits.
		/// </summary>
		public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
	}

	/// <summary>Set by the host for one frame; the mouse position stays.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static HashSet<string> buttons = new HashSet<string>(), keys = new HashSet<string>();
		public static bool mouseDown, mouseUp;

		public static bool GetButton(string name) => buttons.Contains(name);
		public static bool GetKeyDown(string name) => keys.Contains(name);
		/// <summary>
		/// True only on the frame the button goes down, unlike Unity, where it stays true on every
		/// frame the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		internal static void Clear()
		{
			buttons.Clear();
			keys.Clear();
			mouseDown = mouseUp = false;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	/// <summary>Colliders are balls one unit across; rigidbodies have a mass of 1.</summary>
	public static class Physics
	{
		internal static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

		/// <summary>The nearest active collider on the ray, never one that the ray starts in.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default;
			foreach (var obj in Engine.Live.Where(o => o.collider != null))
			{
				var to = obj.transform.position - ray.origin;
				float along = Vector3.Dot(to, ray.direction);
				if (to.magnitude > 0.5f && along > 0 && along <= distance && Vector3.Dot(to, to) - along * along <= 0.25f)
				{
					distance = along;
					hit.transform = obj.transform;
				}
			}
			return hit.transform != null;
		}

		/// <summary>Moves each rigidbody by its velocity, then sends OnTriggerEnter to both of two
		/// colliders that start touching.</summary>
		internal static void Step()
		{
			// Velocity is added whole each frame, not scaled by the time step as Unity does.
			foreach (var body in Engine.Live.Select(o => o.rigidbody).Where(b => b != null))
				body.transform.position += body.velocity;
			var colliders = Engine.Live.Where(o => o.collider != null).ToList();
			var now = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var pair = (colliders[i], colliders[j]);
					if ((pair.Item1.transform.position - pair.Item2.transform.position).magnitude > 1)
						continue;
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					// Any two colliders within one unit trigger here, with no rigidbody or trigger
					// flag needed, unlike Unity.
					Engine.Send(pair.Item1, "OnTriggerEnter", pair.Item2.collider);
					Engine.Send(pair.Item2, "OnTriggerEnter", pair.Item1.collider);
				}
			touching = now;
		}
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force) => velocity += force * 0.02f;
	}

	public class Camera : Component
	{
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Fixed at 640 by 480 here; Unity reports the camera's real pixel size.
		/// </summary>
		public int pixelWidth => 640;
		public int pixelHeight => 480;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public static Camera mainCamera => main;

		/// <summary>Casts from the camera the way it faces.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUITexture : Component
	{
		public bool enabled = true;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture2D texture;
		public Rect pixelInset;

		/// <summary>
		/// Only pixelInset is tested; the camera argument and the object's position are ignored,
		/// while Unity also places the rectangle by the transform and the camera.
		/// </summary>
		public bool HitTest(Vector3 screenPosition, Camera camera) =>
			screenPosition.x >= pixelInset.x && screenPosition.x < pixelInset.x + pixelInset.width
			&& screenPosition.y >= pixelInset.y && screenPosition.y < pixelInset.y + pixelInset.height;
	}

	public class GUIText : Component
	{
		public string text = "";
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	/// <summary>Prints each clip as the speaker would play it.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		bool playing;
		float playingUntil;

		/// <summary>The clip that Play() starts keeps playing; each one-shot sound lasts half a second.</summary>
		public bool isPlaying => playing || Time.time < playingUntil;

		public void PlayOneShot(AudioClip sound)
		{
			Console.WriteLine("[sound] " + sound?.name);
			playingUntil = Time.time + 0.5f;
		}

		public void Play()
		{
			playing = true;
			PlayOneShot(clip);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class Texture2D : Object
	{
		public Texture2D(string name) { this.name = name; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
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

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		/// <summary>
		/// A zero vector gives NaN components here, whereas Unity returns a zero vector when the
		/// length is too small.
		/// </summary>
		public Vector3 normalized => this * (1 / magnitude);
		public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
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

		public static bool operator ==(Color left, Color right) => left.Equals(right);
		public static bool operator !=(Color left, Color right) => !left.Equals(right);
		public override bool Equals(object other) => other is Color c && (c.r, c.g, c.b, c.a) == (r, g, b, a);
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
		public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
	}
}
