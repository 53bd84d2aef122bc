/*
 * Opens a fixed-size OpenGL window that compares seven TrueType fonts, each printed at a small and
 * a large size, over a shaded background and a coloured triangle, with a frame-rate readout at the
 * top. OnLoad builds all fonts and the sample text once. OnRenderFrame redraws everything each
 * frame from that shared state and updates a running frame-rate average kept in two fields.
 * OnResize resets the viewport and loads a perspective projection, and Main creates the window and
 * runs its loop.
 */
using System;
using System.Drawing;

using OpenTK;
using OpenTK.Audio;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;
using QuickFont;

namespace Test
{
    /// <summary>
    /// The window owns fourteen QFont instances and the text they print; all are created in OnLoad,
    /// so rendering depends on OnLoad having run first.
    /// </summary>
    public class Game : GameWindow
    {
        /// <summary>
        /// Fields are paired by font file: the first digit picks one of the seven files loaded in
        /// OnLoad and the second picks the size, 1 for 9f and 2 for 23f; quickFont72 also prints
        /// the frame-rate line.
        /// </summary>
        QFont quickFont11;
        QFont quickFont12;
        QFont quickFont21;
        QFont quickFont22;
        QFont quickFont31;
        QFont quickFont32;
        QFont quickFont41;
        QFont quickFont42;
        QFont quickFont51;
        QFont quickFont52;
        QFont quickFont61;
        QFont quickFont62;
        QFont quickFont71;
        QFont quickFont72;
        string poem;
        /// <summary>
        /// avgFPS holds the running mean, and avgCNT counts rendered frames and also serves as the
        /// divisor in the averaging step of OnRenderFrame.
        /// </summary>
        float  avgFPS;
        float  avgCNT = 0;

        /// <summary>
        /// The 1200 by 600 size with a fixed border keeps Width - 60, the wrap width of every Print
        /// call, at 1140 pixels, and keeps the hard-coded text positions inside the window.
        /// </summary>
        public Game() : base(1200, 600, GraphicsMode.Default, "OpenTK Quick Start Sample")
        {
            // VSync ties the render rate to the display refresh, which is what the frame-rate
            // readout then reports.
            VSync = VSyncMode.On;
            WindowBorder = WindowBorder.Fixed;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // s1 and s2 are the two sizes passed to the QFont constructors below; each font file
            // is loaded twice, once per size.
            float s1 = 9f;
            float s2 = 23f;
            // Every font is read from this absolute directory, so the sample finds its fonts only
            // where TrueType files are kept at this path.
            string path = "/usr/share/fonts/truetype/";
            quickFont11 = new QFont(path + "DroidSerif-Bold.ttf", s1, FontStyle.Regular);
            // Both sizes of a file get the same dark colour, and drop shadows are turned off on
            // every instance.
            quickFont11.Options.Colour = new Color4(0.1f, 0.1f, 0.1f, 1f);
            quickFont11.Options.DropShadowActive = false;
            quickFont12 = new QFont(path + "DroidSerif-Bold.ttf", s2, FontStyle.Regular);
            quickFont12.Options.Colour = new Color4(0.1f, 0.1f, 0.1f, 1f);
            quickFont12.Options.DropShadowActive = false;

            quickFont21 = new QFont(path + "DejaVuSerif.ttf", s1, FontStyle.Regular);
            quickFont21.Options.Colour = new Color4(0.1f, 0.1f, 0.5f, 1f);
            quickFont21.Options.DropShadowActive = false;
            quickFont22 = new QFont(path + "DejaVuSerif.ttf", s2, FontStyle.Regular);
            quickFont22.Options.Colour = new Color4(0.1f, 0.1f, 0.5f, 1f);
            quickFont22.Options.DropShadowActive = false;

            quickFont31 = new QFont(path + "OpenSans-Light.ttf", s1, FontStyle.Regular);
            quickFont31.Options.Colour = new Color4(0.5f, 0.1f, 0.1f, 1f);
            quickFont31.Options.DropShadowActive = false;
            quickFont32 = new QFont(path + "OpenSans-Light.ttf", s2, FontStyle.Regular);
            quickFont32.Options.Colour = new Color4(0.5f, 0.1f, 0.1f, 1f);
            quickFont32.Options.DropShadowActive = false;

            quickFont41 = new QFont(path + "Tinos-Bold.ttf", s1, FontStyle.Regular);
            quickFont41.Options.Colour = new Color4(0.1f, 0.5f, 0.1f, 1f);
            quickFont41.Options.DropShadowActive = false;
            quickFont42 = new QFont(path + "Tinos-Bold.ttf", s2, FontStyle.Regular);
            quickFont42.Options.Colour = new Color4(0.1f, 0.5f, 0.1f, 1f);
            quickFont42.Options.DropShadowActive = false;

            quickFont51 = new QFont(path + "AnonymousPro-Regular.ttf", s1, FontStyle.Regular);
            quickFont51.Options.Colour = new Color4(0.1f, 0.3f, 0.3f, 1f);
            quickFont51.Options.DropShadowActive = false;
            quickFont52 = new QFont(path + "AnonymousPro-Regular.ttf", s2, FontStyle.Regular);
            quickFont52.Options.Colour = new Color4(0.1f, 0.3f, 0.3f, 1f);
            quickFont52.Options.DropShadowActive = false;

            quickFont61 = new QFont(path + "luximr.ttf", s1, FontStyle.Regular);
            quickFont61.Options.Colour = new Color4(0.3f, 0.1f, 0.3f, 1f);
            quickFont61.Options.DropShadowActive = false;
            quickFont62 = new QFont(path + "luximr.ttf", s2, FontStyle.Regular);
            quickFont62.Options.Colour = new Color4(0.3f, 0.1f, 0.3f, 1f);
            quickFont62.Options.DropShadowActive = false;

            quickFont71 = new QFont(path + "UbuntuMono-R.ttf", s1, FontStyle.Regular);
            quickFont71.Options.Colour = new Color4(0.3f, 0.3f, 0.1f, 1f);
            quickFont71.Options.DropShadowActive = false;
            quickFont72 = new QFont(path + "UbuntuMono-R.ttf", s2, FontStyle.Regular);
            quickFont72.Options.Colour = new Color4(0.3f, 0.3f, 0.1f, 1f);
            quickFont72.Options.DropShadowActive = false;

            // The newline splits each sample into two lines, and the digits and currency signs
            // show how each font renders them; the font file name is appended at print time.
            poem = "Hello out there!!!... Are you feeling fine?\n0123456789 $£€&";
			
			GL.ClearColor(1f, 1f, 1f, 0f);
            // With depth testing off, later drawing simply covers earlier drawing in call order,
            // which is how the text ends up over the background and triangle.
            GL.Disable(EnableCap.DepthTest);
        }

        // method, which gets called automatically by the AppFramework, 
        // to render a frame
        protected override void OnRenderFrame(FrameEventArgs e)
        {
            base.OnRenderFrame(e);
            // Set parameters for current buffer
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            // The quad and triangle are drawn inside the QuickFont block and use the same window
            // pixel coordinates as the text positions, not the perspective matrix loaded in
            // OnResize.
            QFont.Begin();
            // The quad covers the whole window: the corner at (0, 0) is white and the other three
            // are 0.9 grey, so the colour is interpolated into a soft gradient.
            GL.Begin(PrimitiveType.Quads);
            GL.Color3(1.0, 1.0, 1.0); GL.Vertex2(0, 0);
            GL.Color3(0.9f, 0.9f, 0.9f); GL.Vertex2(0, Height);
            GL.Color3(0.9f, 0.9f, 0.9f); GL.Vertex2(Width, Height);
            GL.Color3(0.9f, 0.9f, 0.9f); GL.Vertex2(Width, 0);
            GL.End();

            // The apex sits at (Width/2, 10) and the base 10 pixels inside the bottom corners;
            // each vertex gets a pastel red, green or blue, blended across the face.
            GL.Begin(PrimitiveType.Triangles);
            GL.Color3(System.Drawing.Color.FromArgb(255, 255, 128, 128)); GL.Vertex3(Width/2, 10, 0);
            GL.Color3(System.Drawing.Color.FromArgb(255, 128, 255, 128)); GL.Vertex3(Width - 10, Height-10, 0);
            GL.Color3(System.Drawing.Color.FromArgb(255, 128, 128, 255)); GL.Vertex3(10, Height - 10, 0);
            GL.End();

            // e.Time is the seconds since the previous frame, so 0.0167 seconds gives about 59.9
            // frames per second.
            float fps = (float)(1 / e.Time);
            // For the first eleven frames, while avgCNT runs from 0 to 10, the average just takes
            // the current value; after that it becomes an incremental mean, so with avgCNT 11,
            // avgFPS 60 and fps 50 the update gives 60 + (50 - 60) / 11, about 59.09.
            if(avgCNT <= 10)
                avgFPS  =  fps;
            else
            {
                // Each new frame is weighted 1/avgCNT, so the longer the window runs, the less a
                // single slow frame moves the average.
                avgFPS += (fps - avgFPS) / avgCNT;
            }
            avgCNT++;
            // Printed at (400, 0) in the large UbuntuMono font, with both values formatted to two
            // decimals.
            quickFont72.Print("FPS average: " + avgFPS.ToString("F2") + " - FPS current: " + fps.ToString("F2"), Width - 60, QFontAlignment.Left, new Vector2(400, 0));
            // Small sizes go at x 10 and large sizes at x 400, each pair sharing one y value, with
            // rows stepping down from 40 to 480; every call wraps at Width - 60 and aligns left.
            quickFont11.Print(poem + " (DroidSerif-Bold.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 40));
            quickFont12.Print(poem + " (DroidSerif-Bold.ttf)",Width - 60, QFontAlignment.Left, new Vector2(400, 40));
            quickFont21.Print(poem + " (DejaVuSerif.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 120));
            quickFont22.Print(poem + " (DejaVuSerif.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 120));
            quickFont31.Print(poem + " (OpenSans-Light.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 190));
            quickFont32.Print(poem + " (OpenSans-Light.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 190));
            quickFont41.Print(poem + " (Tinos-Bold.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 270));
            quickFont42.Print(poem + " (Tinos-Bold.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 270));
            quickFont51.Print(poem + " (AnonymousPro-Regular.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 340));
            quickFont52.Print(poem + " (AnonymousPro-Regular.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 340));
            quickFont61.Print(poem + " (luximr.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 400));
            quickFont62.Print(poem + " (luximr.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 400));
            quickFont71.Print(poem + " (UbuntuMono-R.ttf)", Width - 60, QFontAlignment.Left, new Vector2(10, 480));
            quickFont72.Print(poem + " (UbuntuMono-R.ttf)", Width - 60, QFontAlignment.Left, new Vector2(400, 480));

            // Texturing is switched off here so the next frame's quad and triangle, which come
            // before any Print call, are drawn with vertex colours only.
            GL.Disable(EnableCap.Texture2D);
            QFont.End();

            // Swap buffers: 
            // The result of our rendering will become visible upon this call.
            // Каждый OpenTK-window по умолчанию является
            // двойным буфером. Это гарантирует что результат
            // рисования всегда будет виден. 

            SwapBuffers();
        }

        // method which gets called automatically by the AppFramework, 
        // after the window had been resized.

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
			
			// The viewport is matched to the client rectangle so drawing fills the window after
			// each size change.
			GL.Viewport(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width, this.ClientRectangle.Height);

            // Each time the window gets resized, we do have to take care about our "OpenGL Viewport"

            // the FoV is chosen here "arbitrarily"
            // it could be setup also with .NET - methods but personally I see no advantage.
            Matrix4 perspective = Matrix4.CreatePerspectiveFieldOfView((float)Math.PI / 4, Width / (float)Height, 1, 64);

            // this line tells the GPU that we do want to use it for projecting stuff:
            GL.MatrixMode(MatrixMode.Projection);

            //here we do finally give the GPU the new matrix as set in the previous line:
            GL.LoadMatrix(ref perspective);
        }

        // typical entry point for a .NET - application
        [STAThread]
        static void Main()
        {
            // Создаем экземпляр 
            using (Game window = new Game())
            {

                // запускаем его:
                window.Run(30.0);
                // The parameter is the update rate. As VSync is enabled,
                // the rendering speed is limited to your monitor's refresh speed
            }

        }
    }
}
