// Stand-in for the Unity engine: PNG loading and encoding (an RGBA PNG of the texture's pixels), both by the BigGustave package.
using System;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);

        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null || data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            // BigGustave decodes the PNG; its rows run from the top, the texture's from the bottom.
            BigGustave.Png png = BigGustave.Png.Open(data);
            tex.width = png.Width;
            tex.height = png.Height;
            for (int y = 0; y < png.Height; y++)
                for (int x = 0; x < png.Width; x++)
                {
                    BigGustave.Pixel p = png.GetPixel(x, y);
                    tex.SetPixel(x, png.Height - 1 - y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
                }
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = Math.Max(1, tex.width), h = Math.Max(1, tex.height);
            // BigGustave writes the PNG, rows from the top, as it reads them.
            BigGustave.PngBuilder png = BigGustave.PngBuilder.Create(w, h, true);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = tex.GetPixel(x, h - 1 - y);
                    png.SetPixel(new BigGustave.Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, y);
                }
            return png.Save(new BigGustave.PngBuilder.SaveOptions());
        }

        static byte Byte(float f) => (byte)Math.Clamp((int)Math.Round(f * 255), 0, 255);
    }
}
