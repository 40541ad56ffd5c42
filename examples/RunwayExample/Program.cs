using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Runway;
using Runway.Content;
using Runway.Graphics.Shaders;

namespace RunwayExample
{
    /// <summary>
    /// Shows the model file named on the command line in a ModelRenderer.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: RunwayExample MODEL.x");
                return 2;
            }

            int exitCode = 0;
            var form = new Form { Text = "RunwayExample", ClientSize = new System.Drawing.Size(640, 480) };
            var renderer = new ModelRenderer { Dock = DockStyle.Fill };
            renderer.Initialized += (sender, e) =>
            {
                var builder = new ContentBuilder();
                builder.AddContent(Path.GetFullPath(args[0]), "Model", null, "ModelProcessor");
                if (!builder.Build())
                {
                    foreach (string error in builder.Logger.Errors)
                        Console.Error.WriteLine(error);
                    exitCode = 1;
                    form.BeginInvoke((Action)form.Close);
                    return;
                }

                var content = new ContentManager(renderer.Services, builder.OutputDirectory);
                renderer.DefaultShader = new BasicEffectShader(renderer.GraphicsDevice) { IsDefaultLightingEnabled = true };
                renderer.Model = content.Load<Model>("Model");
                renderer.ApplyDefaultShaderToModel();
                renderer.SelectedMesh = renderer.Model.Meshes[0];
                renderer.ZoomExtents();

                foreach (ModelMesh mesh in renderer.Model.Meshes)
                    Console.WriteLine("Mesh: " + mesh.Name);
                Console.WriteLine("Camera: " + renderer.Camera.CameraPosition);
            };
            form.Controls.Add(renderer);
            Application.Run(form);
            return exitCode;
        }
    }
}
