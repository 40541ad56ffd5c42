using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Runway.Components
{
    /// <summary>
    /// Draws a small axis gizmo anchored to a corner of the near clip plane, so it stays at a fixed
    /// spot on screen while showing world orientation.
    /// </summary>
    public class AxisGuide : RendererComponent
    {
        public AxisGuide(Renderer renderCom) : base(renderCom)
        { }

        public override void Initialize()
        {
            base.Initialize();
                       
            // Sets the default axis colors (x = red, y = yellow, z = green).
            AxisLength = 0.0075f;
            AxisXColor = Color.Red;
            AxisYColor = Color.Yellow;
            AxisZColor = Color.Green; 
            // Applied after the look-at matrix, so this offset is in view space. A negative Z
            // moves the gizmo slightly further in front of the camera.
            ScreenPosition = new Vector3(0.0f, 0.0f, -0.02f);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public Color AxisXColor { get; set; }
        public Color AxisYColor { get; set; }
        public Color AxisZColor { get; set; }
        public float AxisLength { get; set; }
        public Vector3 ScreenPosition { get; set; }

        public override void Update()
        {
            base.Update();
        }

        public override void Draw()
        {
            if (this.Enabled == true)
            {
                // Draws the axis representation (cross-hair) lines at the center of the screen. The helper lines will always be faced to the 
                // camera and pointing a specific direction at position 0, 0, 0 instead of where the camera is actually pointed.
                BasicEffect effect = new BasicEffect(Renderer.GraphicsDevice, null);
                VertexDeclaration vertexDeclaration = new VertexDeclaration(Renderer.GraphicsDevice, VertexPositionColor.VertexElements);


                // Setup the vertices for the axis position based on color.
                VertexPositionColor[] vertices = 
                {
                    new VertexPositionColor(Vector3.Zero, AxisXColor), 
                    new VertexPositionColor(new Vector3(AxisLength, 0.0f, 0.0f), AxisXColor),
                    new VertexPositionColor(Vector3.Zero, AxisYColor), 
                    new VertexPositionColor(new Vector3(0.0f, AxisLength, 0.0f), AxisYColor),
                    new VertexPositionColor(Vector3.Zero, AxisZColor),
                    new VertexPositionColor(new Vector3(0.0f, 0.0f, AxisLength), AxisZColor)
                };

                // Gets the camera position, view and frustum.
                Matrix cameraPosition = Matrix.Invert(Renderer.Camera.View);
                BoundingFrustum frustum = new BoundingFrustum(this.Renderer.Camera.View * this.Renderer.Camera.Projection);
                
                // Gets the frustum corners so we can keep the axis positioned on the screen as we move.
                Vector3[] corners = frustum.GetCorners();
                // Index 3 is one of the four near-plane corners that GetCorners returns first; it
                // moves with the camera, which keeps the gizmo in place on screen.
                Vector3 initialTranslation = corners[3];
                cameraPosition.Translation = initialTranslation;

                effect.View = Matrix.CreateLookAt(Renderer.Camera.CameraPosition, cameraPosition.Forward, Vector3.Up)
                                    * Matrix.CreateTranslation(ScreenPosition);

                // Set the world view to the frustum camera's position, so the axes always face the rendering camera.
                effect.World = Matrix.CreateTranslation(cameraPosition.Translation);
                effect.Projection = Renderer.Camera.Projection;
                effect.VertexColorEnabled = true;
                effect.Begin();

                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    Renderer.GraphicsDevice.VertexDeclaration = vertexDeclaration;
                    // Six vertices in a LineList give three axis lines.
                    Renderer.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, vertices, 0, 3);
                    pass.End();
                }
                effect.End();
                effect.Dispose();
                vertexDeclaration.Dispose();
            }

            base.Draw();
        }
    }
}
