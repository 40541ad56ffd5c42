/*
 * Panel that lists the shaders in ModelManager.Shaders, adds BasicEffect shaders, edits the
 * selected one and opens its generated code. Adding goes through a modal type dialog and creates
 * the shader on the model renderer's graphics device. Selecting a BasicEffectShader puts a
 * property editor into shaderProperties. Viewing code runs a BasicEffectTemplate over the selected
 * shader and shows the text in a CodeViewer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Runway.Graphics.Shaders;
using Microsoft.Xna.Framework.Graphics;
using ModelViewer.Platform.CodeGeneration;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for ShaderLibrary.xaml
    /// </summary>
    public partial class ShaderLibrary : UserControl
    {
        public ShaderLibrary()
        {
            InitializeComponent();

            DataContext = this;

            // The list gets its own data context, the shared shader collection, which overrides
            // the one set on the panel above.
            shaderList.DataContext = ModelManager.Shaders;
        }

        private void addShaderButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewShaderType addDialog = new AddNewShaderType();
            addDialog.ShowDialog();

            // Only a confirmed BasicEffect choice adds a shader; other types and cancelling add
            // nothing.
            if (addDialog.DialogResult == true && addDialog.ShaderType == ShaderType.BasicEffect)
            {
                BasicEffectShader newShader = new BasicEffectShader(ModelManager.ModelRenderer.GraphicsDevice);
                // Names are numbered from the collection size. With two shaders present, the new
                // one is named basicEffect3.
                newShader.Name = "basicEffect" + (ModelManager.Shaders.Count() + 1).ToString();
                ModelManager.Shaders.Add(newShader);
            }
        }

        private void shaderList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (shaderList.SelectedItem != null)
            {
                Shader shader = (Shader)shaderList.SelectedItem;
                // Selecting a shader of any other type leaves the previous editor in place.
                if (shader is BasicEffectShader)
                {
                    BasicEffectShader basicEffect = (BasicEffectShader)shader;
                    BasicEffectShaderProperties properties = new BasicEffectShaderProperties(basicEffect);
                    shaderProperties.Content = properties;
                }
            }
        }

        private void viewCodeButton_Click(object sender, RoutedEventArgs e)
        {
            if (shaderList.SelectedItem != null)
            {
                Shader shader = (Shader)shaderList.SelectedItem;
                if (shader is BasicEffectShader)
                {
                    BasicEffectShader basicEffect = (BasicEffectShader)shader;
                    BasicEffectTemplate template = new BasicEffectTemplate(basicEffect);
                    // The template produces the full source text, which is passed to the viewer as
                    // C# so that LoadCode displays it.
                    string templateText = template.TransformText();
                    CodeViewer codeView = new CodeViewer();
                    codeView.LoadCode(templateText, "C#");
                    // Show is modeless, so several code windows can stay open next to the panel.
                    codeView.Show();
                }
            }
        }
    }
}
