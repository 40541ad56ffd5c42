/*
 * User control for editing one BasicEffect directional light, with its XAML bindings resolving
 * against the light passed to the constructor.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Xna.Framework.Graphics;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for BasicEffectDirectionalLightSettings.xaml
    /// </summary>
    public partial class BasicEffectDirectionalLightSettings : UserControl
    {
        #region Constructors/deconstructors.

        public BasicEffectDirectionalLightSettings(BasicDirectionalLight light)
        {
            InitializeComponent();

            // The light is an object reference, so edits made here reach the effect that owns it.
            this.DataContext = light;
        }

        #endregion
    }
}
