// Stands in for the Unity engine: renderers, meshes, materials, textures, sprites, fonts, cameras, canvases and the screen (values only, no drawing).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public class Renderer : Component
	{
		private Material m_SharedMaterial;
		private bool m_Instanced;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		/// <summary>
		/// True whenever enabled; in Unity only when some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled; } }
		/// <summary>
		/// A zero-size box at the position; Unity's bounds enclose the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Like Unity: reading material gives this renderer its own copy of the shared material, once.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Sprites/Default"));
					m_Instanced = true;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; m_Instanced = true; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_Instanced = false; }
		}

		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return m_SharedMaterial != null ? new Material[] { m_SharedMaterial } : new Material[0]; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh mesh
		{
			get { return m_Mesh != null ? m_Mesh : (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int vertexCount { get { return m_Vertices.Length; } }
		public Bounds bounds { get; set; }

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			triangles = new int[0];
			normals = new Vector3[0];
			colors = new Color[0];
			colors32 = new Color32[0];
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			// Every normal faces Vector3.back whatever the triangles; Unity derives normals from
			// the triangle faces.
			for (int i = 0; i < n.Length; i++) n[i] = Vector3.back;
			normals = n;
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		public void Optimize() { }
		public void MarkDynamic() { }
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		private Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		/// <summary>
		/// A string hash, so two names can share an id; Unity gives each distinct name its own id.
		/// </summary>
		public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 3000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		/// <summary>
		/// Always true here, even for names never set; Unity returns false when the shader has no
		/// such property.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, Color> kv in mat.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in mat.m_Textures) m_Textures[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in mat.m_Floats) m_Floats[kv.Key] = kv.Value;
			renderQueue = mat.renderQueue;
			mainTextureOffset = mat.mainTextureOffset;
			mainTextureScale = mat.mainTextureScale;
		}
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture() { }

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		private Color32[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.format = format;
			Resize(width, height);
		}

		public TextureFormat format { get; private set; }
		/// <summary>
		/// Always 1, even when mipmaps were asked for; Unity counts the whole mip chain.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		private static Texture2D s_White, s_Black;
		public static Texture2D whiteTexture { get { return s_White != null ? s_White : (s_White = Filled(new Color32(255, 255, 255, 255))); } }
		public static Texture2D blackTexture { get { return s_Black != null ? s_Black : (s_Black = Filled(new Color32(0, 0, 0, 255))); } }
		private static Texture2D Filled(Color32 c)
		{
			Texture2D t = new Texture2D(4, 4);
			for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
			return t;
		}

		public bool Resize(int width, int height)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Pixels = new Color32[m_Width * m_Height];
			return true;
		}
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }

		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public Color32[] GetPixels32(int miplevel) { return GetPixels32(); }
		public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }
		public void SetPixels32(Color32[] colors, int miplevel)
		{
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available in the source array.");
			Array.Copy(colors, m_Pixels, colors.Length);
		}
		public Color[] GetPixels()
		{
			Color[] c = new Color[m_Pixels.Length];
			for (int i = 0; i < c.Length; i++) c[i] = m_Pixels[i];
			return c;
		}
		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i];
		}
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return Color.clear;
			// Out-of-range coordinates are always clamped; Unity clamps or repeats them by
			// wrapMode, which defaults to Repeat here.
			x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		// Lays the textures out in rows, left to right, and gives their UV rects (0..1) in the atlas.
		public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048, false); }
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { return PackTextures(textures, padding, maximumAtlasSize, false); }
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			int n = textures.Length;
			int[] px = new int[n], py = new int[n];
			int x = 0, y = 0, rowH = 0, usedW = 0;
			for (int i = 0; i < n; i++)
			{
				int w = textures[i] != null ? textures[i].width : 0, h = textures[i] != null ? textures[i].height : 0;
				if (x > 0 && x + w > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
				px[i] = x; py[i] = y;
				x += w + padding;
				usedW = Math.Max(usedW, x - padding);
				rowH = Math.Max(rowH, h);
			}
			int aw = Math.Min(Mathf.NextPowerOfTwo(Math.Max(1, usedW)), maximumAtlasSize);
			int ah = Math.Min(Mathf.NextPowerOfTwo(Math.Max(1, y + rowH)), maximumAtlasSize);
			Resize(aw, ah);
			Rect[] rects = new Rect[n];
			for (int i = 0; i < n; i++)
			{
				Texture2D t = textures[i];
				if (t == null) continue;
				rects[i] = new Rect((float)px[i] / aw, (float)py[i] / ah, (float)t.width / aw, (float)t.height / ah);
				Color32[] src = t.m_Pixels;
				for (int ty = 0; ty < t.height && py[i] + ty < ah; ty++)
					for (int tx = 0; tx < t.width && px[i] + tx < aw; tx++)
						m_Pixels[(py[i] + ty) * aw + px[i] + tx] = src[ty * t.width + tx];
			}
			return rects;
		}

		// Reads the size of a PNG or JPEG; the pixels stay blank (white).
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w = 0, h = 0;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length; )
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
			}
			// On failure the texture becomes 8x8 magenta and false is returned; Unity shows a
			// question-mark image instead.
			if (w <= 0 || h <= 0) { Resize(8, 8); for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(255, 0, 255, 255); return false; }
			Resize(w, h);
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(255, 255, 255, 255);
			return true;
		}

		// An 8-bit RGBA PNG of the pixels (bottom row first in memory, top row first in the file, as Unity).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int row = m_Height - 1; row >= 0; row--)
			{
				raw.WriteByte(0);
				for (int col = 0; col < m_Width; col++)
				{
					Color32 c = m_Pixels[row * m_Width + col];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, m_Width); PutInt(ihdr, 4, m_Height);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>
		/// Returns PNG bytes, not JPEG as in Unity.
		/// </summary>
		public byte[] EncodeToJPG() { return EncodeToPNG(); }

		private static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		private static uint[] s_CrcTable;
		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			if (s_CrcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				s_CrcTable = t;
			}
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = s_CrcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(tail, 0, 4);
		}
	}

	public sealed class Sprite : Object
	{
		internal Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0u, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			if (texture == null) return null;
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			s.border = border;
			return s;
		}

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		// In pixels from the rect's lower left corner, as Unity.
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }
		public bool packed { get { return false; } }
		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				Vector2 c = (rect.size * 0.5f - pivot) / pixelsPerUnit;
				return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(size.x, size.y, 0.2f));
			}
		}
	}

	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();

		public static event Action<Font> textureRebuilt;

		private Material m_Material;

		public Font() { }
		public Font(string name) { this.name = name; }

		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(Shader.Find("UI/Default Font"));
					m_Material.mainTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		public string[] fontNames { get; set; } = new string[0];
		public bool dynamic { get { return true; } }
		public int fontSize { get { return 16; } }
		public int lineHeight { get { return 16; } }
		public FontTextureRebuildCallback textureRebuildCallback { get; set; }

		/// <summary>
		/// Always true; Unity returns false for characters the font lacks.
		/// </summary>
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		/// <summary>
		/// Always empty; Unity lists the fonts installed on the system.
		/// </summary>
		public static string[] GetOSInstalledFontNames() { return new string[0]; }
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float offsetZ { get; set; }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float tabSize { get; set; } = 4f;
		public bool richText { get; set; } = true;
		public Color color { get; set; } = Color.white;
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Takes the first enabled, active camera and ignores tags; Unity's Camera.main
				// returns only a camera tagged MainCamera.
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c;
				return null;
			}
		}

		public static Camera current { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		public static int allCamerasCount { get { return allCameras.Length; } }

		public float depth { get; set; }
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		/// <summary>
		/// Ignores rect; in Unity pixelWidth and pixelHeight are the viewport's share of the
		/// screen.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, pixelWidth, pixelHeight); } }

		// No projection here: screen and world points are the same x, y (z kept).
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
		public Vector3 WorldToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public bool pixelPerfect { get; set; }
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}

		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public sealed class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Takes effect at once; Unity applies a new resolution when the current frame ends.
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
