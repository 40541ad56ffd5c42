/*
 * Drives ModelRenderer inside a real, shown Windows Forms window on the shared UI thread that Ui
 * provides. The tests cover start-up, device sharing between controls, the frame-rate cap,
 * resizing and device reset, loading a built model with shaders, selection and zoom, grid
 * geometry, failing content builds, and mouse-driven camera control. WithRenderer and LoadModel
 * are the common setup: the first waits for Initialized before it runs the test body, and the
 * second builds the .x file with ContentBuilder and loads it through a ContentManager that uses
 * the renderer's services. Protected and private members are reached by reflection, and real mouse
 * presses are sent through the external xdotool program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Runway;
using Runway.Components;
using Runway.Content;
using Runway.Graphics.Shaders;
using Xunit;

namespace ModelViewer.Tests
{
    public class RendererTests
    {
        /// <summary>
        /// The tests expect this file, found beside the test assembly, to hold the meshes LeftBox
        /// and RightBox.
        /// </summary>
        internal static readonly string TwoBoxes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TwoBoxes.x");

        /// <summary>A ModelRenderer filling a shown form, as a host program places it.</summary>
        internal static void WithRenderer(Action<Form, ModelRenderer> body)
        {
            // The form and control must be created and used on the STA thread, and Run rethrows
            // any failure on the test thread.
            Ui.Run(() =>
            {
                using (var form = new Form { ClientSize = new System.Drawing.Size(320, 240) })
                {
                    var renderer = new ModelRenderer { Dock = DockStyle.Fill };
                    bool initialized = false;
                    // The handler is attached before the control is added and shown, so an
                    // Initialized event raised during Show is not missed.
                    renderer.Initialized += (s, e) => initialized = true;
                    form.Controls.Add(renderer);
                    form.Show();
                    // Pumping messages lets the control create its handle and device, and the test
                    // fails if that takes more than five seconds.
                    Assert.True(Ui.PumpUntil(() => initialized));
                    body(form, renderer);
                }
            });
        }

        /// <summary>Builds and loads a model as RunwayExample does.</summary>
        internal static Model LoadModel(ModelRenderer renderer, string file)
        {
            var builder = new ContentBuilder();
            // The asset name "Model" is the name that Load uses below.
            builder.AddContent(file, "Model", null, "ModelProcessor");
            // The build's error list becomes the failure message.
            Assert.True(builder.Build(), string.Join("\n", builder.Logger.Errors));
            return new ContentManager(renderer.Services, builder.OutputDirectory).Load<Model>("Model");
        }

        /// <summary>
        /// Calls the protected Control handler by name with one click at (10, 10) and the given
        /// wheel delta, so no real input event is needed.
        /// </summary>
        static void Raise(Control control, string method, MouseButtons button, int delta)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, 10, 10, delta) });
        }

        [Fact]
        public void ShownRendererInitializesSharesTheDeviceAndRunsTheCappedLoop()
        {
            Ui.Run(() =>
            {
                using (var form = new Form { ClientSize = new System.Drawing.Size(320, 240) })
                {
                    // The cap is set before the control is created, as a host program or designer sets it.
                    var first = new ModelRenderer { Dock = DockStyle.Left, Width = 160, MaximumFramesPerSecond = 10 };
                    var second = new ModelRenderer { Dock = DockStyle.Fill };
                    bool initialized = false;
                    first.Initialized += (s, e) => initialized = true;
                    form.Controls.Add(first);
                    form.Controls.Add(second);
                    form.Show();
                    Assert.True(Ui.PumpUntil(() => initialized));
                    Assert.Equal(10, first.MaximumFramesPerSecond);

                    // Both controls get one device and one IGraphicsDeviceService.
                    Assert.Same(first.GraphicsDevice, second.GraphicsDevice);
                    var service = (IGraphicsDeviceService)first.Services.GetService(typeof(IGraphicsDeviceService));
                    Assert.Same(first.GraphicsDevice, service.GraphicsDevice);
                    // These are the default components, in this order.
                    Assert.Equal(new[] { "PerspectiveCamera", "AxisGuide", "Grid", "WireframeBoundingBox" },
                        first.RendererComponents.Select(c => c.GetType().Name));
                    Assert.NotEqual(Matrix.Identity, first.Camera.Projection);

                    // The loop runs Update, which rebuilds the camera's view, and is held to the cap.
                    Assert.True(Ui.PumpUntil(() => first.Camera.View != Matrix.Identity));
                    // Pumping for 200 ms lets the loop settle before frames are counted.
                    Ui.PumpUntil(() => false, 200);
                    var counter = new FrameCounter(first);
                    first.RendererComponents.Add(counter);
                    Ui.PumpUntil(() => false, 1000);
                    // With the cap at 10, one second should give about 10 updates, and the range
                    // allows for timing slack.
                    Assert.InRange(counter.Updates, 3, 12);

                    GraphicsDevice device = first.GraphicsDevice;
                    // Disposing one renderer leaves the device alive while the other still uses
                    // it, and disposing the last one disposes the device.
                    first.Dispose();
                    Assert.False(device.IsDisposed);
                    second.Dispose();
                    Assert.True(device.IsDisposed);
                }
            });
        }

        /// <summary>
        /// Counts the Update calls the render loop makes once it is added to a renderer.
        /// </summary>
        class FrameCounter : RendererComponent
        {
            public FrameCounter(Renderer renderer) : base(renderer) { }
            public int Updates;
            public override void Update() { Updates++; }
        }

        [Fact]
        public void ResizeResetsTheDeviceAndTheProjectionFollows()
        {
            WithRenderer((form, renderer) =>
            {
                // The renderer is docked to fill the form, so its client area follows the form's
                // size.
                form.ClientSize = new System.Drawing.Size(400, 100);
                Assert.True(Ui.PumpUntil(() => renderer.ClientSize.Width == 400));

                PresentationParameters p = renderer.GraphicsDevice.PresentationParameters;
                Assert.Equal(400, p.BackBufferWidth);
                Assert.Equal(100, p.BackBufferHeight);
                Camera camera = renderer.Camera;
                // The aspect ratio 4f is 400 / 100, which shows the projection was rebuilt for the
                // new back buffer.
                Assert.Equal(Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera.FieldOfView), 4f,
                    camera.NearDrawDistance, camera.FarDrawDistance), camera.Projection);

                // After an explicit reset, the device's presentation parameters carry the new
                // multisample type.
                renderer.AntiAliasingType = MultiSampleType.FourSamples;
                renderer.ResetGraphicsDevice();
                Assert.Equal(MultiSampleType.FourSamples, renderer.GraphicsDevice.PresentationParameters.MultiSampleType);
            });
        }

        [Fact]
        public void BuiltModelIsShownWithItsShadersSelectionAndZoom()
        {
            WithRenderer((form, renderer) =>
            {
                Model model = LoadModel(renderer, TwoBoxes);
                Assert.Equal(new[] { "LeftBox", "RightBox" }, model.Meshes.Select(m => m.Name));
                Assert.Equal(new Vector3(0, 1, 0), model.Meshes[1].BoundingSphere.Center);
                Assert.Equal(Math.Sqrt(12), model.Meshes[1].BoundingSphere.Radius, 5);

                var shader = new BasicEffectShader(renderer.GraphicsDevice) { IsDefaultLightingEnabled = true };
                renderer.DefaultShader = shader;
                renderer.Model = model;
                // Assigns the default shader's effect to every mesh part, which is checked below.
                renderer.ApplyDefaultShaderToModel();
                ModelMesh right = renderer.GetMeshFromName("RightBox");
                Assert.Equal("RightBox", renderer.GetMeshName(right));
                Assert.Null(renderer.GetMeshFromName("Missing"));
                renderer.SelectedMesh = right;
                // Frames the whole model, which sets the camera position and the grid size checked
                // at the end.
                renderer.ZoomExtents();

                WireframeBoundingBox wireframe = renderer.RendererComponents.OfType<WireframeBoundingBox>().Single();
                Assert.True(wireframe.Enabled);
                Assert.Same(right, wireframe.Mesh);
                // The box outline moves to the selected mesh's transform only after the loop runs,
                // so the test pumps until the matrix matches.
                Assert.True(Ui.PumpUntil(() => wireframe.WorldMatrix == Matrix.CreateTranslation(new Vector3(20, 0, 0))));
                Assert.All(model.Meshes.SelectMany(m => m.MeshParts), part => Assert.Same(shader.ShaderEffect, part.Effect));
                Assert.Equal(FillMode.Solid, renderer.GraphicsDevice.RenderState.FillMode);

                // The right box reaches farthest: |(20, 1, 0)| + radius.
                float r = (float)(Math.Sqrt(401) + Math.Sqrt(12));
                // The camera sits on the diagonal at 2r on each axis; with r ≈ 20.025 + 3.464 ≈
                // 23.489, each coordinate is about 46.98.
                Vector3 expected = new Vector3(2 * r, 2 * r, 2 * r);
                Assert.True((renderer.Camera.CameraPosition - expected).Length() < 1e-3f, renderer.Camera.CameraPosition.ToString());
                Grid grid = renderer.RendererComponents.OfType<Grid>().Single();
                // These checks show the grid's length and height after ZoomExtents.
                Assert.Equal(40, grid.Length);
                Assert.Equal(40, grid.Height);
            });
        }

        [Fact]
        public void ShaderCarriesItsSettingsAndItsParameters()
        {
            WithRenderer((form, renderer) =>
            {
                var shader = new BasicEffectShader(renderer.GraphicsDevice);
                shader.IsDefaultLightingEnabled = true;
                shader.DiffuseColor = Microsoft.Xna.Framework.Graphics.Color.Red;

                BasicEffect effect = shader.ShaderEffect;
                Assert.True(effect.LightingEnabled);
                Assert.True(effect.DirectionalLight0.Enabled && effect.DirectionalLight1.Enabled && effect.DirectionalLight2.Enabled);
                Assert.Equal(new Vector3(1, 0, 0), effect.DiffuseColor);

                // A parameter keeps its shader, and its value reads the same through the shader's list.
                shader.Parameters.Add(new FloatParameter("Glow", 2f, shader));
                // The parameter reads back from the shader's list as the same object it was added
                // as.
                ShaderParameter listed = shader.Parameters[0];
                Assert.Same(shader, listed.ParentShader);
                Assert.Equal(2f, listed.Value);
                // A value set through the base type reads back through the typed value.
                listed.Value = 3f;
                Assert.Equal(3f, ((FloatParameter)listed).Value);
            });
        }

        /// <summary>
        /// The smallest concrete float parameter needed to use ShaderParameter&lt;T&gt;.
        /// </summary>
        class FloatParameter : ShaderParameter<float>
        {
            public FloatParameter(string name, float value, Shader owner) : base(name, value, owner) { }
        }

        [Fact]
        public void GridLinesSpanItsLengthAndHeight()
        {
            // Built with no renderer, since only the line generators run.
            var grid = new Grid(null) { Length = 40, Height = 20, LengthSegments = 4, HeightSegments = 4 };
            foreach (string lines in new[] { "GenerateXGridLines", "GenerateZGridLines" })
            {
                // The private generators are called by reflection.
                var vertices = (VertexPositionColor[])typeof(Grid).GetMethod(lines, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
                // With Length 40 and Height 20, both sets of lines span half of each dimension on
                // either side of the origin: ±20 on X and ±10 on Z.
                Assert.Equal(new[] { -20f, 20f }, new[] { vertices.Min(v => v.Position.X), vertices.Max(v => v.Position.X) });
                Assert.Equal(new[] { -10f, 10f }, new[] { vertices.Min(v => v.Position.Z), vertices.Max(v => v.Position.Z) });
            }
        }

        [Fact]
        public void ContentBuildOfAMissingFileFailsWithAnError()
        {
            var builder = new ContentBuilder();
            builder.AddContent(Path.Combine(Path.GetTempPath(), "missing.x"), "Model", null, "ModelProcessor");
            Assert.False(builder.Build());
            Assert.NotEmpty(builder.Logger.Errors);

            // Clear empties both the content list and the error log, so an empty build then
            // succeeds.
            builder.Clear();
            Assert.True(builder.Build());
            Assert.Empty(builder.Logger.Errors);
        }

        [Fact]
        public void OneWheelNotchZoomsOnce()
        {
            WithRenderer((form, renderer) =>
            {
                Camera camera = renderer.Camera;
                // Pumping for 100 ms lets the camera settle before the distance is measured.
                Ui.PumpUntil(() => false, 100);
                float before = camera.CameraPosition.Length();
                // A delta of 120 is one wheel notch.
                Raise(renderer, "OnMouseWheel", MouseButtons.None, 120);
                Ui.PumpUntil(() => false, 300);
                // One notch brings the camera to 0.8 of its distance from the origin, to three
                // places.
                Assert.Equal(before * 0.8f, camera.CameraPosition.Length(), 3);
            });
        }

        [Fact]
        public void ClicksCaptureAndReleaseAndALeftDragOrbits()
        {
            WithRenderer((form, renderer) =>
            {
                Camera camera = renderer.Camera;
                // A left click captures the mouse and moves the cursor to the renderer's midpoint.
                Raise(renderer, "OnMouseClick", MouseButtons.Left, 0);
                Assert.True(renderer.Capture);
                Assert.Equal(camera.RendererMidpoint, Cursor.Position);

                // Control.MouseButtons reads the real button state, so a real press is sent, and
                // the finally block releases it even if an assertion fails.
                Xdotool("mousedown 1");
                try
                {
                    Assert.True(Ui.PumpUntil(() => (Control.MouseButtons & MouseButtons.Left) != 0));
                    Vector3 before = camera.CameraPosition;
                    Cursor.Position = new System.Drawing.Point(camera.RendererMidpoint.X + 10, camera.RendererMidpoint.Y);
                    // With the cursor 10 px right of the midpoint, one Update orbits the camera:
                    // the position changes, but its height and distance stay the same.
                    camera.Update();
                    Vector3 after = camera.CameraPosition;
                    Assert.NotEqual(before, after);
                    Assert.Equal(before.Y, after.Y, 3);
                    Assert.Equal(before.Length(), after.Length(), 3);
                }
                finally
                {
                    Xdotool("mouseup 1");
                }

                // A right click releases the capture.
                Raise(renderer, "OnMouseClick", MouseButtons.Right, 0);
                Assert.False(renderer.Capture);
            });
        }

        /// <summary>
        /// Runs xdotool with the given arguments and waits for it to exit, so the press or release
        /// has happened before the test goes on.
        /// </summary>
        static void Xdotool(string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
