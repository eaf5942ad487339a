// A plain stand-in for the Unity engine, written for this project and not Unity's code: only the
// members that the game scripts call, with Unity 4 names, plus Engine, a frame loop that plays the
// engine's part for the example host and the tests. Physics is not simulated and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		public override string ToString() => name;

		// Copies a GameObject and its components; objects the components refer to stay shared.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in source.components.Where(c => !(c is Transform))) {
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(string methodName) {
			var job = new Engine.Job { owner = this, routine = (IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null) };
			Engine.jobs.Add(job);
			Engine.Step(job);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.jobs.Add(new Engine.Job { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A message that no component has is ignored here, unlike Unity, which by default logs an
		/// error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (var component in components.ToList()) {
				var method = component.GetType().GetMethod(methodName, Engine.Any);
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.active && o.tag == tag);
	}

	// There is no hierarchy, so local and world angles are the same.
	public class Transform : Component {
		public Vector3 position, localEulerAngles;
		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Quaternion rotation { get => new Quaternion { eulerAngles = localEulerAngles }; set => localEulerAngles = value.eulerAngles; }
		/// <summary>
		/// Adds the angles to the Euler angles, unlike Unity, which composes the rotation, so the
		/// results differ once more than one axis turns.
		/// </summary>
		public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	// An axis-aligned box centred on its object.
	public class BoxCollider : Collider {
		public Vector3 size;
	}

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, rpm;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		// The nearest box of an active object that the ray (a unit direction) enters within
		// maxDistance; a box that holds the origin is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (var box in Engine.objects.Where(o => o.active).SelectMany(o => o.components).OfType<BoxCollider>()) {
				Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
				float near = float.MinValue, far = float.MaxValue;
				Slab(origin.x, direction.x, min.x, max.x, ref near, ref far);
				Slab(origin.y, direction.y, min.y, max.y, ref near, ref far);
				Slab(origin.z, direction.z, min.z, max.z, ref near, ref far);
				if (near > 0 && near <= far && near <= maxDistance && (!found || near < hitInfo.distance)) {
					hitInfo.distance = near;
					found = true;
				}
			}
			return found;
		}

		static void Slab(float origin, float direction, float min, float max, ref float near, ref float far) {
			if (direction == 0) {
				if (origin < min || origin > max) far = -1;
				return;
			}
			float a = (min - origin) / direction, b = (max - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	// Holds its rotation as Euler angles.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
	}

	// The x and y scale only; the scripts neither move nor rotate the GUI.
	public struct Matrix4x4 {
		public float m00, m11;
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1 };
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { m00 = s.x, m11 = s.y };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
		public static float LerpAngle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, time;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) => key == Engine.key;
	}

	// Kept in memory for the run; a key read as the other type gives the default.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var value) && value is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen {
		public static int width = 1280, height = 800;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class GUIStyle { }

	// Records what is drawn in Engine.drawn; a button answers the frame's click.
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add($"Label {position} {text}");
		public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add($"Texture {position}");
		public static bool Button(Rect position, string text, GUIStyle style) {
			Engine.drawn.Add($"Button {position}");
			return Engine.click is Vector2 click && position.Contains(new Vector2(click.x / matrix.m00, click.y / matrix.m11));
		}
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static void LoadLevel(int index) => Engine.level = index;
		public static void LoadLevel(string name) => Engine.level = name;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// For the host and the tests only: the scene, the input of the next frame, and the frame loop.
	public static class Engine {
		internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		public static KeyCode key;
		// A screen point from the top left.
		public static Vector2? click;
		// Builds the level that Application.LoadLevel asks for, an int index or a string name.
		public static Action<object> loader;
		internal static object level;
		internal static List<Job> jobs = new List<Job>();
		static readonly HashSet<MonoBehaviour> awoke = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

		// An InvokeRepeating call (method) or a coroutine (routine), due at the scaled time at.
		internal class Job {
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float at, rate;
		}

		public static void Clear() {
			objects.Clear();
			jobs.Clear();
			awoke.Clear();
			started.Clear();
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			// Awake runs at the start of the first frame in which the object is active, unlike
			// Unity, which calls it when the object is loaded or instantiated.
			foreach (var b in behaviours.Where(awoke.Add).ToList()) Call(b, "Awake");
			foreach (var b in behaviours.Where(started.Add).ToList()) Call(b, "Start");
			foreach (var b in behaviours) Call(b, "Update");
			foreach (var job in Due(false)) {
				Call(job.owner, job.method);
				job.at += job.rate;
			}
			foreach (var job in Due(true)) Step(job);
			foreach (var b in behaviours) Call(b, "LateUpdate");
			drawn.Clear();
			// OnGUI runs once per frame here, unlike Unity, which calls it for each GUI event;
			// GUI.matrix goes back to identity before each behaviour.
			foreach (var b in behaviours) {
				GUI.matrix = Matrix4x4.identity;
				Call(b, "OnGUI");
			}
			key = KeyCode.None;
			click = null;
			if (level != null) {
				var next = level;
				level = null;
				loader?.Invoke(next);
			}
		}

		static List<Job> Due(bool routines) =>
			jobs.Where(j => (j.routine != null) == routines && j.at <= Time.time && j.owner.gameObject.active && objects.Contains(j.owner.gameObject)).ToList();

		/// <summary>
		/// A routine that yields anything but WaitForSeconds is due at once, so one started in
		/// Awake, Start or Update steps again in the same frame, unlike Unity, which resumes it the
		/// next frame.
		/// </summary>
		internal static void Step(Job job) {
			if (!job.routine.MoveNext())
				jobs.Remove(job);
			else
				job.at = Time.time + (job.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, Engine.Any)?.Invoke(behaviour, null);
	}
}
