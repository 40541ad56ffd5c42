// Stand-in for XNA 3.1's graphics device (the real one needs Direct3D): a plain device that keeps
// what is set on it and draws nothing; Present shows the colour of the last Clear in the window.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum DeviceType { Hardware = 1, Reference = 2, NullReference = 4 }
    public enum GraphicsDeviceStatus { Normal, Lost, NotReset }
    public enum MultiSampleType { None = 0, NonMaskable = 1, TwoSamples = 2, FourSamples = 4, EightSamples = 8, SixteenSamples = 16 }
    public enum SurfaceFormat { Unknown = -1, Color = 1, Bgr32 = 2, Bgr565 = 3, Bgra5551 = 4, Bgra4444 = 6, Bgra1010102 = 8 }
    public enum DepthFormat { Unknown = -1, Depth15Stencil1 = 56, Depth16 = 54, Depth24 = 51, Depth24Stencil8 = 48, Depth24Stencil4 = 50, Depth32 = 52 }
    public enum FillMode { Point = 1, WireFrame = 2, Solid = 3 }
    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
        event EventHandler DeviceCreated;
        event EventHandler DeviceDisposing;
        event EventHandler DeviceReset;
        event EventHandler DeviceResetting;
    }

    public sealed class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get; } = new GraphicsAdapter();
    }

    public class PresentationParameters
    {
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public int BackBufferHeight { get; set; }
        public int BackBufferWidth { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public int MultiSampleQuality { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }

        public float AspectRatio
        {
            get { return Width != 0 && Height != 0 ? (float)Width / Height : 0f; }
        }
    }

    public sealed class RenderState
    {
        public RenderState() { FillMode = FillMode.Solid; }

        public FillMode FillMode { get; set; }
        public float DepthBias { get; set; }
    }

    public sealed class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }
        public int OffsetInBytes { get; private set; }
        public int VertexStride { get; private set; }

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            VertexBuffer = vb;
            OffsetInBytes = offsetInBytes;
            VertexStride = vertexStride;
        }
    }

    public sealed class VertexStreamCollection
    {
        private readonly VertexStream[] streams = { new VertexStream(), new VertexStream() };

        public VertexStream this[int index] { get { return streams[index]; } }
    }

    public class GraphicsDevice : IDisposable
    {
        private readonly IntPtr windowHandle;
        private Color clearColor = Color.Black;

        public GraphicsDevice(GraphicsAdapter adapter, DeviceType deviceType, IntPtr renderWindowHandle, PresentationParameters presentationParameters)
        {
            windowHandle = renderWindowHandle;
            RenderState = new RenderState();
            Vertices = new VertexStreamCollection();
            Reset(presentationParameters);
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public GraphicsDeviceStatus GraphicsDeviceStatus { get { return GraphicsDeviceStatus.Normal; } }
        public Viewport Viewport { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexStreamCollection Vertices { get; private set; }
        public RenderState RenderState { get; private set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Applies new presentation parameters; as with Direct3D in a window, a zero back buffer size
        /// takes the window's client size. The viewport covers the new back buffer.
        /// </summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Control window = Control.FromHandle(windowHandle);
            if (window != null && presentationParameters.BackBufferWidth == 0)
                presentationParameters.BackBufferWidth = window.ClientSize.Width;
            if (window != null && presentationParameters.BackBufferHeight == 0)
                presentationParameters.BackBufferHeight = window.ClientSize.Height;
            Viewport = new Viewport { Width = presentationParameters.BackBufferWidth, Height = presentationParameters.BackBufferHeight, MaxDepth = 1 };
        }

        public void Clear(Color color) { clearColor = color; }

        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
            Control window = Control.FromHandle(overrideWindowHandle != IntPtr.Zero ? overrideWindowHandle : windowHandle);
            if (window == null) return;
            Rectangle area = sourceRectangle ?? new Rectangle(0, 0, window.ClientSize.Width, window.ClientSize.Height);
            using (System.Drawing.Graphics g = window.CreateGraphics())
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(clearColor.A, clearColor.R, clearColor.G, clearColor.B)))
                g.FillRectangle(brush, area.X, area.Y, area.Width, area.Height);
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) { }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }

        public void Dispose() { IsDisposed = true; }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }
        public Color(Vector3 vector) : this(ToByte(vector.X), ToByte(vector.Y), ToByte(vector.Z)) { }

        private static byte ToByte(float value) { return (byte)Math.Round(Math.Min(1f, Math.Max(0f, value)) * 255); }

        public Vector3 ToVector3() { return new Vector3(R / 255f, G / 255f, B / 255f); }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }

        public static bool operator ==(Color a, Color b) { return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return (R << 24) | (G << 16) | (B << 8) | A; }
    }

    public struct VertexElement { }

    public class VertexDeclaration : IDisposable
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { Elements = elements; }

        public void Dispose() { }

        internal VertexElement[] Elements { get; private set; }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color) { Position = position; Color = color; }

        public static readonly VertexElement[] VertexElements = new VertexElement[2];
    }

    /// <summary>Holds its vertex positions.</summary>
    public class VertexBuffer
    {
        internal VertexBuffer(Vector3[] positions) { Positions = positions; }

        internal Vector3[] Positions { get; private set; }
    }

    /// <summary>Holds its triangle indices.</summary>
    public class IndexBuffer
    {
        internal IndexBuffer(int[] indices) { Indices = indices; }

        internal int[] Indices { get; private set; }
    }

    public abstract class Texture { }

    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height) { Width = width; Height = height; }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class Texture3D : Texture { }
}
