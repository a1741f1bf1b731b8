// Stand-in for the Unity engine: asset holders (TextAsset, Texture/Texture2D, Sprite, Material, Shader, Font, AudioClip, AnimationClip).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] _bytes;
		internal string _text;

		public TextAsset() { _text = ""; _bytes = new byte[0]; }

		public string text { get { return _text ?? (_text = DecodeText(_bytes)); } }

		static string DecodeText(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}

		public override string ToString() { return text; }
	}

	public enum FilterMode { Bilinear = 1 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5, ETC_RGB4 = 34 }

	public class Texture : Object
	{
		internal int _width, _height;
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		public bool Resize(int width, int height)
		{
			_width = Math.Max(0, width);
			_height = Math.Max(0, height);
			_pixels = new Color[_width * _height];
			return true;
		}

		public void SetPixel(int x, int y, Color color)
		{
			// Coordinates outside the texture are silently dropped here, while Unity clamps or
			// repeats them according to the texture's wrap mode.
			if (x < 0 || y < 0 || x >= _width || y >= _height) return;
			_pixels[y * _width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != _pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data");
			Array.Copy(colors, _pixels, colors.Length);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight || x < 0 || y < 0 || x + blockWidth > _width || y + blockHeight > _height)
				throw new ArgumentException("Texture2D.SetPixels: the block does not fit the texture or the data");
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, _pixels, (y + j) * _width + x, blockWidth);
		}

		// the held pixels as an 8-bit RGBA PNG (rows bottom-up in the texture, top-down in the file)
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = _height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < _width; x++)
				{
					Color32 c = _pixels[y * _width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, _width);
			BigEndian(ihdr, 4, _height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			BigEndian(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			byte[] c = new byte[4];
			BigEndian(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}

		/// <summary>
		/// Does nothing here, while Unity's Apply uploads the pixels changed by SetPixel and
		/// SetPixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Reads the size from a PNG or JPEG header; pixels are not decoded (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			// Resize allocates a fresh array, so after any load every pixel is the default
			// all-zero Color, not the image. Data whose size can't be read leaves an 8 by 8
			// texture of such pixels.
			int w, h;
			if (!ImageSize(data, out w, out h))
			{
				Resize(8, 8);
				return false;
			}
			Resize(w, h);
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					int len = (d[i + 2] << 8) | d[i + 3];
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		internal Rect _rect;

		public Rect rect { get { return _rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

		/// <summary>
		/// Only the rect and the texture's name are kept. The pivot, pixelsPerUnit and the texture
		/// itself are ignored, unlike Unity, whose sprite reports them back.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s._rect = rect;
			s._name = texture != null ? texture.name : "";
			return s;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Empty here, while Unity prewarms the loaded shaders so their first use does not stall.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> _props = new System.Collections.Generic.Dictionary<string, object>();
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		public Material(Shader shader) { this.shader = shader; _name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			_name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			foreach (var kv in source._props) _props[kv.Key] = kv.Value;
		}

		public void SetFloat(string name, float value) { _props[name] = value; }
	}

	public sealed class MaterialPropertyBlock
	{
		readonly System.Collections.Generic.Dictionary<string, object> _props = new System.Collections.Generic.Dictionary<string, object>();
		internal void CopyFrom(MaterialPropertyBlock o) { _props.Clear(); foreach (var kv in o._props) _props[kv.Key] = kv.Value; }
		public void SetColor(string name, Color value) { _props[name] = value; }
		public void SetFloat(string name, float value) { _props[name] = value; }
		public void Clear() { _props.Clear(); }
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		/// <summary>
		/// Fixed at one second unless the library sets it internally, while Unity reports the
		/// clip's real duration.
		/// </summary>
		internal float _length = 1f;
		public float length { get { return _length; } }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Fixed at one second unless the library sets it internally, while Unity reports the
		/// clip's real duration.
		/// </summary>
		internal float _length = 1f;
		public float length { get { return _length; } }
		// the animation events of a clip from controller data
		internal sealed class Event { public float Time; public string Function; public object Parameter; }
		[NonSerialized] internal readonly System.Collections.Generic.List<Event> _events = new System.Collections.Generic.List<Event>();
		internal string _next; // the state the controller exits to when the clip ends
		public WrapMode wrapMode { get; set; }
	}

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AssetBundle : Object
	{
	}
}
