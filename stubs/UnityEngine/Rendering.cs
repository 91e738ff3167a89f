// Stand-in for the Unity engine API: cameras, renderers, materials, textures, meshes and lights. They hold values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();
		public Camera() { s_All.Add(this); }

		public static Camera main
		{
			get
			{
				foreach (Camera c in AllLive()) if (c.CompareTag("MainCamera") && c.isActiveAndEnabled) return c;
				return null;
			}
		}
		/// <summary>
		/// Always the main camera here; in Unity this is the camera being rendered, and null
		/// outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }
		static List<Camera> AllLive() { s_All.RemoveAll(c => c.m_Destroyed); return s_All; }
		public static Camera[] allCameras { get { return AllLive().FindAll(c => c.isActiveAndEnabled && c.m_GameObject != null).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		public static int GetAllCameras(Camera[] cameras)
		{
			Camera[] all = allCameras;
			int n = Math.Min(all.Length, cameras.Length);
			Array.Copy(all, cameras, n);
			return n;
		}

		public float fieldOfView { get; set; } = 60f;
		[Obsolete("use fieldOfView")] public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public DepthTextureMode depthTextureMode { get; set; }
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; } = true;
		public bool useOcclusionCulling { get; set; } = true;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return m_Aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); } set { m_Aspect = value; } }
		float? m_Aspect;
		public void ResetAspect() { m_Aspect = null; }

		Matrix4x4? m_Projection;
		public Matrix4x4 projectionMatrix
		{
			get { return m_Projection ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane)); }
			set { m_Projection = value; }
		}
		public void ResetProjectionMatrix() { m_Projection = null; }
		public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; } }
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
		/// <summary>
		/// Draws nothing.
		/// </summary>
		public void Render() { }

		// Projection of points with the held transform and lens values.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(local.x, local.y, -local.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3(clip.x / w * 0.5f + 0.5f, clip.y / w * 0.5f + 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local;
			if (orthographic)
				local = new Vector3((position.x * 2f - 1f) * orthographicSize * aspect, (position.y * 2f - 1f) * orthographicSize, position.z);
			else
			{
				float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
				local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
			}
			return transform.TransformPoint(local);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.width != 0f ? (p.x - r.x) / r.width : 0f, r.height != 0f ? (p.y - r.y) / r.height : 0f, p.z); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(orthographic ? near : transform.position, far - (orthographic ? near : transform.position));
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			// Any non-empty name gives a shader here; Unity returns null when no shader of that
			// name exists.
			if (!s_Shaders.TryGetValue(name, out Shader s) || !s) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) { if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
		public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
		public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { s_Globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
		public static float GetGlobalFloat(string name) { return s_Globals.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		/// <summary>
		/// Always true here, whatever the shader.
		/// </summary>
		public bool isSupported { get { return true; } }
		public int renderQueue { get; set; } = 2000;
		public int maximumLOD { get; set; } = 100000;
		public static int globalMaximumLOD { get; set; } = 100000;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();
		Shader m_Shader;
		int m_RenderQueue = -1;

		public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			m_Shader = source.m_Shader; name = source.name; m_RenderQueue = source.m_RenderQueue;
			foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
			foreach (string k in source.m_Keywords) m_Keywords.Add(k);
		}
		internal Material() { }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : m_Shader != null ? m_Shader.renderQueue : 2000; } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(m_Keywords).ToArray(); } set { m_Keywords.Clear(); foreach (string k in value) m_Keywords.Add(k); } }
		public int passCount { get { return 1; } }

		T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }
		/// <summary>
		/// Properties set by id go under a separate key from those set by name, so a value set with
		/// a name is not found with its PropertyToID id, unlike Unity.
		/// </summary>
		static string Key(int id) { return "#" + id; }
		/// <summary>
		/// True only for properties set on this material; Unity checks whether the shader declares
		/// the property.
		/// </summary>
		public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
		public bool HasProperty(int nameID) { return m_Props.ContainsKey(Key(nameID)); }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public void SetColor(int nameID, Color value) { m_Props[Key(nameID)] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public Color GetColor(int nameID) { return Get(Key(nameID), Color.white); }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public void SetFloat(int nameID, float value) { m_Props[Key(nameID)] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public float GetFloat(int nameID) { return Get(Key(nameID), 0f); }
		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public int GetInt(string name) { return (int)Get(name, 0f); }
		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public void SetVector(int nameID, Vector4 value) { m_Props[Key(nameID)] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public void SetTexture(int nameID, Texture value) { m_Props[Key(nameID)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public Texture GetTexture(int nameID) { return Get<Texture>(Key(nameID), null); }
		public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
		public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
		public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST_offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST_scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value; }
		public void SetPass(int pass) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}
	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width; this.height = height; format = textureFormat;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}
		internal Texture2D() : this(2, 2) { }
		public TextureFormat format { get; private set; }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.white)); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Fill(16, Color.black)); return t; } }
		static Color[] Fill(int n, Color c) { Color[] a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }
		/// <summary>
		/// Out-of-range coordinates are always clamped; Unity clamps or repeats them according to
		/// wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_Pixels.Length == 0 ? Color.clear : m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
		public Color32[] GetPixels32() { Color32[] r = new Color32[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
		/// <summary>
		/// Nothing is decoded and the size stays the same; true for any non-empty data. Unity
		/// decodes PNG or JPG into the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// Always an empty array here; Unity returns the encoded image.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG() { return new byte[0]; }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
	public class Cubemap : Texture { }
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}
	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public int fontSize { get; set; } = 16;
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
			colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0];
		}
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Normals are left as they are.
		/// </summary>
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		/// <summary>
		/// The submesh index is ignored, so each call replaces the whole triangle list.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public void SetTriangles(List<int> tris, int submesh) { triangles = tris.ToArray(); }
		/// <summary>
		/// Every channel other than 0 goes to uv2; in Unity channel 1 is uv2 and higher channels
		/// fill uv3 and up.
		/// </summary>
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
	}
	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = sharedMesh != null ? (Mesh)Object.Instantiate(sharedMesh) : new Mesh(); sharedMesh = m_Mesh; }
				return m_Mesh;
			}
			set { m_Mesh = value; sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		Material[] m_Instances;
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Only enabled and active here; in Unity a renderer is visible only when some camera sees
		/// it.
		/// </summary>
		public bool isVisible { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return m_Shared.Length > 0 ? m_Shared[0] : null; } set { m_Shared = new[] { value }; m_Instances = null; } }
		public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = value ?? new Material[0]; m_Instances = null; } }
		// The first read of material(s) gives this renderer its own copies, like the engine.
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { m_Shared = new[] { value }; m_Instances = m_Shared; }
		}
		public Material[] materials
		{
			get
			{
				if (m_Instances == null)
				{
					m_Instances = new Material[m_Shared.Length];
					for (int i = 0; i < m_Shared.Length; i++) m_Instances[i] = m_Shared[i] != null ? new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" } : null;
					m_Shared = m_Instances;
				}
				return m_Instances;
			}
			set { m_Shared = value ?? new Material[0]; m_Instances = m_Shared; }
		}
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public bool castShadows { get { return shadowCastingMode != Rendering.ShadowCastingMode.Off; } set { shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; } }
		public int lightmapIndex { get; set; } = -1;
		/// <summary>
		/// A zero-size box at the transform position; Unity gives the world bounds of what is
		/// drawn.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		MaterialPropertyBlock m_Block;
		public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { if (m_Block != null) dest.CopyFrom(m_Block); }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
		/// <summary>
		/// Copies the unposed shared mesh; Unity bakes the current skinned pose.
		/// </summary>
		public void BakeMesh(Mesh mesh) { if (sharedMesh != null) { mesh.vertices = sharedMesh.vertices; mesh.triangles = sharedMesh.triangles; } }
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}
	public sealed class LineRenderer : Renderer
	{
		readonly List<Vector3> m_Positions = new List<Vector3>();
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public int positionCount { get { return m_Positions.Count; } set { while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value); } }
		[Obsolete("use positionCount")] public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetPositions(Vector3[] positions) { m_Positions.Clear(); m_Positions.AddRange(positions); }
		[Obsolete("use positionCount")] public void SetVertexCount(int count) { positionCount = count; }
		[Obsolete("use startWidth/endWidth")] public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		[Obsolete("use startColor/endColor")] public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool autodestruct { get; set; }
		public void Clear() { }
	}
	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		internal void CopyFrom(MaterialPropertyBlock other) { m_Values.Clear(); foreach (var p in other.m_Values) m_Values[p.Key] = p.Value; }
		public bool isEmpty { get { return m_Values.Count == 0; } }
		public void Clear() { m_Values.Clear(); }
		public void SetFloat(string name, float value) { m_Values[name] = value; }
		public void SetColor(string name, Color value) { m_Values[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
		public void SetTexture(string name, Texture value) { m_Values[name] = value; }
		public float GetFloat(string name) { return m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public Color GetColor(string name) { return m_Values.TryGetValue(name, out object v) && v is Color c ? c : Color.clear; }
	}

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public int cullingMask { get; set; } = -1;
	}
	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
		public float orthographicSize { get; set; } = 10f;
		public float fieldOfView { get; set; } = 30f;
	}
	public sealed class Skybox : Behaviour { public Material material { get; set; } }

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
	}
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void Blit(Texture source, Material mat) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
	}

	public struct LOD
	{
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; fadeTransitionWidth = 0f; }
		public float screenRelativeTransitionHeight;
		public float fadeTransitionWidth;
		public Renderer[] renderers;
	}
	public sealed class LODGroup : Component
	{
		LOD[] m_LODs = new LOD[0];
		public bool enabled { get; set; } = true;
		public int lodCount { get { return m_LODs.Length; } }
		public float size { get; set; } = 1f;
		public Vector3 localReferencePoint { get; set; }
		public LOD[] GetLODs() { return (LOD[])m_LODs.Clone(); }
		public void SetLODs(LOD[] lods) { m_LODs = lods != null ? (LOD[])lods.Clone() : new LOD[0]; }
		/// <summary>
		/// Does nothing here, so no LOD level is forced.
		/// </summary>
		public void ForceLOD(int index) { }
		public void RecalculateBounds() { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
	public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
}
