/*
 * Code-behind for a WPF user control that only loads its markup through InitializeComponent in the
 * constructor.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace ModelViewer.Platform.Controls.CustomShader
{
    /// <summary>
    /// Interaction logic for CustomShaderProperties.xaml
    /// </summary>
    public partial class CustomShaderProperties : UserControl
    {
        public CustomShaderProperties()
        {
            InitializeComponent();
        }
    }
}
