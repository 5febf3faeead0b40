// Stand-in for UnityEngine's rendering objects: Renderer, Material, Shader, Texture, Texture2D, RenderTexture,
// Sprite, Font, Light, Projector, RenderSettings, Gizmos, GUIElement, GUITexture and GUIText (the Unity engine
// is not available here). Nothing is drawn: these hold the state the game sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;   // the copy this renderer made of its shared material

		// As in Unity, reading gives this renderer its own copy of the shared material the first time.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial != instance) sharedMaterial = instance = new Material(sharedMaterial);
				return sharedMaterial;
			}
			set { sharedMaterial = instance = value; }
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly List<string> names = new List<string>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id))
			{
				ids[name] = id = names.Count;
				names.Add(name);
			}
			return id;
		}

		internal static string IDToName(int id) { return names[id]; }

		// Shaders need no compiling here.
		public static void WarmupAllShaders() { }
	}

	// Properties are kept by Shader.PropertyToID id; colours and vectors alike as Vector4. A texture's scale and offset are the vector "<name>_ST"
	// (x, y scale; z, w offset), which is how shaders see them. Unset colours read as white, the usual shader
	// default; unset "_ST" vectors as scale 1, offset 0.
	public class Material : Object
	{
		public Shader shader;
		Dictionary<int, object> properties = new Dictionary<int, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; CopyPropertiesFromMaterial(source); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void CopyPropertiesFromMaterial(Material source) { properties = new Dictionary<int, object>(source.properties); }

		T Get<T>(int id, T unset)
		{
			object v;
			return properties.TryGetValue(id, out v) ? (T)v : unset;
		}

		public float GetFloat(int id) { return Get(id, 0f); }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public void SetFloat(int id, float value) { properties[id] = value; }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

		public Color GetColor(int id) { return Get<Vector4>(id, Color.white); }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public void SetColor(int id, Color value) { properties[id] = (Vector4)value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }

		public Vector4 GetVector(int id) { return Get(id, Shader.IDToName(id).EndsWith("_ST") ? new Vector4(1f, 1f, 0f, 0f) : new Vector4(0f, 0f, 0f, 0f)); }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public void SetVector(int id, Vector4 value) { properties[id] = value; }
		public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }

		public Texture GetTexture(int id) { return Get<Texture>(id, null); }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public void SetTexture(int id, Texture value) { properties[id] = value; }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }

		public Vector2 GetTextureScale(string name) { Vector4 st = GetVector(name + "_ST"); return new Vector2(st.x, st.y); }
		public void SetTextureScale(string name, Vector2 scale)
		{
			Vector4 st = GetVector(name + "_ST");
			SetVector(name + "_ST", new Vector4(scale.x, scale.y, st.z, st.w));
		}

		public Vector2 GetTextureOffset(string name) { Vector4 st = GetVector(name + "_ST"); return new Vector2(st.z, st.w); }
		public void SetTextureOffset(string name, Vector2 offset)
		{
			Vector4 st = GetVector(name + "_ST");
			SetVector(name + "_ST", new Vector4(st.x, st.y, offset.x, offset.y));
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		// There is no graphics card to upload the pixels to.
		public void Apply() { }

		// Copies a rectangle of the active render texture (the screen, which holds nothing here, reads black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					bool inside = from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height;
					SetPixel(destX + x, destY + y, inside ? from.pixels[sy * from.width + sx] : Color.black);
				}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		internal void Clear(Color color) { for (int i = 0; i < pixels.Length; i++) pixels[i] = color; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Font : Object { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float spotAngle = 30f;
		public Color color = Color.white;
	}

	public class Projector : Behaviour { }

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); }
	}

	// Editor drawing aids: they draw nothing outside the editor.
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		Material fontMaterial;

		// The material the text is drawn with, made on first use as Unity does.
		public Material material
		{
			get { return fontMaterial ?? (fontMaterial = new Material(Shader.Find("GUI/Text Shader"))); }
			set { fontMaterial = value; }
		}
	}
}
