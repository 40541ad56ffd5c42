/*
 * Holds the renderer's preferred frame-rate cap, anti-aliasing options, and back-buffer and
 * depth-stencil formats. Every setter stores its value and then raises RenderSettingsChanged.
 * Listeners therefore hear of each assignment, even one that sets the current value again. Nothing
 * here checks or combines the values.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ModelViewer.Platform
{
    public class RenderSettings
    {
        private float maxFps = 0;
        private int aaQuality = 0;
        /// <summary>
        /// Anti-aliasing starts switched off, with no multisample type and a quality of zero.
        /// </summary>
        private MultiSampleType aaType = MultiSampleType.None;
        private bool aaEnabled = false;

        /// <summary>
        /// The starting formats are a Color back buffer and a 24-bit depth buffer with no stencil.
        /// </summary>
        private SurfaceFormat bbFormat = SurfaceFormat.Color;
        private DepthFormat depthStencilFormat = DepthFormat.Depth24;

        public float MaximumFramesPerSecond
        {
            get
            {
                return maxFps;
            }
            set
            {
                maxFps = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }

        public int AntiAliasingQuality
        {
            get
            {
                return aaQuality;
            }
            set
            {
                aaQuality = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }

        public MultiSampleType AntiAliasingType
        {
            get
            {
                return aaType;
            }
            set
            {
                aaType = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }

        public bool EnableAntiAliasing
        {
            get
            {
                return aaEnabled;
            }
            set
            {
                aaEnabled = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }


        public SurfaceFormat PreferredBackBufferFormat
        {
            get
            {
                return bbFormat;
            }
            set
            {
                bbFormat = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }


        public DepthFormat PreferredDepthStencilFormat
        {
            get
            {
                return depthStencilFormat;
            }
            set
            {
                depthStencilFormat = value;
                OnRenderSettingsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The sender is this settings object, and the setters always pass EventArgs.Empty.
        /// </summary>
        public event EventHandler RenderSettingsChanged;

        /// <summary>
        /// Protected so that subclasses can raise the change as well. With no subscribers it does
        /// nothing.
        /// </summary>
        protected void OnRenderSettingsChanged(EventArgs e)
        {
            if (RenderSettingsChanged != null)
                RenderSettingsChanged(this, e);

        }
    }
}
