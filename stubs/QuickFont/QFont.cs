// Stand-in for the QuickFont library, which no registry serves: only what src/Test/Game.cs calls.
// Glyphs are rasterised from the TrueType file by StbTrueTypeSharp and drawn as textured quads.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using StbTrueTypeSharp;

namespace QuickFont
{
    public enum QFontAlignment { Left }

    public class QFontRenderOptions
    {
        public Color4 Colour = Color4.White;
        public bool DropShadowActive;
    }

    public class QFont
    {
        class Glyph
        {
            public int X, Y, Width, Height, XOffset, YOffset;
            public float Advance;
        }

        const int AtlasWidth = 512;
        const string NonAsciiCharacters = "£€";

        public QFontRenderOptions Options = new QFontRenderOptions();
        readonly Dictionary<char, Glyph> glyphs = new Dictionary<char, Glyph>();
        readonly int texture, atlasHeight;
        readonly float baseline, lineHeight;

        // size is in points at 96 dpi; the face drawn is the file's own, whatever the style.
        public unsafe QFont(string fileName, float size, FontStyle style)
        {
            StbTrueType.stbtt_fontinfo font = StbTrueType.CreateFont(File.ReadAllBytes(fileName), 0);
            float scale = StbTrueType.stbtt_ScaleForMappingEmToPixels(font, size * 96f / 72f);
            int ascent, descent, lineGap, x = 0, y = 0, rowHeight = 0;
            StbTrueType.stbtt_GetFontVMetrics(font, &ascent, &descent, &lineGap);
            baseline = (float)Math.Ceiling(ascent * scale);
            lineHeight = (float)Math.Ceiling((ascent - descent + lineGap) * scale);

            List<char> characters = new List<char>(NonAsciiCharacters);
            for (char c = ' '; c <= '~'; c++)
                characters.Add(c);
            foreach (char c in characters)
            {
                int x0, y0, x1, y1, advance, bearing;
                StbTrueType.stbtt_GetCodepointBitmapBox(font, c, scale, scale, &x0, &y0, &x1, &y1);
                StbTrueType.stbtt_GetCodepointHMetrics(font, c, &advance, &bearing);
                if (x + x1 - x0 > AtlasWidth)
                {
                    x = 0;
                    y += rowHeight + 1;
                    rowHeight = 0;
                }
                glyphs[c] = new Glyph { X = x, Y = y, Width = x1 - x0, Height = y1 - y0, XOffset = x0, YOffset = y0, Advance = advance * scale };
                x += x1 - x0 + 1;
                rowHeight = Math.Max(rowHeight, y1 - y0);
            }
            atlasHeight = y + rowHeight;

            byte[] alpha = new byte[AtlasWidth * atlasHeight];
            fixed (byte* pixels = alpha)
                foreach (KeyValuePair<char, Glyph> g in glyphs)
                    StbTrueType.stbtt_MakeCodepointBitmap(font, pixels + g.Value.Y * AtlasWidth + g.Value.X, g.Value.Width, g.Value.Height, AtlasWidth, scale, scale, g.Key);

            texture = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, texture);
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Alpha, AtlasWidth, atlasHeight, 0, PixelFormat.Alpha, PixelType.UnsignedByte, alpha);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
        }

        // Pushes both matrices and sets a pixel projection over the viewport: origin top left, y down.
        public static void Begin()
        {
            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0, viewport[2], viewport[3], 0, -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
        }

        public static void End()
        {
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PopMatrix();
        }

        // Leaves texturing and blending on.
        public void Print(string text, float maxWidth, QFontAlignment alignment, Vector2 position)
        {
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.BindTexture(TextureTarget.Texture2D, texture);
            if (Options.DropShadowActive)
                PrintText(text, maxWidth, position + new Vector2(2, 2), new Color4(0f, 0f, 0f, 0.5f));
            PrintText(text, maxWidth, position, Options.Colour);
        }

        // "\n" starts a new line; a line that would run past maxWidth breaks at its last space.
        void PrintText(string text, float maxWidth, Vector2 position, Color4 colour)
        {
            GL.Color4(colour);
            GL.Begin(PrimitiveType.Quads);
            float y = position.Y;
            foreach (string paragraph in text.Split('\n'))
            {
                string line = null;
                foreach (string word in paragraph.Split(' '))
                {
                    if (line != null && Measure(line + " " + word) > maxWidth)
                    {
                        PrintLine(line, position.X, y);
                        y += lineHeight;
                        line = null;
                    }
                    line = line == null ? word : line + " " + word;
                }
                PrintLine(line, position.X, y);
                y += lineHeight;
            }
            GL.End();
        }

        float Measure(string line)
        {
            float width = 0;
            Glyph g;
            foreach (char c in line)
                if (glyphs.TryGetValue(c, out g))
                    width += g.Advance;
            return width;
        }

        void PrintLine(string line, float x, float y)
        {
            Glyph g;
            foreach (char c in line)
            {
                if (!glyphs.TryGetValue(c, out g))
                    continue;
                float left = (float)Math.Round(x) + g.XOffset, top = (float)Math.Round(y) + baseline + g.YOffset;
                float u0 = g.X / (float)AtlasWidth, v0 = g.Y / (float)atlasHeight;
                float u1 = (g.X + g.Width) / (float)AtlasWidth, v1 = (g.Y + g.Height) / (float)atlasHeight;
                GL.TexCoord2(u0, v0); GL.Vertex2(left, top);
                GL.TexCoord2(u0, v1); GL.Vertex2(left, top + g.Height);
                GL.TexCoord2(u1, v1); GL.Vertex2(left + g.Width, top + g.Height);
                GL.TexCoord2(u1, v0); GL.Vertex2(left + g.Width, top);
                x += g.Advance;
            }
        }
    }
}
