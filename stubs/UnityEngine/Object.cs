// Stand-in for the Unity engine: objects, game objects, components and transforms, written from
// what the game's scripts call. It is not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() => id;

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o)
		{
			if (o != null)
				Engine.doomed.Add(o);
		}

		/// <summary>
		/// Here only a GameObject can be cloned and the rotation is ignored; Unity also accepts a
		/// component, cloning its GameObject, and applies the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone((GameObject)original, position);

		/// <summary>
		/// Only a GameObject can be kept here; Unity also accepts a component and keeps its
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, inScene = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public AudioSource audio => GetComponent<AudioSource>();

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			List<Behaviour> before = Engine.Active(this);
			activeSelf = value;
			List<Behaviour> after = Engine.Active(this);
			foreach (Behaviour b in before)
				if (!after.Contains(b) && b.enabled)
					Engine.Call(b, "OnDisable");
			foreach (Behaviour b in after)
				if (!before.Contains(b))
					Engine.Wake(b);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		/// <summary>Null lists and serializable fields are filled as the engine's serializer would, then Awake and OnEnable run.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			Engine.Fill(c);
			components.Add(c);
			Engine.components.Add(c);
			if (c is Behaviour b && activeInHierarchy)
				Engine.Wake(b);
			return c;
		}

		public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.inScene && !o.destroyed && o.tag == tag && o.activeInHierarchy);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Calls the method, public or private, on every enabled script of an active object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour b && b.enabled && !b.destroyed)
					received |= Engine.Call(b, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Camera camera => GetComponent<Camera>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public void SendMessage(string methodName) => gameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
	}

	public class Behaviour : Component
	{
		internal bool on = true, awoken, started;

		/// <summary>A disabled component gets no Update or OnGUI.</summary>
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (gameObject.activeInHierarchy)
				{
					if (value)
						Engine.Wake(this);
					else
						Engine.Call(this, "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>Position is world: the parent's world position plus the local one; parent rotation and scale are ignored.</summary>
	public class Transform : Component, IEnumerable<Transform>
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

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

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Transform FindChild(string name) => children.Find(c => c.name == name);

		/// <summary>
		/// Adds to localPosition without the object's rotation; by default, Unity's Translate moves
		/// in the object's own rotated space.
		/// </summary>
		public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);

		public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);

		public IEnumerator<Transform> GetEnumerator() => new List<Transform>(children).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
