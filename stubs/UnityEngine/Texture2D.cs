// Stand-in for the Unity engine (not Unity): an image in memory; the screen it reads is blank (black); EncodeToPNG writes a real PNG.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        readonly int w, h;
        readonly Color[] pixels;

        /// <summary>
        /// Format and mipmap are ignored here; in Unity they set the pixel storage and whether a
        /// mip chain is made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width;
            h = height;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0, 0, 0);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x >= 0 && destX + x < w && destY + y >= 0 && destY + y < h)
                        pixels[(destY + y) * w + destX + x] = new Color(0, 0, 0);
        }

        /// <summary>
        /// Empty here; Unity's Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = h - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < w; x++)
                    {
                        Color c = pixels[y * w + x];
                        z.WriteByte(Byte(c.r));
                        z.WriteByte(Byte(c.g));
                        z.WriteByte(Byte(c.b));
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            Put(ihdr, 0, (uint)w);
            Put(ihdr, 4, (uint)h);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float f) { return (byte)System.Math.Round(Mathf.Clamp01(f) * 255); }

        static void Put(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            Put(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            Put(b, b.Length - 4, ~crc);
            s.Write(b, 0, b.Length);
        }
    }
}
