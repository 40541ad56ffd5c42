/*
 * Overlays one ModelMesh as wire lines on top of its solid render. Draw switches the device to
 * wireframe fill and sets a small depth bias. It draws each mesh part from the mesh's shared index
 * and vertex buffers with a BasicEffect tinted WireColor and placed at WorldMatrix. It then
 * restores solid fill and zero bias so that later drawing is unaffected. Mesh and WorldMatrix are
 * supplied from outside; ModelRenderer sets Mesh when a mesh is selected and refreshes WorldMatrix
 * every frame. A private helper builds a red outline from the corners of a box around the mesh's
 * bounding sphere.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Runway.Components
{
    public class WireframeBoundingBox : RendererComponent
    {
        public WireframeBoundingBox(Renderer renderCom)
            : base(renderCom)
        {
            // These are the defaults; ModelRenderer replaces WireColor with red.
            WireColor = Color.White;
            // The negative bias moves the wire depth slightly toward the camera, so lines drawn
            // over the same triangles as the solid mesh are not hidden by them in the depth test.
            DepthBias = -0.000001f;
        }

        public ModelMesh Mesh { get; set; }
        public Model MeshParent { get; set; }
        /// <summary>
        /// Expected to be the absolute transform of the mesh's parent bone, so the wires line up
        /// with the solid mesh drawn by the same bones.
        /// </summary>
        public Matrix WorldMatrix { get; set; }
        public Color WireColor { get; set; }
        public float DepthBias { get; set; }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void  Update()
        {
 	         base.Update();
        }

        public override void Draw()
        {
            // Nothing is drawn until a mesh has been assigned and the component is enabled.
            if (this.Enabled && Mesh != null)
            {
                if (WorldMatrix != null)
                {
                    // Render the mesh as a wireframe at the world matrix location.
                    BasicEffect effect = new BasicEffect(Renderer.GraphicsDevice, null);
                    // The fill mode and depth bias stay on the device until they are reset after
                    // the parts are drawn, so the reset must follow the draw.
                    this.Renderer.GraphicsDevice.RenderState.FillMode = FillMode.WireFrame;
                    this.Renderer.GraphicsDevice.RenderState.DepthBias = this.DepthBias;
                    
                    // Vertex colors are not enabled, so the diffuse color alone tints every line.
                    effect.DiffuseColor = this.WireColor.ToVector3();
                    effect.World = this.WorldMatrix;
                    effect.View = Renderer.Camera.View;
                    effect.Projection = Renderer.Camera.Projection;
                    effect.Begin();
                    // Only the technique's first pass is applied to all parts.
                    effect.CurrentTechnique.Passes[0].Begin();

                    // Draw the mesh now.
                    Renderer.GraphicsDevice.Indices = Mesh.IndexBuffer;
                    // All parts share the mesh's index buffer and vertex buffer. Each part chooses
                    // its own declaration, offset and stride before it is drawn.
                    foreach (ModelMeshPart mp in Mesh.MeshParts)
                    {
                        Renderer.GraphicsDevice.VertexDeclaration = mp.VertexDeclaration;
                        // Stream 0 reads this part's vertices starting at StreamOffset, with
                        // VertexStride bytes for each vertex.
                        Renderer.GraphicsDevice.Vertices[0].SetSource(Mesh.VertexBuffer, mp.StreamOffset, mp.VertexStride);

                        // BaseVertex is added to each index, and StartIndex with PrimitiveCount
                        // selects this part's triangles. With wireframe fill, only the triangle
                        // edges appear.
                        Renderer.GraphicsDevice.DrawIndexedPrimitives(
                            PrimitiveType.TriangleList, // Primitive
                            mp.BaseVertex,              // BaseVertex
                            0,                          // MinVertexIndex
                            mp.NumVertices,             // NumVertices
                            mp.StartIndex,              // StartIndex
                            mp.PrimitiveCount);         // PrimitiveCount
                    }
                    effect.CurrentTechnique.Passes[0].End();
                    effect.End();
                    effect.Dispose();
                    // Restores solid fill and no bias so the next frame's model draw renders
                    // normally.
                    this.Renderer.GraphicsDevice.RenderState.FillMode = FillMode.Solid;
                    this.Renderer.GraphicsDevice.RenderState.DepthBias = 0;
                }
               
            }
            
            base.Draw();
        }

        /// <summary>
        /// Builds an axis-aligned box that encloses the mesh's bounding sphere and joins corners 0
        /// to 7 in order with red lines. For example, a sphere centred at the origin with radius 1
        /// gives the box from (-1, -1, -1) to (1, 1, 1). Drawing seven line primitives uses the
        /// first 14 vertices of the array.
        /// </summary>
        private void DrawBoundingBoxOutline()
        {
            BasicEffect effect = new BasicEffect(Renderer.GraphicsDevice, null);

            VertexDeclaration vertexDeclaration = new VertexDeclaration(Renderer.GraphicsDevice, VertexPositionColor.VertexElements);
            BoundingBox bb = BoundingBox.CreateFromSphere(this.Mesh.BoundingSphere);

            Vector3[] corners = bb.GetCorners();
            VertexPositionColor[] vertices = 
            { 
                new VertexPositionColor(corners[0], Color.Red), 
                new VertexPositionColor(corners[1], Color.Red),
                new VertexPositionColor(corners[1], Color.Red), 
                new VertexPositionColor(corners[2], Color.Red),
                new VertexPositionColor(corners[2], Color.Red), 
                new VertexPositionColor(corners[3], Color.Red),
                new VertexPositionColor(corners[3], Color.Red), 
                new VertexPositionColor(corners[4], Color.Red),
                new VertexPositionColor(corners[4], Color.Red), 
                new VertexPositionColor(corners[5], Color.Red),
                new VertexPositionColor(corners[5], Color.Red), 
                new VertexPositionColor(corners[6], Color.Red),
                new VertexPositionColor(corners[6], Color.Red), 
                new VertexPositionColor(corners[7], Color.Red),
                new VertexPositionColor(corners[7], Color.Red),
            }; 

            effect.VertexColorEnabled = true;
            effect.View = Renderer.Camera.View;
            effect.Projection = Renderer.Camera.Projection;
            // The box is built in mesh space, so the mesh's world matrix places it.
            effect.World = this.WorldMatrix;
            effect.Begin();

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                Renderer.GraphicsDevice.VertexDeclaration = vertexDeclaration;
                Renderer.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, vertices, 0, 7);
                pass.End();
            }
            effect.End();
        }
    }
}
