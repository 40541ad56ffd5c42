/*
 * Lets the user pick a session resource and shows a property page suited to its type.
 * SelectResource moves the selector from code. The selector's change handler then replaces the
 * page in pageGrid. A chosen mesh also becomes the shared model renderer's selected mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ModelViewer.Platform.Controls.PropertyPages;

namespace ModelViewer.Platform.Controls
{
    /// <summary>
    /// Interaction logic for PropertyPane.xaml
    /// </summary>
    public partial class PropertyPane : UserControl
    {
        public PropertyPane()
        {
            InitializeComponent();
        }

        public void SelectResource(SessionResource resource)
        {
            // A resource not held in ModelManager.SessionResources leaves the current selection as
            // it is.
            if (ModelManager.SessionResources.Values.Contains(resource))
            {
                // KeyValuePair is a struct compared by value. This new pair selects an item only
                // if an equal pair, keyed by the resource's Name, is among the selector's items.
                KeyValuePair<string, SessionResource> selector = new KeyValuePair<string, SessionResource>(resource.Name, resource);
                resourceSelector.SelectedItem = selector;
            }
        }

        private void resourceSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (resourceSelector.SelectedItem != null)
            {
                // The cast assumes every selector item is a name-to-resource pair.
                KeyValuePair<string, SessionResource> selector = (KeyValuePair<string, SessionResource>)resourceSelector.SelectedItem;
                if (selector.Value != null)
                { 
                    SessionResource resource = selector.Value;
                    if (resource.Type == typeof(Microsoft.Xna.Framework.Graphics.Model))
                    {
                        ModelProperties modelPanel = new ModelProperties();
                        // Clearing first keeps a single page in the grid.
                        pageGrid.Children.Clear();
                        pageGrid.Children.Add(modelPanel);
                    }
                    else if (resource.Type == typeof(Microsoft.Xna.Framework.Graphics.ModelMesh))
                    {
                        // A mesh reuses the model page, but it is first handed to the renderer as
                        // its selected mesh.
                        ModelManager.ModelRenderer.SelectedMesh = (Microsoft.Xna.Framework.Graphics.ModelMesh)resource.Value;
                        ModelProperties modelPanel = new ModelProperties();
                        pageGrid.Children.Clear();
                        pageGrid.Children.Add(modelPanel);
                    }
                    else if (resource.Type == typeof(Microsoft.Xna.Framework.Graphics.Effect))
                    {
                        ShaderProperties shaderPanel = new ShaderProperties();
                        shaderPanel.Shader = (Microsoft.Xna.Framework.Graphics.Effect)resource.Value;
                        pageGrid.Children.Clear();
                        pageGrid.Children.Add(shaderPanel);
                    }
                }
            }
        }
    }
}
