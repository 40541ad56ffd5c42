/*
 * Shows a loaded Model with a shader chosen for each mesh, along with an axis guide, a ground grid
 * and a wireframe overlay for the selected mesh. Initialize creates the camera and the helper
 * components and registers them with the base renderer before calling the base Initialize. Each
 * Draw clears the screen, renders every mesh through the shader stored under its name in
 * MeshShaders, and then passes the selected mesh's absolute bone transform to the wireframe.
 * MeshShaders needs an entry for every mesh name before Draw runs, which ApplyDefaultShaderToModel
 * provides. ZoomExtents fits the camera position and the grid to the model's bounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using Runway.Components;
using Runway.Graphics.Shaders;

namespace Runway
{
    public class ModelRenderer : Renderer
    {
        /// <summary>
        /// These backing fields mirror the Enabled flags of the axis guide and the grid.
        /// </summary>
        private bool showAxisGuide;
        private bool showGrid;

        private PerspectiveCamera perspectiveCam;
        private AxisGuide axisGuide;
        private WireframeBoundingBox wireframe;
        private Grid grid;
        private ModelMesh selectedMesh;

        public ModelRenderer()
        {
            // The dictionary exists from construction on, so shaders can be assigned before
            // Initialize runs.
            MeshShaders = new Dictionary<string, Shader>();
        }

        protected override void Initialize()
        {
            // The components must exist before ShowAxisGuide and ShowGrid are set below, because
            // those setters write to their Enabled flags.
            perspectiveCam = new PerspectiveCamera(this);
            axisGuide = new AxisGuide(this);
            grid = new Grid(this);
            wireframe = new WireframeBoundingBox(this);

            // The perspective camera becomes the renderer's active camera and is registered as a
            // component along with the helpers.
            Camera = perspectiveCam;

            RendererComponents.Add(Camera);
            RendererComponents.Add(axisGuide);
            RendererComponents.Add(grid);
            RendererComponents.Add(wireframe);
            ShowAxisGuide = true;
            ShowGrid = true;

            // These are the starting grid settings; ZoomExtents replaces them once a model has
            // been fitted.
            grid.Length = 20;
            grid.Height = 20;
            grid.LengthSegments = 5;
            grid.HeightSegments = 5;
            grid.GridLineColor = Color.Black;
            grid.Position = Vector3.Zero;

            // The wireframe stays off until a non-null SelectedMesh is assigned.
            wireframe.Enabled = false;
            wireframe.WireColor = Color.Red;
            
            Camera.FarDrawDistance = 30000;

            // The base Initialize runs last, after every component has been added and configured.
            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public bool ShowAxisGuide
        {
            get { return showAxisGuide; }
            set 
            { 
                showAxisGuide = value; 
                axisGuide.Enabled = value; 
            }
        }

        public bool ShowGrid 
        { 
            get { return showGrid; }
            set 
            { 
                showGrid = value;
                grid.Enabled = value;
            }
        }

        public Model Model { get; set; }

        public ModelMesh SelectedMesh
        {
            get { return selectedMesh; }
            // Assigning null only clears the field, so the wireframe keeps its Enabled state and
            // its previous Mesh.
            set 
            { 
                selectedMesh = value;
                
                // Set the wireframe bounding box to the same transform as 
                // the selected mesh. We want to show the bounding box of 
                // the currently selected mesh.
                if(selectedMesh != null)
                {
                    wireframe.Enabled = true;
                    wireframe.Mesh = selectedMesh;
                    // MeshParent records the Model that is current at the moment of selection.
                    wireframe.MeshParent = Model;
                }
            }
        }

        public BasicEffectShader DefaultShader { get; set; }

        public Dictionary<String, Shader> MeshShaders { get; set; }

        protected override void Update()
        {
            base.Update();
        }

        protected override void Draw()
        {
            GraphicsDevice.Clear(RendererBackground);

            if (Model != null)
            {
                foreach (ModelMesh modelMesh in Model.Meshes)
                {
                    DrawMesh(modelMesh);
                }

                if (SelectedMesh != null)
                {
                    // The selected mesh is matched by reference, and the wireframe takes the
                    // absolute transform of that mesh's parent bone, recomputed every frame.
                    Matrix[] absoluteTransforms = new Matrix[Model.Bones.Count];
                    Model.CopyAbsoluteBoneTransformsTo(absoluteTransforms);

                    foreach (ModelMesh modelMesh in Model.Meshes)
                    {
                        if (SelectedMesh == modelMesh)
                        {
                            wireframe.WorldMatrix = absoluteTransforms[modelMesh.ParentBone.Index];
                        }
                    }
                }
            }
            
            base.Draw();
        }

        private void DrawMesh(ModelMesh modelMesh)
        {
            string meshName = modelMesh.Name;
            // The Dictionary indexer throws KeyNotFoundException for a name with no entry. A null
            // entry falls back to DefaultShader, and an entry of another Shader type draws nothing
            // for that mesh.
            Shader shader = MeshShaders[meshName];

            if(shader != null)
            {
                if (shader is BasicEffectShader)
                {
                    DrawBasicShader(modelMesh, (BasicEffectShader)shader);
                }
            }
            else
            {
                // Draw the mesh with the default shader.
                DrawBasicShader(modelMesh, DefaultShader);
            }
        }

        private void DrawBasicShader(ModelMesh mesh, BasicEffectShader shader)
        {
            BasicEffectShader effect = shader;
            // Absolute bone transforms are copied again on each call, that is, once for every mesh
            // drawn.
            Matrix[] boneTransforms = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            foreach (ModelMeshPart part in mesh.MeshParts)
            {
                // Multiplying by the identity matrix leaves the bone transform unchanged.
                effect.WorldMatrix = boneTransforms[mesh.ParentBone.Index] * Matrix.Identity;
                effect.ViewMatrix = Camera.View;
                effect.ProjectionMatrix = Camera.Projection;
                effect.ApplyChanges();

                // One shader object may be shared by several meshes. This still works because each
                // mesh is drawn right after its matrices are applied.
                part.Effect = effect.ShaderEffect;
            }

            mesh.Draw();
        }

        /// <summary>
        /// Estimates how far the model reaches from the origin. modelCenter stays zero, so for each
        /// mesh the reach is the distance to its transformed centre plus its radius scaled by the
        /// length of the transform's Forward vector. For example, a centre at (3, 0, 4) with radius
        /// 22 under the identity transform gives 5 + 22 = 27. The camera then goes to (54, 54, 54),
        /// and the grid becomes (int)(2.7) * 10 * 2 = 40 on each side. Any reach under 10 gives a
        /// grid size of 0.
        /// </summary>
        public void ZoomExtents()
        {
            if (Model != null)
            {
                // Zoom to the model based on the model's total bounding sphere.
                Matrix[] absoluteBones = new Matrix[Model.Bones.Count];
                Model.CopyAbsoluteBoneTransformsTo(absoluteBones);

                // Calculate the center and maxium bounds of the model based on all 
                // child model meshes.
                Vector3 modelCenter = Vector3.Zero;
                float modelMaxRadius = 0.0f;

                foreach (ModelMesh mesh in Model.Meshes)
                {
                    BoundingSphere sphere = mesh.BoundingSphere;
                    Matrix transform = absoluteBones[mesh.ParentBone.Index];

                    Vector3 center = Vector3.Transform(sphere.Center, transform);
                    // Forward's length is the transform's scale along z, used here as a uniform
                    // scale for the radius.
                    float scale = transform.Forward.Length();                    

                    float maxRadius = (center - modelCenter).Length() + (sphere.Radius * scale);
                    modelMaxRadius = (float)Math.Max(modelMaxRadius, maxRadius);
                }

                // Move the camera to the top right corner, facing the model 
                // and set zoom to the distance of the maximum radius.
                Camera.CameraPosition = new Vector3(modelMaxRadius * 2.0f, modelMaxRadius * 2.0f, modelMaxRadius * 2.0f);

                // The grid is recentred and given 10 segments on each side so that it covers twice
                // the rounded-down reach.
                grid.Position = Vector3.Zero;
                grid.Length = (int)(modelMaxRadius / 10) * 10 * 2;
                grid.Height = (int)(modelMaxRadius / 10) * 10 * 2;
                grid.LengthSegments = 10;
                grid.HeightSegments = 10;
            }
        }

        public void ApplyDefaultShaderToModel()
        {
            // Every entry is rebuilt from the current Model. Dictionary.Add throws
            // ArgumentException if two meshes share a name.
            MeshShaders.Clear();

            foreach (ModelMesh modelMesh in Model.Meshes)
            {
                MeshShaders.Add(modelMesh.Name, DefaultShader);
            }
        }

        /// <summary>
        /// Matches by reference and returns null when the mesh is not part of the current Model.
        /// </summary>
        public string GetMeshName(ModelMesh mesh)
        {
            foreach(ModelMesh modelMesh in Model.Meshes)
            {
                if (modelMesh == mesh)
                {
                    return modelMesh.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first mesh whose name matches, or null if no mesh has that name.
        /// </summary>
        public ModelMesh GetMeshFromName(string meshName)
        {
            foreach (ModelMesh modelMesh in Model.Meshes)
            {
                if (modelMesh.Name == meshName)
                {
                    return modelMesh;
                }
            }

            return null;
        }
    }
}
