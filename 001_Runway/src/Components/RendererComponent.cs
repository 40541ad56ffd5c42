using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Runway.Components
{
    /// <summary>
    /// A base class for a custom Renderer component.  This can either be
    /// extended directly or used to provide standard functionality to new components.
    /// </summary>
    public abstract class RendererComponent : IDisposable
    {
        #region Class-level vars
        private Renderer renderer;
        private bool enabled;
        #endregion

        #region Constructors
        /// <summary>
        /// A renderer must be associated with a RendererComponent at initialization.
        /// </summary>
        /// <param name="rendererControl">The renderer that is associated with this component</param>
        public RendererComponent(Renderer rendererControl)
        {
            // Components start enabled, so a new component draws unless it is switched off.
            enabled = true;
            renderer = rendererControl;
        }

        /// <summary>
        /// Finalizer for a RendererComponent object.
        /// </summary>
        ~RendererComponent()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets whether or not the RedererComponent is enabled and should be drawn.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Gets the renderer that this component belongs to.
        /// </summary>
        public Renderer Renderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// Gets the XNA GraphicsDevice associated with this renderer component.
        /// </summary>
        public GraphicsDevice RendererGraphicsDevice
        {
            // This reads the renderer's graphics service, which is only set in the renderer's
            // OnCreateControl. Calling this earlier fails.
            get { return renderer.GraphicsDevice; }
        }

        /// <summary>
        /// Gets the services collection associated with this RendererComponent.
        /// </summary>
        public ServiceContainer RendererServices
        {
            get { return renderer.Services; }
        }
        #endregion

        #region Class methods
        /// <summary>
        /// These do nothing by default, so overrides may skip calling the base members.
        /// </summary>
        public virtual void Dispose()
        {

        }

        public virtual void Draw()
        {

        }

        /// <summary>
        /// Called when the component is initalized by the renderer.  This will be
        /// called inside the background initialization thread for the renderer.
        /// </summary>
        public virtual void Initialize()
        {

        }

        public virtual void Update()
        {

        }
        #endregion
    }
}
