using System;
using Microsoft.Xna.Framework.Graphics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace Runway
{
    //Singleton class for device creation
    public class GraphicsService : IGraphicsDeviceService
    {        
        GraphicsDevice graphicsDevice;
        PresentationParameters presentationParams;        
        static GraphicsService globalGraphicsService;
        static int referenceCount;
        static List<Renderer> renderers;

        #region Constructor
        /// <summary>
        /// Private so the only route to an instance is AddReference, which builds one only for the
        /// first reference.
        /// </summary>
        private GraphicsService(Renderer renderer)
        {
            //Set graphics with default front buffer parameters
            AntiAliasingType = MultiSampleType.None;
            // EnableAntiAliasing is stored but never read; multisampling follows AntiAliasingType
            // alone.
            EnableAntiAliasing = false;
            PreferredBackBufferFormat = SurfaceFormat.Color;
            // The back buffer size is taken from the first renderer's client area; later renderers
            // share that size until ResetDevice runs with new preferred values.
            PreferredBackBufferHeight = renderer.ClientSize.Height;
            PreferredBackBufferWidth = renderer.ClientSize.Width;
            PreferredDepthStencilFormat = DepthFormat.Depth24;            

            //Set the presentation parameters
            presentationParams = new PresentationParameters
            {               
                AutoDepthStencilFormat = PreferredDepthStencilFormat,
                BackBufferFormat = PreferredBackBufferFormat,
                BackBufferHeight = PreferredBackBufferHeight,
                BackBufferWidth = PreferredBackBufferWidth,
                EnableAutoDepthStencil = true,
                MultiSampleQuality = AntiAliaisingQuality,
                MultiSampleType = AntiAliasingType
            };

            //Add renderer object to collection of renderer dependants
            if(renderers == null)
                renderers = new List<Renderer>();            

            // The list is static and only ever added to here, so it holds just the renderer that
            // created the device.
            renderers.Add(renderer);
                        
            //Init graphics device
            graphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, DeviceType.Hardware,
                                renderer.Handle, presentationParams);                        
        }        
        #endregion

        #region Properties
        public int AntiAliaisingQuality { get; set; } //Optionally set anti aliasing quality for front buffer
        public MultiSampleType AntiAliasingType { get; set; } //Optionally set anti aliasing type for front buffer
        public bool EnableAntiAliasing { get; set; } //Optionally enable anti aliasing for front buffer
        public SurfaceFormat PreferredBackBufferFormat { get; set; } //The format of the display buffer
        public int PreferredBackBufferHeight { get; set; } //Height of display buffer
        public int PreferredBackBufferWidth { get; set; } //Width of display buffer
        public DepthFormat PreferredDepthStencilFormat { get; set; } //The format of the depth and stencil buffers	
        #endregion

        #region IGraphicsDeviceService

        //Notifies that the device is about to be reset
        public event EventHandler DeviceResetting; 

        //Notifies this module that the device has been reset        
        public event EventHandler DeviceReset;

        //Notifies that the device is about to be disposed
        public event EventHandler DeviceDisposing;  

        //Notifies that the device has been disposed of
        public event EventHandler Disposed;

        //Notifies that the device has been created        
        public event EventHandler DeviceCreated;

        protected virtual void OnDeviceCreated(EventArgs e)
        {
            EventHandler handler = DeviceCreated;

            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDeviceDisposing(EventArgs e)
        {
            EventHandler handler = DeviceDisposing;

            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDeviceReset(EventArgs e)
        {
            EventHandler handler = DeviceReset;

            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDeviceResetting(EventArgs e)
        {
            EventHandler handler = DeviceResetting;

            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDisposed(EventArgs e)
        {
            EventHandler handler = Disposed;

            if (handler != null)
                handler(this, e);
        }

        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }

        //Reference count for each renderer using graphics device
        public static GraphicsService AddReference(Renderer renderer)
        {
            // Interlocked keeps the count exact under concurrent calls, but creation itself is not
            // locked: a second caller arriving while the first is still constructing can get a
            // null or stale instance.
            if (Interlocked.Increment(ref referenceCount) == 1)
                globalGraphicsService = new GraphicsService(renderer); //Init graphics service                                

            // Every caller, the first included, gets the same shared instance.
            return globalGraphicsService;
        }

        //Destroys a reference on a renderer for the graphics service
        public void DestroyDeviceReference(bool disposing)
        {
            //Destroy the device once the last reference is released
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                // With disposing false the device is dropped without Dispose, which suits
                // finalizer paths where the device may already be gone.
                if (disposing)
                {
                    // Raised directly rather than through OnDeviceDisposing, so an override of
                    // that method is not called here.
                    if (DeviceDisposing != null)
                        DeviceDisposing(this, EventArgs.Empty);

                    // Listeners must release their device resources during DeviceDisposing,
                    // because the device is gone right after.
                    graphicsDevice.Dispose();
                }

                //Wipe out the device
                graphicsDevice = null;
            }
        }

        //Resets the device
        public void ResetDevice()
        {
            //First raise a resetting event
            OnDeviceResetting(EventArgs.Empty);

            //Reset devices presentation parameters
            presentationParams = new PresentationParameters
            {
                AutoDepthStencilFormat = PreferredDepthStencilFormat,
                BackBufferFormat = PreferredBackBufferFormat,
                BackBufferHeight = PreferredBackBufferHeight,
                BackBufferWidth = PreferredBackBufferWidth,
                EnableAutoDepthStencil = true,
                MultiSampleQuality = AntiAliaisingQuality,
                MultiSampleType = AntiAliasingType
            };

            //Reset graphics device with the new presentation parameters
            graphicsDevice.Reset(presentationParams);

            //Raise event for device reset
            OnDeviceReset(EventArgs.Empty);
        }        
        #endregion
    }
}
