// Stand-in for UnityEngine's Object: names, lifetime, Instantiate, Destroy and the Find functions
// (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		string m_name = "";
		internal bool m_destroyed;		// destroyed: compares equal to null from now on
		internal bool m_destroyPending;	// Destroy was called; happens at the end of the frame

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return this == o as Object && (o is Object || o == null); }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Lifetime

		public static void Destroy(Object o) { Destroy(o, 0f); }

		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			Host.QueueDestroy(o, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			// The flag is set on any GameObject here, even a child, while Unity honours
			// DontDestroyOnLoad only for root GameObjects and their components.
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go != null) go.m_keepOnLoad = true;
		}

		// Find functions: live objects on active GameObjects only.

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			// An array of the asked type, as Unity makes it, so "FindObjectsOfType(t) as T[]" works.
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] typed = new T[all.Length];
			Array.Copy(all, typed, all.Length);
			return typed;
		}

		// Instantiate: a copy of a GameObject hierarchy (of a component: of its GameObject), with its
		// components and their serialized fields; references into the original hierarchy point into the copy.

		public static Object Instantiate(Object original)
		{
			Transform t = original is GameObject ? ((GameObject)original).transform : original is Component ? ((Component)original).transform : null;
			return t == null ? CloneAsset(original) : Instantiate(original, t.position, t.rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Host.Build(delegate
			{
				copy = CopyHierarchy(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && pair.Key.GetType() != typeof(Transform))
						CopyFields(pair.Key, pair.Value, map);
			});
			return map[original];
		}

		// A copy of an Object that is no GameObject (a material, a texture, ...), its own data copied too.
		static Object CloneAsset(Object original)
		{
			Object copy = MemberwiseCopy(original);
			Dictionary<object, object> memo = new Dictionary<object, object>();
			// Every instance field is copied here, private and non-serialized ones included, while
			// Unity copies only the serialized fields of a script asset such as a
			// ScriptableObject.
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(original), new Dictionary<Object, Object>(), memo, t.Assembly != typeof(Object).Assembly, 0));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static Object MemberwiseCopy(Object o)
		{
			Object copy = (Object)o.MemberwiseClone();
			copy.instanceId = ++nextId;
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			if (source.transform.GetType() != typeof(Transform)) copy.AddComponent(source.transform.GetType());
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			Transform t = copy.transform, st = source.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : (Component)MemberwiseCopy(c);
				cc.ResetEngineState();
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_children)
				if (!child.gameObject.m_destroyed) CopyHierarchy(child.gameObject, t, map);
			return copy;
		}

		// Copies the fields of a component as Unity's serialization would: for the game's scripts the serialized
		// fields (public or [SerializeField], not [NonSerialized]); for the engine's own components every field.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Dictionary<object, object> memo = new Dictionary<object, object>();
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool script = t.Assembly != typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || (Serialized(f) && SerializableType(f.FieldType)))
						f.SetValue(to, CopyValue(f.GetValue(from), map, memo, script, 0));
			}
			if (from is Behaviour) ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool SerializableType(Type t)
		{
			// Nested containers such as int[][] or List<List<int>> count as serializable here and
			// get copied, unlike Unity, which skips such fields.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly) && !t.IsGenericType;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> memo, bool script, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			// A listener (a UnityEvent's) on an object of the copy calls the copy, as Unity's persistent calls do.
			Delegate d = v as Delegate;
			if (d != null) { Object m; return d.Target is Object && map.TryGetValue((Object)d.Target, out m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : v; }
			// Past a nesting depth of 7, the copy shares the original object, unlike Unity, whose
			// copy never shares a plain serializable class instance with the original.
			if (v.GetType().IsValueType || depth > 7) return v;
			object done;
			// Two fields holding one plain object get one shared copy here, and cycles are kept.
			// Unity's serializer, without SerializeReference, gives each field its own copy.
			if (memo.TryGetValue(v, out done)) return done;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				memo[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, memo, script, depth + 1), i);
				return b;
			}
			if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList b = (IList)Activator.CreateInstance(t);
				memo[v] = b;
				foreach (object e in (IList)v) b.Add(CopyValue(e, map, memo, script, depth + 1));
				return b;
			}
			if (!script && v is IDictionary && t.IsGenericType)
			{
				IDictionary b = (IDictionary)Activator.CreateInstance(t);
				memo[v] = b;
				foreach (DictionaryEntry e in (IDictionary)v) b[e.Key] = CopyValue(e.Value, map, memo, script, depth + 1);
				return b;
			}
			// Serializable classes of scripts and the engine's own helper classes are copied field by field.
			if (!(script && t.IsDefined(typeof(SerializableAttribute), false)) && t.Assembly != typeof(Object).Assembly) return v;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			memo[v] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, script && (f.IsDefined(typeof(NonSerializedAttribute), false) || !SerializableType(f.FieldType))
						? f.GetValue(v) : CopyValue(f.GetValue(v), map, memo, script, depth + 1));
			return copy;
		}
	}
}
