// Stand-in for UnityEngine's Resources (answers with what the host registered under a path) and LayerMask
// (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// Host side. A GameObject becomes an asset, as a prefab in a Resources folder is (see Host.Prefab).
		public static void Register(string path, Object o)
		{
			if (o is GameObject) ((GameObject)o).m_asset = true;
			registered[path] = o;
		}

		public static Object Load(string path, Type type)
		{
			Object o;
			return registered.TryGetValue(path, out o) && o && type.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		internal static void Reset() { registered.Clear(); }
	}

	// Unity 4 LayerMask: a bit per layer; layer names as the host gives the project's tag manager's.
	[Serializable]
	public struct LayerMask
	{
		static string[] layerNames = new string[0];

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { LayerMask m = new LayerMask(); m.m_Mask = mask; return m; }

		// Host side: the project's layer names by number.
		public static void SetLayerNames(params string[] names) { layerNames = names; }

		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(layerNames, layerName);
			return string.IsNullOrEmpty(layerName) ? -1 : i;
		}
	}
}
