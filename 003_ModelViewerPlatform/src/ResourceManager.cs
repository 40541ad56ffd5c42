/*
 * Holds a shader list and a resource collection, and on demand flattens the resources into one
 * collection where each Model resource is followed by one entry per mesh, keyed by mesh name.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Graphics;
using Runway.Graphics.Shaders;

namespace ModelViewer.Platform
{
    public class ResourceManager
    {
        SessionResourceCollection allResources;

        public ResourceManager()
        {
            Shaders = new ObservableCollection<Shader>();
            Resources = new SessionResourceCollection();

            allResources = new SessionResourceCollection();
        }

        public ObservableCollection<Shader> Shaders { get; set; }
        public SessionResourceCollection Resources { get; set; }

        /// <summary>
        /// Rebuilt on every get, and the same instance is returned, so an earlier result changes on
        /// the next read. Clear and each Add raise Reset.
        /// </summary>
        public SessionResourceCollection AllResources
        {
            get
            {
                allResources.Clear();

                // The loop iterates Resources.Keys while only allResources is changed, so the live
                // key view is not modified during the loop.
                foreach (var i in Resources.Keys)
                {
                    var resource = Resources[i];
                    allResources.Add(i, resource);

                    if (resource.Type == typeof(Model))
                    {
                        // A mesh whose name equals a key already added, such as another resource's
                        // name, makes Add throw.
                        foreach (var mesh in ((Model)resource.Value).Meshes)
                        {
                            var o = new SessionResource<ModelMesh>(mesh.Name, String.Empty);
                            o.Value = mesh;
                            allResources.Add(mesh.Name, o);
                        }
                    }
                }

                return allResources;
            }
        }
    }
}
