using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ModelViewer.Platform;

namespace ModelViewerExample
{
    /// <summary>
    /// A window with the viewer's renderer, explorer, property pane and shader library; once the
    /// renderer is initialized it loads the model file named on the command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ModelManager.ModelRenderer.Initialized += (sender, e) =>
            {
                if (args.Length > 0)
                    ModelManager.Load(Path.GetFullPath(args[0]));
            };

            var panes = new DockPanel { Width = 320 };
            DockPanel.SetDock(ModelManager.ModelExplorer, Dock.Top);
            DockPanel.SetDock(ModelManager.PropertyPane, Dock.Top);
            ModelManager.ModelExplorer.Height = 200;
            ModelManager.PropertyPane.Height = 200;
            panes.Children.Add(ModelManager.ModelExplorer);
            panes.Children.Add(ModelManager.PropertyPane);
            panes.Children.Add(ModelManager.ShaderLibraryBrowser);

            var layout = new DockPanel();
            DockPanel.SetDock(panes, Dock.Right);
            layout.Children.Add(panes);
            layout.Children.Add(new WindowsFormsHost { Child = ModelManager.ModelRenderer });

            new Application().Run(new Window { Title = "ModelViewerExample", Width = 1000, Height = 600, Content = layout });
        }
    }
}
