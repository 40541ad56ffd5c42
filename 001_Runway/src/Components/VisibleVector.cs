/*
 * Draws debug lines in world space through the renderer's camera. When DrawAxes is set, it first
 * draws three axis lines through the origin: x in red, y in yellow and z in green, each running
 * from -10 to 10. It then draws one white line from the origin to each point in Vectors. Draw
 * creates a new effect and vertex declaration, draws everything inside one Begin/End of that
 * effect, and disposes both before returning.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Runway.Components
{
    public class VisibleVector : RendererComponent
    {
        /// <summary>
        /// Each of these holds an object only for the length of one Draw call, which creates it and
        /// disposes of it.
        /// </summary>
        private BasicEffect effect;
        private VertexDeclaration vertexDeclaration;
        /// <summary>
        /// Each point becomes the far end of a line that starts at the origin. Draw enumerates
        /// whatever list is assigned through the setter.
        /// </summary>
        private List<Vector3> vectors;
        /// <summary>
        /// Scratch buffer that Draw replaces for the axes and again for each vector line.
        /// </summary>
        private VertexPositionColor[] vectorLines;

        public VisibleVector(Renderer rCom)
            : base(rCom)
        {
            vectors = new List<Vector3>();
        }

        public List<Vector3> Vectors
        {
            get { return vectors; }
            set { vectors = value; }
        }

        public bool DrawAxes { get; set; }
        
        public override void Dispose()
        {
            base.Dispose();
        }
        
        public override void Initialize()
        {    
            base.Initialize();
        }
        
        public override void Update()
        {
            base.Update();
        }
        
        public override void Draw()
        {
            if (this.Enabled == true)
            {
                // The effect and declaration are created again every frame this component draws,
                // and disposed once the frame is drawn.
                effect = new BasicEffect(RendererGraphicsDevice, null);
                effect.VertexColorEnabled = true;
                vertexDeclaration = new VertexDeclaration(RendererGraphicsDevice, VertexPositionColor.VertexElements);

                effect.View = Renderer.Camera.View;
                effect.Projection = Renderer.Camera.Projection;
                // Identity world means vertex positions are drawn as world coordinates.
                effect.World = Matrix.Identity;
                effect.Begin();

                if (DrawAxes == true)
                {
                    // In a LineList each pair of vertices is one segment, so these six vertices
                    // make three axis lines.
                    vectorLines = new VertexPositionColor[6]
                    {
                        new VertexPositionColor(new Vector3(10.0f, 0.0f, 0.0f), Color.Red),
                        new VertexPositionColor(new Vector3(-10.0f, 0.0f, 0.0f), Color.Red),
                        new VertexPositionColor(new Vector3(0.0f, 10.0f, 0.0f), Color.Yellow),
                        new VertexPositionColor(new Vector3(0.0f, -10.0f, 0.0f), Color.Yellow),
                        new VertexPositionColor(new Vector3(0.0f, 0.0f, 10.0f), Color.Green),
                        new VertexPositionColor(new Vector3(0.0f, 0.0f, -10.0f), Color.Green)
                    };

                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Begin();

                        RendererGraphicsDevice.VertexDeclaration = vertexDeclaration;
                        RendererGraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, vectorLines, 0, 3);
                        pass.End();
                    }
                }

                // An empty list adds no lines, so only the axes are drawn, if DrawAxes is set.
                foreach (Vector3 v in vectors)
                {
                    // For example, v = (1, 2, 3) gives one white segment from (1, 2, 3) to the
                    // origin, drawn as a single primitive.
                    vectorLines = new VertexPositionColor[2]
                    {
                        new VertexPositionColor(v, Color.White),
                        new VertexPositionColor(Vector3.Zero, Color.White)
                    };

                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Begin();

                        RendererGraphicsDevice.VertexDeclaration = vertexDeclaration;
                        RendererGraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, vectorLines, 0, 1);
                        pass.End();
                    }
                }


                // The effect is ended before it is disposed, and the declaration is released after
                // every line has been drawn.
                effect.End();
                effect.Dispose();
                vertexDeclaration.Dispose();
            }

            base.Draw();
        }
    }
}
