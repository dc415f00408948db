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
		Material mat;
		public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Both setters drop their values here, while Unity keeps them as global shader properties
		/// that Shader.GetGlobalColor and Shader.GetGlobalFloat return.
		/// </summary>
		public static void SetGlobalColor(string n, Color c) { }
		public static void SetGlobalFloat(string n, float f) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader s) { }
		T Get<T>(string n, T d) => values.TryGetValue(n, out var v) && v is T t ? t : d;
		public void SetColor(string n, Color c) => values[n] = c;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float f) => values[n] = f;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetTexture(string n, Texture t) => values[n] = t;
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}
	public enum TextureFormat { RGBA32 = 4 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int w, int h) : this(w, h, TextureFormat.RGBA32, false) { }
		public Texture2D(int w, int h, TextureFormat f, bool mip) { Reinitialize(w, h); }
		public bool Reinitialize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] c) => Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length));
		public void Apply() { }
		/// <summary>
		/// Loads only the whole pixels that fit and ignores any short tail, where Unity throws when
		/// too little data is given for the texture.
		/// </summary>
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

	public static class ScreenCapture
	{
		public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
		/// <summary>
		/// superSize is ignored, so the texture keeps the screen size, while Unity multiplies the
		/// capture's resolution by that factor.
		/// </summary>
		public static Texture2D CaptureScreenshotAsTexture(int superSize) => CaptureScreenshotAsTexture();
	}

	public class Sprite : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; }
	}
	public static class Graphics { public static void DrawMesh(Mesh m, Matrix4x4 mat, Material material, int layer) { } }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Only the object's active state is checked, not whether the Camera component is enabled,
		/// which Unity's Camera.main also requires.
		/// </summary>
		public static Camera main => Engine.AllObjects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public float orthographicSize = 5;
		// Orthographic projection of a screen of Screen.width x Screen.height pixels.
		float UnitsPerPixel => 2 * orthographicSize / Screen.height;
		/// <summary>
		/// The camera's rotation is ignored in both conversions, while Unity applies it.
		/// </summary>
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
		public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Play(bool withChildren) => Play();
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}
}
