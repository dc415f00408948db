// Stand-in for the Unity engine's rendering types: renderers, materials, shaders, sprites,
// textures, meshes, cameras, canvases, particles. Nothing is drawn: they keep the values set on
// them. ScreenCapture gives a blank texture of the screen size; EncodeToPNG writes a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
		public Material sharedMaterial { get => material; set => mat = value; }
		public Material[] materials = new Material[0], sharedMaterials = new Material[0];
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public void SetPropertyBlock(MaterialPropertyBlock b) { }
		public void GetPropertyBlock(MaterialPropertyBlock b) { }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public Vector2 size = Vector2.one;
		public SpriteDrawMode drawMode;
	}
	public enum SpriteDrawMode { Simple, Sliced, Tiled }
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { public int positionCount; public void SetPosition(int i, Vector3 p) { } public Color startColor, endColor; }
	public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetColor(string n, Color c) => values[n] = c;
		public void SetFloat(string n, float f) => values[n] = f;
	}

	public class Shader : Object
	{
		public static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalColor(string n, Color c) => globals[n] = c;
		public static void SetGlobalFloat(string n, float f) => globals[n] = f;
		public static int PropertyToID(string n) => n.GetHashCode();
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; name = m.name; foreach (var kv in m.values) values[kv.Key] = kv.Value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		T Get<T>(string n, T d) => values.TryGetValue(n, out var v) && v is T t ? t : d;
		public void SetColor(string n, Color c) => values[n] = c;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float f) => values[n] = f;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int i) => values[n] = (float)i;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetTexture(string n, Texture t) => values[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetVector(string n, Vector4 v) => values[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public bool HasProperty(string n) => values.ContainsKey(n);
		public void EnableKeyword(string k) { }
		public void DisableKeyword(string k) { }
		public void SetColor(int id, Color c) => values[id.ToString()] = c;
		public void SetFloat(int id, float f) => values[id.ToString()] = f;
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int w, int h) : this(w, h, TextureFormat.RGBA32, false) { }
		public Texture2D(int w, int h, TextureFormat f, bool mip) { Reinitialize(w, h); }
		public bool Reinitialize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		public bool Resize(int w, int h) => Reinitialize(w, h);
		public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
		public void SetPixels(int x, int y, int w, int h, Color[] c) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
		public void ReadPixels(Rect r, int x, int y) { }
		public void Apply() { }
		public void Apply(bool mip) { }
		public bool LoadImage(byte[] data) => false;
		public void LoadRawTextureData(byte[] data) { for (int i = 0; i + 3 < data.Length && i / 4 < pixels.Length; i += 4) pixels[i / 4] = new Color32(data[i], data[i + 1], data[i + 2], data[i + 3]); }

		/// <summary>A real PNG of the pixels (RGBA, 8 bits).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) { raw.Position = 0; raw.CopyTo(zs); }
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8]; BE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head); s.Write(data);
			uint crc = 0xffffffff;
			foreach (var b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4]; BE(c, 0, ~crc); s.Write(c);
		}
	}

	public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } public static RenderTexture active; }

	public static class ScreenCapture
	{
		public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
		public static Texture2D CaptureScreenshotAsTexture(int superSize) => CaptureScreenshotAsTexture();
		public static void CaptureScreenshot(string file) => File.WriteAllBytes(file, CaptureScreenshotAsTexture().EncodeToPNG());
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Bounds bounds;
		public Vector2 pivot;
		public float pixelsPerUnit = 100;
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot };
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => new Sprite { texture = t, rect = r, pivot = pivot, pixelsPerUnit = ppu };
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
		public void SetTriangles(List<int> t, int sub) => triangles = t.ToArray();
		public void SetUVs(int ch, List<Vector2> u) => uv = u.ToArray();
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}
	public static class Graphics { public static void DrawMesh(Mesh m, Matrix4x4 mat, Material material, int layer) { } }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public static Camera main => Engine.AllObjects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public float orthographicSize = 5, fieldOfView = 60, aspect = 16f / 9f, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic = true;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public int cullingMask = -1;
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		// Orthographic projection of a screen of Screen.width x Screen.height pixels.
		float UnitsPerPixel => 2 * orthographicSize / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
		public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
		public void Render() { }
	}
	public struct Ray { public Vector3 origin, direction; public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; } }

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public RenderMode renderMode;
		public int sortingOrder;
		public float scaleFactor = 1;
		public string sortingLayerName;
		public bool overrideSorting;
		public static void ForceUpdateCanvases() { }
	}
	public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem ps;
			public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
			public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
			public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
			public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
			public float duration { get => ps.durationValue; set => ps.durationValue = value; }
			public float simulationSpeed { get => ps.simulationSpeedValue; set => ps.simulationSpeedValue = value; }
			public bool loop { get => ps.loopValue; set => ps.loopValue = value; }
			public int maxParticles { get => ps.maxParticlesValue; set => ps.maxParticlesValue = value; }
		}
		public struct EmissionModule
		{
			internal ParticleSystem ps;
			public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
			public MinMaxCurve rateOverTime { get => ps.rate; set => ps.rate = value; }
			public void SetBursts(Burst[] b) { }
		}
		public struct ShapeModule { public float radius; public Vector3 scale, position; }
		public struct Burst { public Burst(float t, short c) { } }
		public struct MinMaxCurve
		{
			public float constant, constantMin, constantMax;
			public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
			public MinMaxCurve(float a, float b) { constant = b; constantMin = a; constantMax = b; }
			public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
		}
		public struct MinMaxGradient
		{
			public Color color, colorMin, colorMax;
			public MinMaxGradient(Color c) { color = colorMin = colorMax = c; }
			public MinMaxGradient(Color a, Color b) { color = b; colorMin = a; colorMax = b; }
			public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
		}
		internal MinMaxGradient startColor = new MinMaxGradient(Color.white);
		internal MinMaxCurve startSize = 1, startSpeed = 1, startLifetime = 1, rate = 10;
		internal float durationValue = 1, simulationSpeedValue = 1;
		internal bool loopValue, emissionEnabled = true;
		internal int maxParticlesValue = 1000;
		public MainModule main => new MainModule { ps = this };
		public EmissionModule emission => new EmissionModule { ps = this };
		public ShapeModule shape;
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public bool isEmitting => isPlaying;
		public int particleCount { get; private set; }
		public int emitted { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) => Play();
		public void Stop() { isPlaying = false; particleCount = 0; }
		public void Stop(bool withChildren) => Stop();
		public void Stop(bool withChildren, ParticleSystemStopBehavior b) => Stop();
		public void Pause() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Clear(bool withChildren) => Clear();
		public void Emit(int count) { emitted += count; particleCount += count; }
		public void Simulate(float t) { }
	}
	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
	public class ParticleSystemRenderer : Renderer { }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
		public TextAsset() { text = ""; }
		public TextAsset(string text) { this.text = text; }
	}
	public class Font : Object { }
	public class AudioClip : Object { public float length; }
}
