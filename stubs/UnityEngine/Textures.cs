// Stand-in for Unity's textures and render textures. Nothing is rendered: a render texture keeps
// blank pixels, Texture2D.ReadPixels copies them from RenderTexture.active (or from the screen,
// blank too, when none is active), and EncodeToPNG writes a valid PNG (zlib from
// System.IO.Compression). Pixels are kept as RGB bytes, bottom row first, as Unity keeps them.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int pixelWidth;
		internal int pixelHeight;
		internal byte[] pixels;

		internal void Allocate(int width, int height)
		{
			pixelWidth = width;
			pixelHeight = height;
			pixels = new byte[width * height * 3];
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Allocate(width, height);
		}

		/// <summary>Copies the source rect of the active render texture to (destX, destY); what lies outside either is left.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (dx < 0 || dy < 0 || dx >= pixelWidth || dy >= pixelHeight) continue;
					bool inside = from != null && sx >= 0 && sy >= 0 && sx < from.pixelWidth && sy < from.pixelHeight;
					for (int c = 0; c < 3; c++)
						pixels[(dy * pixelWidth + dx) * 3 + c] = inside ? from.pixels[(sy * from.pixelWidth + sx) * 3 + c] : (byte)0;
				}
			}
		}

		/// <summary>An 8-bit RGB PNG of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, pixelWidth);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), pixelHeight);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			MemoryStream data = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				for (int y = pixelHeight - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					zlib.Write(pixels, y * pixelWidth * 3, pixelWidth * 3);
				}
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
			data.CopyTo(typeAndData, 4);
			byte[] word = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
			png.Write(word);
			png.Write(typeAndData);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typeAndData)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
			}
			BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
			png.Write(word);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			Allocate(width, height);
		}

		public static RenderTexture active { get; set; }
	}
}
