// Stand-in for the Unity engine: the scene and the frame loop that the engine runs, with the few
// calls a host drives it by (build a level, step a frame, set input, read what was drawn).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One recorded GUI draw: kind, texture name or text, rect, colour, font size, rotation.</summary>
	public class Draw
	{
		public string kind, text;
		public Rect rect;
		public Color color;
		public int fontSize;
		public float angle;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loadPending;
		static Event key;

		/// <summary>Builds the level; Application.LoadLevel calls it again after clearing the scene.</summary>
		public static Action levelBuilder;

		/// <summary>What OnGUI drew in the last frame, in order.</summary>
		public static readonly List<Draw> draws = new List<Draw>();

		/// <summary>Objects in the scene that are not destroyed, in creation order.</summary>
		public static IEnumerable<GameObject> Scene => objects.FindAll(o => o.inScene && !o.destroyed);

		/// <summary>Empties the scene, the saved prefs, the clock and the input.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects)
				Mark(o);
			objects.Clear();
			components.Clear();
			doomed.Clear();
			resources.Clear();
			draws.Clear();
			loadPending = false;
			key = null;
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Input.held = Input.down = Input.up = false;
			Screen.width = 1024;
			Screen.height = 768;
			GUI.focused = "";
		}

		/// <summary>Takes the tree out of the scene: it neither updates nor draws until instantiated.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject o in Tree(go))
				o.inScene = false;
		}

		public static void AddResource(string name, Object asset) => resources[name] = asset;

		public static void Press()
		{
			Input.held = Input.down = true;
		}

		public static void Release()
		{
			Input.held = false;
			Input.up = true;
		}

		/// <summary>A key press seen by the next frame's OnGUI.</summary>
		public static void Key(KeyCode keyCode, char character) => key = new Event { type = EventType.KeyDown, keyCode = keyCode, character = character };

		/// <summary>
		/// One frame of 0.02 s real time: Start for new scripts, Update, plain body motion, OnGUI,
		/// then pending destroys and a pending level load.
		/// </summary>
		public static void Step()
		{
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live())
			{
				if (!b.started && IsLive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in Live())
				if (b.started && IsLive(b))
					Call(b, "Update");
			foreach (Component c in components)
			{
				if (c is Rigidbody2D body && !body.isKinematic && !body.destroyed && body.gameObject.inScene && body.gameObject.activeInHierarchy)
					body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * Time.deltaTime;
			}
			draws.Clear();
			Event.current = key ?? new Event { type = EventType.Repaint };
			foreach (Behaviour b in Live())
			{
				if (!IsLive(b))
					continue;
				GUI.color = GUI.contentColor = Color.white;
				GUI.depth = 0;
				GUI.rotation = 0;
				Call(b, "OnGUI");
			}
			key = null;
			Input.down = Input.up = false;
			foreach (Object o in doomed.ToArray())
				if (o is GameObject g && !g.destroyed)
					Kill(g);
			doomed.Clear();
			if (loadPending)
			{
				loadPending = false;
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && !g.kept && !g.destroyed)
						Kill(g);
				levelBuilder();
			}
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (Component c in components)
				if (c is Behaviour b && IsLive(b))
					list.Add(b);
			return list;
		}

		static bool IsLive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children)
					list.Add(child.gameObject);
			return list;
		}

		/// <summary>The scripts in the tree whose objects are active in the hierarchy.</summary>
		internal static List<Behaviour> Active(GameObject root)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject o in Tree(root))
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is Behaviour b && !b.destroyed)
							list.Add(b);
			return list;
		}

		/// <summary>Awake the first time, then OnEnable if enabled.</summary>
		internal static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled)
				Call(b, "OnEnable");
		}

		static void Kill(GameObject g)
		{
			foreach (Behaviour b in Active(g))
				if (b.enabled && g.inScene)
					Call(b, "OnDisable");
			Mark(g);
			g.transform.parent = null;
		}

		static void Mark(GameObject g)
		{
			foreach (GameObject o in Tree(g))
			{
				o.destroyed = true;
				foreach (Component c in o.components)
					c.destroyed = true;
			}
		}

		/// <summary>Calls a method by name: one without parameters, or one whose parameter takes the value.</summary>
		internal static bool Call(Behaviour b, string name, object value = null)
		{
			(Type, string) id = (b.GetType(), name);
			if (value != null || !messages.TryGetValue(id, out MethodInfo method))
			{
				method = Array.Find(b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == name
					&& (m.GetParameters().Length == 0 || (m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))));
				if (value == null)
					messages[id] = method;
			}
			method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
			return method != null;
		}

		/// <summary>Null lists and serializable fields of a new component get fresh values, as a scene's components do.</summary>
		internal static void Fill(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
				if (f.GetValue(c) == null && (list || (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>
		/// Clones the whole tree with its components; fields that point at objects or components
		/// inside the original tree, alone or in arrays, point at the clone's counterparts.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3 position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(original, null, map);
			root.name += "(Clone)";
			root.transform.position = position;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component c) || c is Transform)
					continue;
				for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object o && map.ContainsKey(o))
							value = map[o];
						if (value is Object[] array)
						{
							Object[] copy = (Object[])array.Clone();
							for (int i = 0; i < copy.Length; i++)
								if (copy[i] is Object e && map.ContainsKey(e))
									copy[i] = map[e];
							value = copy;
						}
						f.SetValue(pair.Value, value);
					}
				}
				if (c is Behaviour b)
					((Behaviour)pair.Value).on = b.on;
			}
			foreach (Behaviour b in Active(root))
				Wake(b);
			return root;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.eulerAngles = original.transform.eulerAngles;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}
	}
}
