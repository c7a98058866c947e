// Stand-in for the Unity engine: sprites, textures and WWW for file:// URLs; sizes are kept, pixels are not.
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>
		/// The rect's size over pixelsPerUnit, in world units.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
		}
	}

	/// <summary>
	/// Reads a file:// URL at once; the picture's size comes from the PNG header. A file that can't
	/// be read gives an error and, as in Unity, an 8 x 8 texture.
	/// </summary>
	public class WWW
	{
		private readonly int _width = 8, _height = 8;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			try
			{
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(path))
				{
					stream.ReadExactly(header);
				}
				_width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
				_height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
			}
			catch (IOException e)
			{
				error = e.Message;
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error { get; private set; }

		public Texture2D texture
		{
			get { return new Texture2D(_width, _height, TextureFormat.ARGB32, false); }
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.width = _width;
			texture.height = _height;
		}
	}
}
