// Stand-in for Unity's rendering types (UnityEngine): nothing is drawn. Textures hold real pixels
// (PNG/JPG through StbImageSharp and StbImageWriteSharp), meshes hold their arrays, renderers give
// bounds, cameras project for real, GUITexture hit-tests in viewport units, and lights, particles,
// audio and the animator keep what is set (the animator also takes the transitions the host gives).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum LightShadows { None, Hard, Soft }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), Math.Max(0, width * height)).ToArray();
		}
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Out-of-range coordinates are always clamped here and wrapMode is not consulted; Unity
		/// repeats them when wrapMode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) => pixels.Length == 0 ? Color.clear : pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] c) { if (c.Length == pixels.Length) pixels = (Color[])c.Clone(); }
		/// <summary>
		/// Both Apply overloads do nothing in this stub; in Unity, Apply uploads pixel changes to
		/// the GPU, but here the pixel array is the only copy.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }

		/// <summary>Copies a screen rectangle into the texture. Nothing is rendered: the pixels are the main camera's background colour.</summary>
		public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, false);
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			Color bg = Camera.main != null ? Camera.main.backgroundColor : Color.black;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, bg);
		}

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = img.Width; height = img.Height; pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
			return true;
		}

		byte[] Bytes(int comp)
		{
			var b = new byte[width * height * comp];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x]; int i = ((height - 1 - y) * width + x) * comp;
					b[i] = ToByte(c.r); b[i + 1] = ToByte(c.g); b[i + 2] = ToByte(c.b);
					if (comp == 4) b[i + 3] = ToByte(c.a);
				}
			return b;
		}
		static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
		public byte[] EncodeToPNG()
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Bytes(4), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
		public byte[] EncodeToJPG() => EncodeToJPG(75);
		public byte[] EncodeToJPG(int quality)
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(Bytes(3), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
			return ms.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		/// <summary>
		/// The depth argument is ignored and no depth buffer exists; Unity uses it for the depth
		/// buffer's bit count.
		/// </summary>
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100;
		public Bounds bounds => new Bounds(new Vector3(rect.width * (0.5f - pivot.x / Math.Max(1, rect.width)), rect.height * (0.5f - pivot.y / Math.Max(1, rect.height))) / pixelsPerUnit,
			new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => Create(tex, rect, pivot, 100);
		public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = tex, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = tex?.name ?? "" };
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		/// <summary>
		/// Always returns a new Shader carrying the given name, whereas Unity's Shader.Find returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalInt(string n, int v) => globals[n] = v;
		public static void SetGlobalFloat(string n, float v) => globals[n] = v;
		public static void SetGlobalColor(string n, Color v) => globals[n] = v;
		public static int GetGlobalInt(string n) => globals.TryGetValue(n, out var v) && v is int i ? i : 0;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; name = m.name; foreach (var kv in m.props) props[kv.Key] = kv.Value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => props.TryGetValue("_MainTex_ST", out var v) ? (Vector2)v : Vector2.one; set => props["_MainTex_ST"] = value; }
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
		public void SetInt(string n, int i) => props[n] = (float)i;
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
		public void SetTextureOffset(string n, Vector2 o) => props[n + "_Offset"] = o;
		public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_Offset", out var v) ? (Vector2)v : Vector2.zero;
		public bool HasProperty(string n) => props.ContainsKey(n);
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])uvs2.Clone(); set => uvs2 = (Vector2[])value.Clone(); }
		public Vector2[] uv1 { get => uv2; set => uv2 = value; }
		public Color[] colors { get => (Color[])cols.Clone(); set => cols = (Color[])value.Clone(); }
		public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
		public int vertexCount => verts.Length;
		internal Vector3[] V => verts;
		internal int[] T => tris;
		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(verts[0], Vector3.zero);
				foreach (var v in verts) b.Encapsulate(v);
				return b;
			}
		}
		public void Clear() { verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0]; cols = new Color[0]; tris = new int[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
				n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
			}
			norms = n.Select(v => v.normalized).ToArray();
		}
		public void Optimize() { }
		public void MarkDynamic() { }
		internal Mesh Copy() => new Mesh { name = name, verts = verts, norms = norms, uvs = uvs, uvs2 = uvs2, cols = cols, tris = tris };

		/// <summary>A unit cube of 24 vertices; triangle pairs 0/1..10/11 are the faces Back, Top, Front, Bottom, Right, Left
		/// as the game names them (as Unity's cube lays them out): +z, +y, -z, -y, -x, +x.</summary>
		public static Mesh Cube()
		{
			var faces = new (Vector3 n, Vector3 u, Vector3 v)[]
			{
				(Vector3.forward, Vector3.left, Vector3.up), (Vector3.up, Vector3.right, Vector3.forward),
				(Vector3.back, Vector3.right, Vector3.up), (Vector3.down, Vector3.right, Vector3.back),
				(Vector3.left, Vector3.back, Vector3.up), (Vector3.right, Vector3.forward, Vector3.up),
			};
			var v = new List<Vector3>(); var n = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
			foreach (var (fn, fu, fv) in faces)
			{
				int b = v.Count;
				// corners 0: -u-v, 1: +u-v, 2: -u+v, 3: +u+v; clockwise seen from outside as Unity winds them.
				v.Add((fn - fu - fv) * 0.5f); v.Add((fn + fu - fv) * 0.5f); v.Add((fn - fu + fv) * 0.5f); v.Add((fn + fu + fv) * 0.5f);
				for (int i = 0; i < 4; i++) n.Add(fn);
				uv.Add(new Vector2(0, 0)); uv.Add(new Vector2(1, 0)); uv.Add(new Vector2(0, 1)); uv.Add(new Vector2(1, 1));
				t.AddRange(new[] { b, b + 2, b + 3, b, b + 3, b + 1 });
			}
			return new Mesh { name = "Cube", verts = v.ToArray(), norms = n.ToArray(), uvs = uv.ToArray(), uvs2 = new Vector2[24], cols = new Color[0], tris = t.ToArray() };
		}
	}

	public class MeshFilter : Component, ICopyable
	{
		Mesh shared, own;
		public Mesh sharedMesh { get => own ?? shared; set { shared = value; own = null; } }
		/// <summary>The instance's own copy of the mesh, made on first use. As in Unity, a mesh assigned here is not
		/// owned by this filter: the next get returns a copy of it, so a shared asset is never changed.</summary>
		public Mesh mesh
		{
			get { if (own == null && shared != null) own = shared.Copy(); return own; }
			set { shared = value; own = null; }
		}
		void ICopyable.CopyTo(Component dst) => ((MeshFilter)dst).sharedMesh = sharedMesh;
	}

	public class Renderer : Component, ICopyable
	{
		Material[] mats = { new Material((Shader)null) };
		bool visibleFlag;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// The material getter returns the same object as sharedMaterial, so a change made through
		/// it reaches every renderer sharing that material; Unity's material getter instead makes a
		/// per-renderer copy on first access.
		/// </summary>
		public Material material { get => mats[0]; set => mats[0] = value; }
		public Material sharedMaterial { get => mats[0]; set => mats[0] = value; }
		public Material[] materials { get => mats; set => mats = value; }
		public Material[] sharedMaterials { get => mats; set => mats = value; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>Inside the main camera's view (nothing is drawn; this is the frustum test).</summary>
		public bool isVisible
		{
			get
			{
				var cam = Camera.main;
				if (cam == null || !enabled || !gameObject.activeInHierarchy) return false;
				// Only the centre of the bounds is tested, so an object partly on screen whose
				// centre lies outside the viewport counts as invisible. Unity's isVisible is true
				// when any camera renders the object.
				Vector3 p = cam.WorldToViewportPoint(bounds.center);
				return p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1 && p.z > 0;
			}
		}
		internal void CheckVisible()
		{
			bool v = isVisible;
			if (v == visibleFlag) return;
			visibleFlag = v;
			foreach (var b in gameObject.GetComponents<MonoBehaviour>()) Engine.Call(b, v ? "OnBecameVisible" : "OnBecameInvisible");
		}
		public virtual Bounds bounds
		{
			get
			{
				var mf = GetComponent<MeshFilter>();
				var mesh = mf?.sharedMesh;
				if (mesh == null || mesh.vertexCount == 0) return new Bounds(transform.position, Vector3.zero);
				var b = new Bounds(transform.TransformPoint(mesh.V[0]), Vector3.zero);
				foreach (var v in mesh.V) b.Encapsulate(transform.TransformPoint(v));
				return b;
			}
		}
		void ICopyable.CopyTo(Component dst)
		{
			var r = (Renderer)dst;
			r.mats = mats.ToArray(); r.enabled = enabled; r.sortingOrder = sortingOrder; r.sortingLayerName = sortingLayerName;
			if (this is SpriteRenderer s) { ((SpriteRenderer)r).sprite = s.sprite; ((SpriteRenderer)r).color = s.color; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				var b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(local.max));
				b.Encapsulate(transform.TransformPoint(new Vector3(local.min.x, local.max.y, 0)));
				b.Encapsulate(transform.TransformPoint(new Vector3(local.max.x, local.min.y, 0)));
				return b;
			}
		}
	}

	/// <summary>Legacy GUI image: position in viewport units (0..1), localScale its size as a fraction of the screen.</summary>
	public class GUITexture : Behaviour, ICopyable
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Rect GetScreenRect() => GetScreenRect(null);
		public Rect GetScreenRect(Camera cam)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) => HitTest(screenPosition, null);
		public bool HitTest(Vector3 screenPosition, Camera cam) =>
			enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y));

		/// <summary>The topmost (largest z) enabled GUITexture under the point, as the GUI layer picks it.</summary>
		internal static GUITexture HitTop(Vector3 p) =>
			Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<GUITexture>())
				.Where(t => t.HitTest(p)).OrderByDescending(t => t.transform.position.z).FirstOrDefault();
		void ICopyable.CopyTo(Component dst) { var d = (GUITexture)dst; d.texture = texture; d.color = color; d.pixelInset = pixelInset; d.enabled = enabled; }
	}

	public class GUILayer : Behaviour { }

	public class Camera : Behaviour, ICopyable
	{
		public static Camera main => Engine.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public static Camera current => main;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// aspect, pixelRect, pixelWidth and pixelHeight ignore the camera's rect and targetTexture
		/// and always use the full screen; in Unity they follow the viewport rect, and aspect can
		/// also be set.
		/// </summary>
		public float aspect => (float)Screen.width / Screen.height;
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		/// <summary>
		/// Render draws nothing here; in Unity it renders the camera's view.
		/// </summary>
		public void Render() { }

		float HalfHeightAt(float dist) => orthographic ? orthographicSize : dist * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeightAt(v.z), hw = hh * aspect;
			return transform.position + transform.right * ((v.x * 2 - 1) * hw) + transform.up * ((v.y * 2 - 1) * hh) + transform.forward * v.z;
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 d = w - transform.position;
			float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up), z = Vector3.Dot(d, transform.forward);
			float hh = HalfHeightAt(z), hw = hh * aspect;
			if (hh == 0) return new Vector3(0.5f, 0.5f, z);
			return new Vector3(x / hw * 0.5f + 0.5f, y / hh * 0.5f + 0.5f, z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1));
			// For a perspective camera the ray here starts at the camera position, while Unity's
			// rays start on the near clip plane; the direction is the same.
			return new Ray(transform.position, far - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
		void ICopyable.CopyTo(Component dst)
		{
			var c = (Camera)dst;
			c.orthographic = orthographic; c.orthographicSize = orthographicSize; c.fieldOfView = fieldOfView; c.backgroundColor = backgroundColor; c.enabled = enabled;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1;
		public float range { get; set; } = 10;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10;
		public int particleCount { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) => Play();
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		/// <summary>
		/// Emit only raises the counter and no particles are simulated, so particleCount never
		/// falls unless Clear is called; in Unity particles die as their lifetime ends.
		/// </summary>
		public void Emit(int n) { particleCount += n; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// PlayOneShot and PlayClipAtPoint do nothing in this stub; in Unity they play the clip.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
		public int fullPathHash => nameHash;
		public float normalizedTime { get; internal set; }
		public bool IsName(string n) => nameHash == Animator.StringToHash(n) || nameHash == Animator.StringToHash("Base Layer." + n);
	}

	/// <summary>No controller asset: Play sets the state and time; normalizedTime advances with game time and speed (one unit a second);
	/// the host's transitions change state on a bool.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		int state = StringToHash("Base Layer.Start");
		float startTime, startNorm;
		float spd = 1;
		public float speed { get => spd; set { startNorm = Norm; startTime = Time.time; spd = value; } }
		public float StateLength { get; set; } = 1;
		float Norm => startNorm + (Time.time - startTime) * spd / StateLength;
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void Play(string stateName) => Play(stateName, -1, 0);
		public void Play(string stateName, int layer) => Play(stateName, layer, 0);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = StringToHash(stateName.Contains('.') ? stateName : "Base Layer." + stateName);
			startNorm = normalizedTime; startTime = Time.time;
		}
		public void Play(int hash, int layer, float normalizedTime) { state = hash; startNorm = normalizedTime; startTime = Time.time; }
		/// <summary>The controller's transitions, which the host gives as the asset would: from a state, once a bool
		/// parameter is true, to another state (full paths, "Base Layer.Rot"). Taken when the state is next read.</summary>
		public (string from, string when, string to)[] transitions = new (string, string, string)[0];
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			foreach (var t in transitions)
				if (state == StringToHash(t.from) && GetBool(t.when)) Play(StringToHash(t.to), layer, 0);
			return new AnimatorStateInfo { nameHash = state, normalizedTime = Norm };
		}
		public void SetBool(string n, bool v) => parameters[n] = v;
		public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
		public void SetFloat(string n, float v) => parameters[n] = v;
		public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
		public void SetInteger(string n, int v) => parameters[n] = v;
		public void SetTrigger(string n) => parameters[n] = true;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string n) => Play();
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Reads file:// addresses at once; other addresses fail with an error (there is no network).</summary>
	public class WWW : IDisposable
	{
		public string url { get; }
		public byte[] bytes { get; }
		public string error { get; }
		public bool isDone => true;
		public float progress => 1;
		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				if (File.Exists(path)) bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else error = "no network";
			bytes ??= new byte[0];
		}
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public Texture2D texture { get { var t = new Texture2D(8, 8); if (!t.LoadImage(bytes)) t = new Texture2D(8, 8); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public void Dispose() { }
	}
}
