/*
 * Code-behind for a WPF user control whose constructor does nothing beyond loading its markup
 * through InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for BasicEffectDefaultLightSettings.xaml
    /// </summary>
    public partial class BasicEffectDefaultLightSettings : UserControl
    {
        public BasicEffectDefaultLightSettings()
        {
            InitializeComponent();
        }
    }
}
