// A stand-in for the Unity engine: its objects, components and scene hierarchy, only what the
// game's scripts and the start call. It is not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static Object Instantiate(Object original)
		{
			GameObject clone = ((GameObject)original).Clone();
			clone.name += "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			return clone;
		}

		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Collider2D collider2D => GetComponent<Collider2D>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.Prepend(transform).OfType<T>().ToArray();

		/// <summary>
		/// A Transform added this way replaces the object's own, which must not have a parent or children yet.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is Transform t)
				transform = t;
			else
				components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the method on every enabled MonoBehaviour of this object that has it, as a UI button does.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				if (behaviour.enabled)
					Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
		}

		internal GameObject Clone()
		{
			GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			clone.transform.position = transform.position;
			clone.transform.eulerAngles = transform.eulerAngles;
			clone.transform.localScale = transform.localScale;
			foreach (Component component in components)
				clone.components.Add(component.Copy(clone));
			foreach (Transform child in transform.children)
				child.gameObject.Clone().transform.parent = clone.transform;
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Copy(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	/// <summary>
	/// Position is kept in world space; a parent only groups its children.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform FindChild(string name) => children.Find(t => t.name == name);

		public Transform GetChild(int index) => children[index];

		public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>
	/// A box of width by height, scaled by localScale and centred on the position; it only reports trigger contacts.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public float width = 1, height = 1;

		internal bool Overlaps(Collider2D other) =>
			Mathf.Abs(transform.position.x - other.transform.position.x) * 2 < width * transform.localScale.x + other.width * other.transform.localScale.x &&
			Mathf.Abs(transform.position.y - other.transform.position.y) * 2 < height * transform.localScale.y + other.height * other.transform.localScale.y;
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		public Rect rect;
	}

	/// <summary>
	/// Plays no sound: it records the game time at which it starts playing, NaN until it is played.
	/// </summary>
	public class AudioSource : Component
	{
		public float startTime = float.NaN;

		public void Play() => PlayDelayed(0);

		public void PlayDelayed(float delay) => startTime = Time.time + delay;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
