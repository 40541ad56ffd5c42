/*
 * Static hub for the viewer's shared state: the session resources, the loaded model, the renderer
 * and its panels, the shader list, the render settings, and the content builder and manager. Load
 * registers a model file under the name "Model" and calls BuildContent, which compiles every
 * buildable resource, reloads through a fresh ContentManager and sets Model; the Model setter adds
 * one unbuildable resource for each mesh name not yet registered. Work that needs the graphics
 * device waits for the renderer's Initialized event, which creates the first ContentManager, adds
 * the default shader and applies the render settings. Later settings changes are pushed to the
 * renderer only after that.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ModelViewer.Platform.Controls;
using Runway;
using Runway.Content;
using Runway.Graphics.Shaders;

namespace ModelViewer.Platform
{
    public static class ModelManager
    {
        #region Member Variables

        static Model model;
        /// <summary>
        /// Stays false until ModelRenderer_Initialized finishes, so settings changes made before
        /// the graphics device exists are not pushed to the renderer.
        /// </summary>
        static bool isModelRendererInitialized;

        #endregion
        #region Construction and Properties

        static ModelManager()
        {
            isModelRendererInitialized = false;

            SessionResources = new SessionResourceCollection();
            model = new Model();
            ModelMeshes = new ObservableCollection<ModelMesh>();
            Shaders = new ObservableCollection<Shader>();

            RenderSettings = new RenderSettings();
            RenderSettings.RenderSettingsChanged += new EventHandler(RenderSettings_RenderSettingsChanged);

            ModelRenderer = new ModelRenderer();
            ModelRenderer.Width = 640;
            ModelRenderer.Height = 480;
            ModelRenderer.Initialized += new EventHandler(ModelRenderer_Initialized);

            ModelExplorer = new ModelExplorer();
            PropertyPane = new PropertyPane();
            ShaderLibraryBrowser = new ShaderLibrary();

            // Created here, but ContentManager is only created once the renderer has initialized,
            // because it needs the renderer's service provider, and anew after each build, so a
            // rebuilt asset is not served from the last load's cache.
            ContentBuilder = new ContentBuilder();
        }

        /// <summary>
        /// Copies all six settings however many changed, then resets the graphics device so they
        /// take effect.
        /// </summary>
        static void RenderSettings_RenderSettingsChanged(object sender, EventArgs e)
        {
            if (isModelRendererInitialized) {
                ModelRenderer.AntiAliasingQuality = RenderSettings.AntiAliasingQuality;
                ModelRenderer.AntiAliasingType = RenderSettings.AntiAliasingType;
                ModelRenderer.EnableAntiAliasing = RenderSettings.EnableAntiAliasing;
                ModelRenderer.MaximumFramesPerSecond = RenderSettings.MaximumFramesPerSecond;
                ModelRenderer.PreferredBackBufferFormat = RenderSettings.PreferredBackBufferFormat;
                ModelRenderer.PreferredDepthStencilFormat = RenderSettings.PreferredDepthStencilFormat;
                ModelRenderer.ResetGraphicsDevice();
            }
        }

        /// <summary>
        /// ResetShaderLibrary needs the renderer's GraphicsDevice, so it can run only from here or
        /// later. The flag is set last: a settings change before this point is skipped, and the
        /// copy below already reads the current values.
        /// </summary>
        static void ModelRenderer_Initialized(object sender, EventArgs e)
        {
            ContentManager = new ContentManager(ModelRenderer.Services, ContentBuilder.OutputDirectory);
            ResetShaderLibrary();

            ModelRenderer.AntiAliasingQuality = RenderSettings.AntiAliasingQuality;
            ModelRenderer.AntiAliasingType = RenderSettings.AntiAliasingType;
            ModelRenderer.EnableAntiAliasing = RenderSettings.EnableAntiAliasing;
            ModelRenderer.MaximumFramesPerSecond = RenderSettings.MaximumFramesPerSecond;
            ModelRenderer.PreferredBackBufferFormat = RenderSettings.PreferredBackBufferFormat;
            ModelRenderer.PreferredDepthStencilFormat = RenderSettings.PreferredDepthStencilFormat;
            ModelRenderer.ResetGraphicsDevice();

            isModelRendererInitialized = true;
        }

        public static ModelRenderer ModelRenderer { get; set; }
        public static ModelExplorer ModelExplorer { get; set; }
        public static PropertyPane PropertyPane { get; set; }
        public static ShaderLibrary ShaderLibraryBrowser { get; set; }

        /// <summary>
        /// Setting a model also registers one ModelMesh resource per mesh, keyed by mesh name; a
        /// mesh name already registered, as on a rebuild, is not added again. Two meshes with the
        /// same name in one model share the first one's entry.
        /// </summary>
        public static Model Model
        {
            get { return model; }
            set {
                model = value;

                ModelRenderer.Model = model;

                foreach (var mesh in model.Meshes)
                {
                    if (SessionResources.ContainsKey(mesh.Name))
                        continue;

                    // The mesh has no file of its own; with EnableBuild off, BuildContent skips
                    // it, and its Value is the loaded mesh itself.
                    var res = new SessionResource<ModelMesh>(mesh.Name, String.Empty);
                    res.Value = mesh;
                    res.EnableBuild = false;
                    SessionResources.Add(res);
                }
            }
        }

        public static ObservableCollection<ModelMesh> ModelMeshes { get; set; }
        public static ContentManager ContentManager { get; set; }
        public static ContentBuilder ContentBuilder { get; set; }

        public static RenderSettings RenderSettings { get; set; }
        public static ObservableCollection<Shader> Shaders { get; set; }
        public static SessionResourceCollection SessionResources { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Rebuilds every session resource whose EnableBuild is set at once; the builder is cleared
        /// first so entries from an earlier build are not compiled again.
        /// </summary>
        public static void BuildContent()
        {
            ContentBuilder.Clear();

            foreach (var item in SessionResources.Values)
                if (item.EnableBuild)
                    ContentBuilder.AddContent(item.Filename, item.Name, item.ContentImporter, item.ContentProcessor);

            // When Build returns false, nothing is reloaded and the previous Model and
            // ContentManager stay in place.
            if (ContentBuilder.Build())
            {
               ContentManager = new ContentManager(ModelRenderer.Services, ContentBuilder.OutputDirectory);
               // Loads the asset named "Model", the name Load gives the model resource, so a build
               // is expected to include a resource of that name.
               Model = ContentManager.Load<Model>("Model");
               ModelRenderer.Model = Model;
               // The first mesh becomes the selection that ModelProperties assigns shaders to.
               ModelRenderer.SelectedMesh = Model.Meshes[0];
               ModelRenderer.ZoomExtents();
               ModelRenderer.ApplyDefaultShaderToModel();
            }
        }

        /// <summary>
        /// Builds one resource on its own, replacing whatever the builder held, and swaps in a
        /// fresh ContentManager on success. Only Texture2D and Effect are loaded; for any other
        /// type, or a failed build, the returned Value is the one the resource already had.
        /// </summary>
        public static object BuildResource(SessionResource resource)
        {
            ContentBuilder.Clear();
            ContentBuilder.AddContent(resource.Filename, resource.Name, resource.ContentImporter, resource.ContentProcessor);

            if (ContentBuilder.Build())
            {
                ContentManager = new ContentManager(ModelRenderer.Services, ContentBuilder.OutputDirectory);
                if (resource.Type == typeof(Texture2D))
                    resource.Value = ContentManager.Load<Texture2D>(resource.Name);
                else if (resource.Type == typeof(Effect))
                    resource.Value = ContentManager.Load<Effect>(resource.Name);
            }

            return resource.Value;
        }

        public static void Load(string ModelFilename)
        {
            var res = new SessionResource<Model>(ModelFilename, "Model");
            // The constructor takes the name first and the file name second, so these two lines
            // set the fields that the call above swapped.
            res.Filename = ModelFilename;
            res.Name = "Model";
            // Add keys by Name, so calling Load while an entry named "Model" exists throws from
            // the dictionary before any build.
            SessionResources.Add(res);

            BuildContent();
        }

        /// <summary>
        /// Each call adds another shader to Shaders without removing earlier ones and makes the new
        /// one the renderer's default.
        /// </summary>
        public static void ResetShaderLibrary()
        {
            var s = new BasicEffectShader(ModelRenderer.GraphicsDevice);
            s.Name = "basicEffect1";
            s.IsDefaultLightingEnabled = true;
            s.PreferPerPixelLighting = true;
            s.FogColor = Microsoft.Xna.Framework.Graphics.Color.White;
            ModelRenderer.DefaultShader = s;
            Shaders.Add(s);
        }

        #endregion
    }
}
