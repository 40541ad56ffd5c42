using System.CodeDom.Compiler;
using System.Linq;
using System.Windows.Controls;

namespace ModelViewer.Platform.Controls.PropertyPages
{
    /// <summary>
    /// Interaction logic for ModelProperties.xaml
    /// </summary>
    public partial class ModelProperties : UserControl
    {
        public ModelProperties()
        {
            InitializeComponent();

            // bind the shader list combo box to our model manager's shader collection
            shaderList.DataContext = ModelManager.Shaders;
        }

        /// <summary>Sets the shader in the renderer's meshshader collection for the selected mesh to the currently selected shader.</summary>
        private void shaderList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Does nothing when nothing is selected or when no mesh is selected. Otherwise it
            // overwrites or adds the mesh's entry, so each mesh name has exactly one shader.
            var s = (Runway.Graphics.Shaders.Shader)shaderList.SelectedItem;

            if (s != null)
                if (ModelManager.ModelRenderer.SelectedMesh != null)
                {
                    var key = ModelManager.ModelRenderer.SelectedMesh.Name;

                    if (ModelManager.ModelRenderer.MeshShaders.Keys.Contains(key))
                        ModelManager.ModelRenderer.MeshShaders[key] = s;
                    else
                        ModelManager.ModelRenderer.MeshShaders.Add(key, s);
                }
        }
    }
}
