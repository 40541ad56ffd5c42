/*
 * User control listing an XNA Effect's parameters. Assigning Shader stores the effect and hands
 * its parameter collection to the parameter view.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xna.Framework.Graphics;

namespace ModelViewer.Platform.Controls.PropertyPages
{
    /// <summary>
    /// Interaction logic for ShaderProperties.xaml
    /// </summary>
    public partial class ShaderProperties : UserControl
    {
        private Effect shader = null;

        public ShaderProperties()
        {
            InitializeComponent();
        }

        public Effect Shader
        {
            get
            {
                return shader;
            }

            set
            {
                shader = value;
                // Bindings inside paramItem resolve against the parameter collection, not the
                // Effect itself.
                paramItem.DataContext = shader.Parameters;
            }
        }
    }
}
