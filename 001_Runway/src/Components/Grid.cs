using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Runway.Components
{
    /// <summary>
    /// A grid component that draws a grid centered at the world position 0,0,0.
    /// This grid will align horizontally with the X-Z plane of the default Runway.Components.PerspectiveCamera.
    /// </summary>
    public class Grid : RendererComponent
    {
        #region Constructors & Destructors
        /// <summary>
        /// Sets the reference to the renderer and enables the object for drawing.
        /// </summary>
        /// <param name="rendererControl">The Renderer object that holds a reference to this object</param>
        public Grid(Renderer rendererControl) : base(rendererControl)
        {
            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets up the grid for drawing.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the Height of the grid, in World units.
        /// </summary>
        public float Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Length of the grid, in World units.
        /// </summary>
        public float Length
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of line segments to draw for the Height located in each quadrant.
        /// </summary>
        public float HeightSegments
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of line segments to draw for the Length located in each quadrant.
        /// </summary>
        public float LengthSegments
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the position of the grid.  This should be at the center of the grid.
        /// </summary>
        public Vector3 Position
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the grid lines.
        /// </summary>
        public Color GridLineColor
        {
            get;
            set;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Called when the renderer is being updated.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Called when the renderer is being drawn.
        /// </summary>
        public override void Draw()
        {
            if (Enabled)
            {
                // A new effect and vertex declaration are built on every frame from the renderer's
                // current device, and disposed once the frame is drawn.
                BasicEffect effect = new BasicEffect(Renderer.GraphicsDevice, null);
                VertexDeclaration basicEffectVertexDeclaration = new VertexDeclaration(Renderer.GraphicsDevice, VertexPositionColor.VertexElements);
                VertexPositionColor[] linePositions = GenerateXGridLines();
                VertexPositionColor[] linePositionsNegative = GenerateZGridLines();

                // The grid uses the renderer's Camera matrices, so Renderer.Camera must be set
                // before the first Draw.
                effect.View = Renderer.Camera.View;
                effect.World = Matrix.Identity;
                effect.Projection = Renderer.Camera.Projection;
                effect.VertexColorEnabled = true;

                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    Renderer.GraphicsDevice.VertexDeclaration = basicEffectVertexDeclaration;
                    // Each line list primitive takes two vertices, so the primitive count is half
                    // the vertex count.
                    Renderer.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, linePositions, 0, linePositions.Count() / 2);
                    Renderer.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, linePositionsNegative, 0, linePositionsNegative.Count() / 2);
                    pass.End();
                }
                effect.End();
                effect.Dispose();
                basicEffectVertexDeclaration.Dispose();
            }
            base.Draw();
        }
        #endregion

        #region Private methods
        private VertexPositionColor[] GenerateXGridLines()
        {
            // The lines start from the corner at minus half Length and minus half Height around
            // Position.
            Vector3 linePositionOrigin = new Vector3(this.Position.X - (Length / 2), this.Position.Y, this.Position.Z - (Height / 2));
            // Integer truncation applies here. Height 100 with 10 segments gives a step of 10, but
            // Height 25 with 10 segments gives 2, not 2.5.
            int lineSubDivision = (int)(Height / HeightSegments);
            // Two vertices per line plus one extra line. 10 segments gives 22 vertices, which is
            // 11 lines.
            VertexPositionColor[] gridLineVertexData = new VertexPositionColor[(int)(HeightSegments * 2) + 2];
            float[] lineSubDivisionSets = new float[(int)HeightSegments + 1];

            int x;
            for (x = 0; x < lineSubDivisionSets.Length; x++)
            {
                lineSubDivisionSets[x] = lineSubDivision * x;
            }

            int dataArrayIndex = 0;

            for (int i = 0; i < gridLineVertexData.Length - 1; i += 2)
            {
                // This stops once every offset has been used, even if vertex slots remain.
                if (dataArrayIndex == lineSubDivisionSets.Length) break;

                // Each line runs along X for the full Length, offset in Z by the step. With a step
                // of 10 the offsets are 0, 10, 20 and so on.
                Vector3 lineOrigin = new Vector3(0.0f, 0.0f, lineSubDivisionSets[dataArrayIndex]);
                Vector3 lineExtent = new Vector3(this.Length, 0.0f, lineSubDivisionSets[dataArrayIndex]);

                gridLineVertexData[i] = new VertexPositionColor(linePositionOrigin + lineOrigin, this.GridLineColor);
                gridLineVertexData[i + 1] = new VertexPositionColor(linePositionOrigin + lineExtent, this.GridLineColor);

                dataArrayIndex++;
            }
            
            return gridLineVertexData;
        }

        private VertexPositionColor[] GenerateZGridLines()
        {
            Vector3 linePositionOrigin = new Vector3(this.Position.X - (Length / 2), this.Position.Y, this.Position.Z - (Height / 2));
            // This mirrors GenerateXGridLines with the axes swapped. Offsets step along X, and
            // each line runs along Z.
            int lineSubDivision = (int)(Length / LengthSegments);
            VertexPositionColor[] gridLineVertexData = new VertexPositionColor[(int)(LengthSegments * 2) + 2];
            float[] lineSubDivisionSets = new float[(int)LengthSegments + 1];

            int x;
            for (x = 0; x < lineSubDivisionSets.Length; x++)
            {
                lineSubDivisionSets[x] = lineSubDivision * x;
            }

            int dataArrayIndex = 0;

            for (int i = 0; i < gridLineVertexData.Length - 1; i += 2)
            {
                if (dataArrayIndex == lineSubDivisionSets.Length) break;

                Vector3 lineOrigin = new Vector3(lineSubDivisionSets[dataArrayIndex], 0.0f, 0.0f);
                Vector3 lineExtent = new Vector3(lineSubDivisionSets[dataArrayIndex], 0.0f, this.Height);

                gridLineVertexData[i] = new VertexPositionColor(linePositionOrigin + lineOrigin, this.GridLineColor);
                gridLineVertexData[i + 1] = new VertexPositionColor(linePositionOrigin + lineExtent, this.GridLineColor);

                dataArrayIndex++;
            }

            return gridLineVertexData;
        }
        #endregion
    }
}
