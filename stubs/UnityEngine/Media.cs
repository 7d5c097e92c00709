// Stand-in for Unity's media types: Sprite, Texture2D, AudioClip (blank placeholders) and the
// components Animation, AudioSource, ParticleSystem and Renderer, which keep plain state and draw,
// sound and fire nothing.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	// Keeps the PNG bytes it loaded; its size is read from the PNG header.
	public sealed class Texture2D : Object
	{
		byte[] png;
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		// True for PNG data (JPEG and others keep the current size).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			png = data;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		// The loaded bytes, or a transparent PNG of this size.
		public byte[] EncodeToPNG() => png ?? BlankPng(width, height);

		static byte[] BlankPng(int w, int h)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + w * 4];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Be(ihdr, 0, w); Be(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Be(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4];
			Be(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public sealed class AudioClip : Object { }

	public sealed class AnimationClip : Object { }

	// Play(name) records the clip name in lastPlayed; nothing is animated and no event fires.
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		/// <summary>Stand-in only: the name of the clip most recently played (null before any or after Stop).</summary>
		public string lastPlayed;

		public bool Play() { lastPlayed = clip != null ? clip.name : ""; return true; }
		public bool Play(string animation) { lastPlayed = animation; return true; }
		public void Stop() => lastPlayed = null;
		public void Rewind() { }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}
}
