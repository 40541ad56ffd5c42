/*
 * Property panel for a BasicEffectShader. The shader becomes the DataContext for the XAML
 * bindings. A filter narrows a list of name-to-SessionResource pairs to textures, and picking one
 * assigns it to the shader's Texture. A light selector swaps the content of lightSettingsContainer
 * between the default-lighting editor and editors for the effect's three directional lights.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Runway.Graphics.Shaders;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for BasicEffectShaderProperties.xaml
    /// </summary>
    public partial class BasicEffectShaderProperties : UserControl
    {
        #region Fields.

        /// <summary>
        /// The shader being edited; it stays null when the control is built through the
        /// parameterless constructor, and the texture handler checks for that.
        /// </summary>
        private BasicEffectShader shader;

        #endregion

        #region Constructors / destructors.

        public BasicEffectShaderProperties()
        {
            InitializeComponent();
        }

        public BasicEffectShaderProperties(BasicEffectShader shader)
            : this()
        {
            this.shader = shader;

            // Assigned before the selector index is set, because changing SelectedIndex can raise
            // lightSelector_SelectionChanged, which hands this.shader to the default light editor.
            this.DataContext = this.shader;

            // Initial select for the light selector should be the defaults (no lights enabled).
            lightSelector.SelectedIndex = 0;
        }

        #endregion

        #region WPF in-dealings
        
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {      
            // Each item is a name and resource pair, and the cast throws if the bound collection
            // holds anything else.
            KeyValuePair<string, SessionResource> checker = (KeyValuePair<string, SessionResource>)e.Item;

            // Resources whose Type is Texture2D are kept and every other type is hidden; a pair
            // with a null resource leaves Accepted as it was.
            if (checker.Value != null)
            {
                if (checker.Value.Type == typeof(Microsoft.Xna.Framework.Graphics.Texture2D))
                {
                    e.Accepted = true;
                    return;
                }

                else if (checker.Value.Type != typeof(Microsoft.Xna.Framework.Graphics.Texture2D))
                {
                    e.Accepted = false;
                }
            }
        }

        private void textureSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The is test also returns early when the selection is cleared and SelectedItem is
            // null.
            if (!(textureSelector.SelectedItem is KeyValuePair<string, SessionResource>))
            {
                return;
            }

            KeyValuePair<string, SessionResource> selectedItem = (KeyValuePair<string, SessionResource>)textureSelector.SelectedItem;

            if (selectedItem.Value != null && selectedItem.Value.Value != null && shader != null)
            {
                // The cast relies on the filter having admitted only Texture2D resources; a
                // resource whose loaded Value is still null is ignored.
                shader.Texture = (Microsoft.Xna.Framework.Graphics.Texture2D)selectedItem.Value.Value;
            }
        }
        
        private void lightSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedItem = lightSelector.SelectedItem as ComboBoxItem;
            // Skips the swap when no ComboBoxItem is selected or the container is not available
            // yet.
            if (selectedItem != null && lightSettingsContainer != null)
            {
                // Index 0 shows the default-lighting editor bound to the whole shader. Indexes 1
                // to 3 map to the directional light one lower, so index 2 edits DirectionalLight1.
                if (lightSelector.SelectedIndex == 0)
                {
                    BasicEffectDefaultLightSettings defaultLightSettingsControl = new BasicEffectDefaultLightSettings();
                    defaultLightSettingsControl.DataContext = this.shader;                    
                     
                    lightSettingsContainer.Content = defaultLightSettingsControl;
                }
                else if (lightSelector.SelectedIndex == 1)
                {
                    BasicEffectDirectionalLightSettings dirLight1Settings = new BasicEffectDirectionalLightSettings(shader.ShaderEffect.DirectionalLight0);
                    lightSettingsContainer.Content = dirLight1Settings;
                }
                else if (lightSelector.SelectedIndex == 2)
                {
                    BasicEffectDirectionalLightSettings dirLight2Settings = new BasicEffectDirectionalLightSettings(shader.ShaderEffect.DirectionalLight1);

                    lightSettingsContainer.Content = dirLight2Settings;
                }
                else if (lightSelector.SelectedIndex == 3)
                {
                    BasicEffectDirectionalLightSettings dirLight3Settings = new BasicEffectDirectionalLightSettings(shader.ShaderEffect.DirectionalLight2);

                    lightSettingsContainer.Content = dirLight3Settings;
                }
            }
        }
    
        #endregion
    }
}
