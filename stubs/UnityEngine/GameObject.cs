// Stand-in for the Unity engine: GameObject, with Unity 3's per-object active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, inScene, lenient;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		// The built-in parts that a placeholder or prefab instance has whenever the code asks for them.
		static readonly HashSet<Type> builtins = new HashSet<Type> { typeof(Renderer), typeof(Animation), typeof(AudioSource), typeof(Camera), typeof(TextMesh), typeof(ParticleEmitter) };

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool enter)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (enter) Enter();
		}

		// Puts this hierarchy into the scene and wakes its active objects.
		internal void Enter()
		{
			foreach (GameObject g in Hierarchy()) { g.inScene = true; Engine.objects.Add(g); }
			foreach (GameObject g in Hierarchy()) if (g.activeSelf) g.Wake();
		}

		internal void Wake() { foreach (Component c in components.ToArray()) if (c is MonoBehaviour) ((MonoBehaviour)c).DoAwake(); }

		internal List<GameObject> Hierarchy()
		{
			var all = new List<GameObject> { this };
			for (int i = 0; i < all.Count; i++) foreach (Transform t in all[i].transform.children) all.Add(t.gameObject);
			return all;
		}

		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; if (value && inScene) Wake(); }
		}
		public void SetActiveRecursively(bool value) { foreach (GameObject g in Hierarchy()) g.active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (type == typeof(Rigidbody) || c is Collider) Physics.Register(c);
			if (inScene && activeSelf && c is MonoBehaviour) ((MonoBehaviour)c).DoAwake();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			// A lenient object gets a missing built-in part added on request, whereas Unity's
			// GetComponent returns null when the object has no such component.
			return lenient && builtins.Contains(type) ? AddComponent(type) : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			foreach (GameObject g in Hierarchy())
				if (includeInactive || g.activeSelf)
					foreach (Component c in g.components) if (c is T && !c.destroyed) found.Add((T)c);
			return found.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// By name among the active objects of the scene, or by a path from a root object.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.activeSelf || g.destroyed || g.name != parts[0] || (parts.Length > 1 && g.transform.parent != null)) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
				if (t != null && t.gameObject.activeSelf) return t.gameObject;
			}
			return null;
		}
	}
}
