// Stand-in for UnityEngine's GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;	// DontDestroyOnLoad
		internal bool m_asset;		// a prefab: no callbacks, not found, copied by Instantiate
		internal Transform m_transform;	// a RectTransform may take its place
		string m_tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is stored as the tag here; Unity logs an error for a tag not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return !IsAsset;
			}
		}

		internal bool IsAsset { get { return m_transform.root.gameObject.m_asset; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Host.Refresh(this);
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			Host.Register(c);
		}

		// Components

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new Type[] { r.m_Type0, r.m_Type1 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Refresh(c);
			return c;
		}

		// A RectTransform (a Transform subclass) takes the place of the Transform, keeping its values and hierarchy.
		Transform ReplaceTransform(Type type)
		{
			if (type.IsInstanceOfType(m_transform)) return m_transform;
			Transform old = m_transform, t = (Transform)Activator.CreateInstance(type, true);
			t.m_gameObject = this;
			old.MoveTo(t);
			m_components[m_components.IndexOf(old)] = t;
			m_transform = t;
			Host.Replace(old, t);
			return t;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			return found.ToArray();
		}

		public T[] GetComponents<T>() { return Typed<T>(GetComponents(typeof(T))); }

		// Children: this object first, then depth-first; inactive ones only when asked for.
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_transform.m_children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Typed<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in m_transform.m_children)
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		static T[] Typed<T>(Component[] all)
		{
			T[] typed = new T[all.Length];
			for (int i = 0; i < all.Length; i++) typed[i] = (T)(object)all[i];
			return typed;
		}

		// Messages: every method of that name (0 or 1 parameter) on every script of the object.

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Host.Message calls every MonoBehaviour of the object that is not destroyed, whether
			// or not the object is active; Unity's SendMessage does not deliver to inactive
			// objects.
			if (!Host.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_transform; t != null; t = t.parent)
				received |= Host.Message(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Find functions: active objects only.

		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Host.objects)
					if (go.name == name && !go.m_destroyed && go.activeInHierarchy) return go;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Host.objects)
			{
				if (go.name != parts[0] || go.m_destroyed || (fromRoot && go.transform.parent != null)) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag no object has just gives an empty array here; Unity throws a UnityException
			// when the tag is not defined in the project.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.objects)
				if (go.m_tag == tag && !go.m_destroyed && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
