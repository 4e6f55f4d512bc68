// Stand-in for the Unity engine: not the engine, only the members the scripts call, doing the plain work
// they expect, plus the engine's own part (Engine: the frame loop and scene loads) for the start and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null tests false here, while Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) => o is object;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
	}

	public class GameObject : Object
	{
		public string tag;

		public bool activeSelf = true;

		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		/// <summary>
		/// Searches only this object, not also its children as Unity does.
		/// </summary>
		public Component GetComponentInChildren(Type type) => GetComponent(type);

		public void SendMessage(string methodName, object value = null)
		{
			if (components.OfType<MonoBehaviour>().Count(b => Engine.Call(b, methodName, value)) == 0)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

		/// <summary>
		/// A tag that no object carries gives null here, while Unity throws when the tag is not
		/// defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);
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

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	}

	public class Transform : Component
	{
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}

	public class RectTransform : Transform
	{
	}

	public class Collision
	{
		public GameObject gameObject;

		public Vector3 impactForceSum;
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public bool GetBool(string name) => bools.GetValueOrDefault(name);

		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioSource : Behaviour
	{
		public bool loop;

		public bool isPlaying;

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	public class HideInInspector : Attribute
	{
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, unlike Unity, which saves them between
		/// runs.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) => ints.GetValueOrDefault(key);

		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float time;

		/// <summary>
		/// Fixed at 0.02 seconds a frame, scaled by timeScale, where Unity measures the real frame
		/// time.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Application
	{
		public static string loadedLevelName;

		internal static string requested;

		public static void LoadLevel(string name) => requested = name;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Handheld
	{
		/// <summary>
		/// Prints a line instead of vibrating a device.
		/// </summary>
		public static void Vibrate() => Console.WriteLine("Handheld: vibrated");
	}

	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();

		internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

		private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Load(string name)
		{
			objects.Clear();
			invokes.Clear();
			started.Clear();
			Application.requested = null;
			Application.loadedLevelName = name;
			scenes.GetValueOrDefault(name)?.Invoke();
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours().Where(started.Add))
			{
				Call(b, "Start");
			}
			Time.time += Time.deltaTime;
			foreach (var due in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(due);
				Call(due.target, due.method);
			}
			if (Time.timeScale > 0f)
			{
				Behaviours().ForEach(b => Call(b, "FixedUpdate"));
			}
			Behaviours().ForEach(b => Call(b, "Update"));
			if (Application.requested != null)
			{
				Load(Application.requested);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
			{
				Frame();
			}
		}

		private static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		internal static bool Call(MonoBehaviour target, string name, object value = null)
		{
			MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			return method != null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
