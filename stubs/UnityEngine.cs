// Stand-in for the Unity engine (Unity 4 API), not the engine: only what the scripts in src/ call, and
// PlayerLoop, which runs their frames as the engine would. Nothing is drawn, played or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Only a null reference is false here, unlike Unity, where a destroyed object also tests
		/// false.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		private List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour) PlayerLoop.behaviours.Add(component as MonoBehaviour);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			return live.Find(o => o.name == name);
		}

		public void SendMessage(string method, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(method, PlayerLoop.Any) : null;
				if (m == null) continue;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
				received = true;
			}
			if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public void SendMessage(string method, object value = null)
		{
			gameObject.SendMessage(method, value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(string method)
		{
			PlayerLoop.Resume((IEnumerator)GetType().GetMethod(method, PlayerLoop.Any).Invoke(this, null));
		}
	}

	/// <summary>The engine's part: runs the frames of the scripts, with their coroutines.</summary>
	public static class PlayerLoop
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<KeyValuePair<IEnumerator, float>> waiting = new List<KeyValuePair<IEnumerator, float>>();
		private static float now;

		internal static void Resume(IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			waiting.Add(new KeyValuePair<IEnumerator, float>(routine, now + (wait == null ? 0 : wait.seconds)));
		}

		/// <summary>One frame of deltaTime seconds, in which the given keys were pressed.</summary>
		public static void Frame(float deltaTime, params KeyCode[] keys)
		{
			now += deltaTime;
			Time.deltaTime = deltaTime;
			Input.keys = keys;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.enabled) Call(b, "Update");
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.enabled) Call(b, "LateUpdate");
			foreach (KeyValuePair<IEnumerator, float> w in waiting.ToArray())
			{
				// Coroutines resume after LateUpdate here, while Unity resumes a WaitForSeconds
				// after Update and before LateUpdate. A routine started during this frame with no
				// wait also runs on within the same frame, while Unity runs a null yield on in the
				// next frame.
				if (w.Value <= now) { waiting.Remove(w); Resume(w.Key); }
			}
		}

		/// <summary>Clears the objects, coroutines, time, keys, prefs and level asked for.</summary>
		public static void Reset()
		{
			GameObject.live.Clear();
			behaviours.Clear();
			waiting.Clear();
			now = 0;
			Time.deltaTime = 0;
			Input.keys = new KeyCode[0];
			PlayerPrefs.ints.Clear();
			Application.levelAsked = null;
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, Any);
			if (m != null) m.Invoke(b, null);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			// Setting null throws here, unlike Unity, where null detaches the transform. A new
			// parent does not remove the child from its old parent's list.
			set { parentTransform = value; value.children.Add(this); }
		}

		public int childCount { get { return children.Count; } }

		public Transform FindChild(string name)
		{
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode { LeftControl, RightControl }

	public static class Input
	{
		internal static KeyCode[] keys = new KeyCode[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return Array.IndexOf(keys, key) >= 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Application
	{
		/// <summary>The last level asked for; scenes are not loaded here.</summary>
		public static string levelAsked;

		public static void LoadLevel(string name)
		{
			levelAsked = name;
			Debug.Log("LoadLevel " + name);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public enum WrapMode { ClampForever }

	public class Animation : Component
	{
		public WrapMode wrapMode;
		/// <summary>The clip now playing, null when stopped.</summary>
		public string playing;

		public void CrossFade(string clip) { playing = clip; }
		public void Stop() { playing = null; }
	}

	public class Camera : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Collider : Component { }
}
