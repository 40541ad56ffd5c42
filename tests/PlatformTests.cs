/*
 * Tests the parts of ModelViewer.Platform that run without WPF: how session resources get a type
 * from their file extension and a content processor from their type, property and collection
 * change notifications, the resource manager's flat list of a model and its meshes, render setting
 * change events, and the code template for a BasicEffect shader. The two tests that need a live
 * graphics device borrow one through RendererTests.WithRenderer, so their bodies run on the shared
 * UI thread, while the rest run on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using ModelViewer.Platform;
using ModelViewer.Platform.CodeGeneration;
using Runway.Graphics.Shaders;
using Xunit;

namespace ModelViewer.Tests
{
    /// <summary>ModelViewer.Platform's parts that need no WPF type.</summary>
    public class PlatformTests
    {
        /// <summary>
        /// Add(key, filename) makes SessionResource&lt;T&gt; by reflection, which Mono cannot do here
        /// (T's Icon needs WPF's PresentationCore), so its typing is checked through
        /// GetTypeFromFilename and its notification through Add(resource).
        /// </summary>
        [Fact]
        public void FilesAreTypedByExtensionAndChangesNotify()
        {
            // A directory part and an upper-case X extension still give Model, while a name with
            // no extension or an unknown one gives null rather than throwing.
            Assert.Equal(typeof(Model), SessionResource.GetTypeFromFilename("/models/tank.X"));
            Assert.Equal(typeof(Texture2D), SessionResource.GetTypeFromFilename("wood.png"));
            Assert.Equal(typeof(Effect), SessionResource.GetTypeFromFilename("glow.fx"));
            Assert.Null(SessionResource.GetTypeFromFilename("README"));
            Assert.Null(SessionResource.GetTypeFromFilename("notes.txt"));

            // The processor follows T alone, so a resource built with no file already has one, and
            // a type with no processor, such as ModelMesh, reports null.
            Assert.Equal("ModelProcessor", new SessionResource<Model>().ContentProcessor);
            Assert.Equal("ModelTextureProcessor", new SessionResource<Texture2D>().ContentProcessor);
            Assert.Equal("EffectProcessor", new SessionResource<Effect>().ContentProcessor);
            Assert.Null(new SessionResource<ModelMesh>().ContentProcessor);

            // A view subscribes through the interface, which the typed resource implements again.
            var model = new SessionResource<Model>("Model", "/models/tank.X");
            var properties = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (s, e) => properties.Add(e.PropertyName);
            // Changing Filename raises exactly one notification, named after the property.
            model.Filename = "/models/jeep.x";
            Assert.Equal(new[] { "Filename" }, properties);

            var resources = new SessionResourceCollection();
            var changes = new List<NotifyCollectionChangedAction>();
            resources.CollectionChanged += (s, e) => changes.Add(e.Action);
            resources.Add(model);
            // Adding one resource is reported as a single Reset, not as an Add.
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(changes));
            // The indexer finds the resource by the key it was made with, and it holds the
            // filename set after construction.
            Assert.Equal("/models/jeep.x", resources["Model"].Filename);
            // The .txt extension has no type, so Add(key, filename) throws, and the next assertion
            // shows that the failed add raised no event.
            Assert.Throws<ArgumentNullException>(() => resources.Add("notes.txt", "notes.txt"));
            Assert.Single(changes);

            Assert.True(resources.Remove("Model"));
            resources.Clear();
            // Remove and Clear each raise one more event, bringing the total to three.
            Assert.Equal(3, changes.Count);
        }

        [Fact]
        public void AllResourcesListsTheModelsMeshes()
        {
            RendererTests.WithRenderer((form, renderer) =>
            {
                var manager = new ResourceManager();
                var model = new SessionResource<Model>("Model", RendererTests.TwoBoxes);
                model.Value = RendererTests.LoadModel(renderer, RendererTests.TwoBoxes);
                manager.Resources.Add(model);

                // The model comes first under its own key, followed by each mesh under its mesh
                // name in the model's order.
                Assert.Equal(new[] { "Model", "LeftBox", "RightBox" }, manager.AllResources.Keys);
                Assert.Equal(typeof(ModelMesh), manager.AllResources["LeftBox"].Type);
                // A mesh entry holds the loaded mesh object itself, not a copy.
                Assert.Same(((Model)model.Value).Meshes[0], manager.AllResources["LeftBox"].Value);
            });
        }

        [Fact]
        public void EveryRenderSettingRaisesTheChange()
        {
            var settings = new RenderSettings();
            int changes = 0;
            settings.RenderSettingsChanged += (s, e) => changes++;

            settings.MaximumFramesPerSecond = 30;
            settings.AntiAliasingQuality = 1;
            settings.AntiAliasingType = MultiSampleType.TwoSamples;
            settings.EnableAntiAliasing = true;
            settings.PreferredBackBufferFormat = SurfaceFormat.Bgr32;
            settings.PreferredDepthStencilFormat = DepthFormat.Depth16;

            // Each of the six setters raises RenderSettingsChanged once, so the count is six.
            Assert.Equal(6, changes);
        }

        [Fact]
        public void GeneratedCodeDrawsTheModelsMeshesAndTheTextureOnlyWhenEnabled()
        {
            RendererTests.WithRenderer((form, renderer) =>
            {
                var shader = new BasicEffectShader(renderer.GraphicsDevice);
                var template = new BasicEffectTemplate(shader);

                // TransformText reads the shader's state on every call, so the same state gives
                // identical text, and turning the texture on adds the field and both assignments.
                string plain = template.TransformText();
                Assert.Contains("foreach(ModelMesh mesh in myModel.Meshes)", plain);
                Assert.DoesNotContain("myTexture", plain);
                Assert.Equal(plain, template.TransformText());

                shader.IsTextureEnabled = true;
                string textured = template.TransformText();
                Assert.Contains("private Texture2D myTexture;", textured);
                Assert.Contains("myEffect.TextureEnabled = true;", textured);
                Assert.Contains("myEffect.Texture = myTexture;", textured);
            });
        }
    }
}
