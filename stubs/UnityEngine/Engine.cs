// A stand-in for the Unity engine: its player loop, scenes, time, input, log and the plain value
// types, only what the game's scripts and the start call. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: the scenes in build order, the objects of the loaded scene and one frame of the player loop.
	/// </summary>
	public static class Engine
	{
		public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		public static List<GameObject> objects = new List<GameObject>();
		public static int frame;
		internal static int nextLevel = -1;
		internal static List<GameObject> doomed = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, int frame, float time)> coroutines = new List<(MonoBehaviour owner, IEnumerator routine, int frame, float time)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Forgets every object, kept ones too, resets time and input, and loads the named scene.
		/// </summary>
		public static void Start(string scene)
		{
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			contacts.Clear();
			Input.axes.Clear();
			Time.time = frame = 0;
			Time.timeScale = 1;
			Application.LoadLevel(scene);
			Load();
		}

		/// <summary>
		/// Takes an object and its children out of the scene, to be cloned by Instantiate.
		/// </summary>
		public static void Prefab(GameObject prefab) => Remove(prefab, false);

		public static void Frame()
		{
			Wake(true);
			if (Time.timeScale > 0)
			{
				Send("FixedUpdate");
				Triggers();
			}
			Send("Update");
			foreach (var coroutine in coroutines.ToArray())
				if (coroutine.frame <= frame && coroutine.time <= Time.time && coroutines.Remove(coroutine) && coroutine.owner.gameObject)
					Resume(coroutine.owner, coroutine.routine);
			foreach (GameObject gameObject in doomed)
				Remove(gameObject, true);
			doomed.Clear();
			if (nextLevel >= 0)
				Load();
			Time.time += Time.deltaTime;
			frame++;
		}

		internal static void Call(MonoBehaviour behaviour, string message, params object[] args) =>
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);

		/// <summary>
		/// Runs the coroutine to its next yield, then waits for the next frame or for a WaitForSeconds in game time.
		/// </summary>
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((owner, routine, frame + 1, routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0));
		}

		/// <summary>
		/// Awake comes once, when the scene loads or the object is first active at a frame; Start
		/// comes once at the frame, before the behaviour's first update.
		/// </summary>
		static void Wake(bool start)
		{
			foreach (MonoBehaviour behaviour in Behaviours<MonoBehaviour>())
			{
				if (!behaviour.awake)
				{
					behaviour.awake = true;
					Call(behaviour, "Awake");
				}
				if (start && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
		}

		static IEnumerable<T> Behaviours<T>() where T : Behaviour
		{
			for (int i = 0; i < objects.Count; i++)
				if (objects[i].activeInHierarchy)
					foreach (T behaviour in objects[i].GetComponents<T>())
						if (behaviour.enabled)
							yield return behaviour;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours<MonoBehaviour>())
				if (behaviour.started)
					Call(behaviour, message);
		}

		static void Triggers()
		{
			List<Collider2D> colliders = Behaviours<Collider2D>().ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && a.Overlaps(b) && touching.Add((a, b)) && !contacts.Contains((a, b)))
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
				}
			contacts = touching;
		}

		static void Remove(GameObject gameObject, bool destroy)
		{
			gameObject.destroyed = destroy;
			objects.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children)
				Remove(child.gameObject, destroy);
		}

		static void Load()
		{
			foreach (GameObject gameObject in objects.ToArray())
				if (gameObject.transform.parent == null && !gameObject.kept)
					Remove(gameObject, true);
			Application.loadedLevel = nextLevel;
			nextLevel = -1;
			scenes[Application.loadedLevel].build();
			Wake(false);
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index) => Engine.nextLevel = index;

		public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
	}

	public static class Time
	{
		public static float time, timeScale = 1;

		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random
	{
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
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

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Rect
	{
		public float width, height;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	public class SerializeField : Attribute { }

	public class ExecuteInEditMode : Attribute { }
}
