using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Runway
{
    /// <summary>
    /// A base class that provides a drawing surface in a Windows form
    /// To use this class, you must create an object that overrides the
    /// Control abstract class.
    /// </summary>
    public abstract class Renderer : Control
    {
        #region Class-level vars
        private BackgroundWorker DrawInvokeWorker;
        private GraphicsService graphicsService;
        private ServiceContainer services;
        private List<Components.RendererComponent> rendererComponents;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for a Renderer object.
        /// </summary>
        public Renderer()
        {
            // DesignMode is false inside a control constructor because no site has been assigned
            // yet, so this branch also runs in the designer.
            if (!this.DesignMode)
            {
                //A service container is needed to store the GraphicsService for the renderer
                services = new ServiceContainer();

                rendererComponents = new List<Components.RendererComponent>();
            }

            //By default, the renderer's GraphicsDevice will be gray
            RendererBackground = Color.Gray;

            //By default, the renderer runs unlimited frames (a value of 0)
            MaximumFramesPerSecond = 0;

            //AntiAliasing will boost quality but slow performance
            //Default anti aliasing values are Quality off, EnableAntiAliasing off
            AntiAliasingQuality = 0; //No MSAA multi-sampling
            AntiAliasingType = MultiSampleType.None;
            EnableAntiAliasing = false;

            //Set the preferred format of the depth buffer (z buffer) to a 24 bit depth buffer
            //https://msdn.microsoft.com/en-us/library/windows/desktop/bb173059(v=vs.85).aspx
            PreferredDepthStencilFormat = DepthFormat.Depth24;
            // The handler reads Camera, so a Camera must be assigned before the first resize
            // outside design mode.
            this.SizeChanged += this.Renderer_SizeChanged;
        }
        #endregion

        #region Public events
        public event EventHandler Initialized;

        /// <summary>
        /// Gets or sets the reference to the camera in the renderer scene.
        /// </summary>
        public Components.PerspectiveCamera Camera
        {
            get;
            set;
        }
        #endregion

        #region Protected event methods
        /// <summary>
        /// Raises a new EventHandler event if the renderer has been
        /// successfully initialized.
        /// </summary>
        /// <param name="e">The arguments of the event</param>
        protected virtual void OnInitialized(EventArgs e)
        {
            //If the event is not set, do not raise the event
            //Checking for null also prevents threading issues if event was
            //deallocated while this method was running.
            if (Initialized != null)
            {
                // The event is raised on the thread that called Initialize, which is the UI thread
                // via OnCreateControl.
                Initialized(this, e);
            }
        }
        #endregion
       
        #region Protected Methods
        /// <summary>
        /// Sets up default values and calls any other routines that should run on the
        /// initialize version of the GraphcicsDevice fires.
        /// </summary>
        protected virtual void Initialize()
        {
            //For Windows Forms controls, should probably always be true
            ResetGraphicsDeviceOnResize = true;

            //Performing any XNA or shader-related tasks must take place in
            //the BackgroundWorker; if interaction with the GraphicsDevice is attempted before
            //it is fully initialized (which performed asynchronously) user operations and Visual Studio's IntelliSense may crash.
            if (!DesignMode)
            {
                DrawInvokeWorker = new BackgroundWorker();
                DrawInvokeWorker.WorkerReportsProgress = false;
                DrawInvokeWorker.WorkerSupportsCancellation = true;
                DrawInvokeWorker.DoWork += new DoWorkEventHandler(DrawInvokeWorker_DoWork);
                DrawInvokeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DrawInvokeWorker_RunWorkerCompleted);
                // The argument is a boxed float, and DoWork unboxes it as float. Passing another
                // numeric type would throw InvalidCastException.
                DrawInvokeWorker.RunWorkerAsync(MaximumFramesPerSecond);

                //Now that the renderer object is initialized,
                //Call the initialize method on any other renderer component that was added to the renderer.
                foreach (Components.RendererComponent shader in rendererComponents)
                {
                    //Compile the shader and get ready to draw
                    shader.Initialize();
                }

                // This fires after all components present at this point are initialized.
                // Components added later are not initialized here.
                OnInitialized(new EventArgs());
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets a reference to the Microsoft.Xna.Framework GraphicsDevice object,
        /// which can be used to manually control draw calls and settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GraphicsDevice GraphicsDevice
        {
            // graphicsService is null until OnCreateControl and after Dispose, so reading this
            // outside that window throws NullReferenceException.
            get { return graphicsService.GraphicsDevice; }
        }

        /// <summary>
        /// Gets or sets the maximum frames per second allowed on the renderer.
        /// A framerate of 0 means the renderer will run unlimited.
        /// </summary>
        [DefaultValue(60f)]
        [Browsable(true)]
        [Description("Limits the number of frames the renderer can draw in one second. If set to 0, the frames per second is unlimited.")]
        public float MaximumFramesPerSecond
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the renderer surface background.
        /// </summary>
        [Browsable(true)]
        [Description("Specifies the background color of the renderer.")]
        public Color RendererBackground
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to the renderer components collection associated with this
        /// renderer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<Components.RendererComponent> RendererComponents
        {
            get { return rendererComponents; }
            set { rendererComponents = value; }
        }

        /// <summary>
        /// Gets or sets whether or not XNA should reset the back buffer
        /// if a renderer control is resized, as this will help prevent
        /// images from being stretched.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public bool ResetGraphicsDeviceOnResize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the service container, which stores an object of IGraphicsDeviceService
        /// that provides the service for this renderer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ServiceContainer Services
        {
            get { return services; }
        }
        #endregion

        #region Public properties (Graphics preferences)

        /// <summary>
        /// Gets or sets the value indicating the multi-sample (MSAA) AA expected
        /// quality for the current SurfaceFormat and MultiSampleType.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int AntiAliasingQuality
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the level of multi-sampling (MSAA) anti-aliasing to use on the
        /// renderer flag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MultiSampleType AntiAliasingType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not the renderer should enable anti-aliasing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool EnableAntiAliasing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color format of the renderer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SurfaceFormat PreferredBackBufferFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the height of the renderer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PreferredBackBufferHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the width of the renderer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PreferredBackBufferWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the depth stencil format for the depth buffer and the stencil
        /// buffer.  This should be a form of DepthFormat as well as the Stencil format.
        /// The passed value should be the ID number of the format.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DepthFormat PreferredDepthStencilFormat
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets whether or not the graphics device is in sane condition.
        /// </summary>
        /// <returns>Returns whether or not the graphics device is functional</returns>
        public bool IsGraphicsDeviceSane()
        {
            GraphicsDeviceStatus status = GraphicsDevice.GraphicsDeviceStatus;

            // A lost device cannot be used or reset yet, so drawing is skipped until the status
            // changes.
            if (status == GraphicsDeviceStatus.Lost) return false;

            if (status == GraphicsDeviceStatus.NotReset)
            {
                //The device cannot be reset if it is invalid
                try
                {
                    // Any reset failure counts as not sane, so OnPaint skips drawing for this
                    // frame.
                    ResetGraphicsDevice();
                }
                catch
                {
                    return false;
                }
                return true;
            }

            //If the size of the device is different than the clientsize of the
            //Control, the device must also be reset resized.
            PresentationParameters p = GraphicsDevice.PresentationParameters;
            // A reset happens only when the client area outgrows the back buffer. Shrinking keeps
            // the larger buffer, since Present copies only the client rectangle.
            if (ClientSize.Width > p.BackBufferWidth || ClientSize.Height > p.BackBufferHeight)
            {
                try
                {
                    ResetGraphicsDevice();
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Called when the renderer needs to be updated.  This will cascade
        /// a call to any custom RendererComponent objects.
        /// </summary>
        protected virtual void Update()
        {
            // This runs on the UI thread from the worker's completion event, so components may
            // touch controls and the device here.
            foreach (Components.RendererComponent component in rendererComponents)
            {
                component.Update();
            }
        }

        /// <summary>
        /// Called when the renderer is being drawn to the display.  By default this will
        /// cascade a call to any custom RendererComponent objects.
        /// </summary>
        protected virtual void Draw()
        {
            foreach (Components.RendererComponent component in rendererComponents)
            {
                component.Draw();
            }
        }

        /// <summary>
        /// Applies the Video Options properties to the graphics services and
        /// calls ResetDevice() on the graphics adapter.
        /// </summary>
        public virtual void ResetGraphicsDevice()
        {
            // Before OnCreateControl or after Dispose there is no service, and the preferences are
            // only stored.
            if (graphicsService != null)
            {
                graphicsService.PreferredBackBufferFormat = PreferredBackBufferFormat;
                graphicsService.PreferredBackBufferHeight = PreferredBackBufferHeight;
                graphicsService.PreferredBackBufferWidth = PreferredBackBufferWidth;
                graphicsService.PreferredDepthStencilFormat = PreferredDepthStencilFormat;
                graphicsService.AntiAliaisingQuality = AntiAliasingQuality;
                graphicsService.AntiAliasingType = AntiAliasingType;
                graphicsService.EnableAntiAliasing = EnableAntiAliasing;
                graphicsService.ResetDevice();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Called when the control is first created.  Calls 
        /// GraphicsService.AddReference() to ade a reference for this object.
        /// </summary>
        protected override void OnCreateControl()
        {
            if (!this.DesignMode)
            {
                // The service must be registered before Initialize, because component Initialize
                // methods may read Services and GraphicsDevice.
                graphicsService = GraphicsService.AddReference(this);
                services.AddService<IGraphicsDeviceService>(graphicsService);
                Initialize();
            }
            base.OnCreateControl();
        }

        /// <summary>
        /// Called when this object is disposed.  Calls 
        /// GraphicsService.RemoveReference() to clean up
        /// GraphicsService variables.
        /// </summary>
        /// <param name="disposing">Whether or not to remove a reference</param>
        protected override void Dispose(bool disposing)
        {
            if (!this.DesignMode && graphicsService != null)
            {
                // The reference is released once and the field cleared, so a second Dispose skips
                // this.
                graphicsService.DestroyDeviceReference(disposing);
                graphicsService = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the paint event occurs on the drawing surface,
        /// or when the renderer needs to display itself.  This method will
        /// fire off a draw event if the device is in sane condition, otherwise
        /// the device will attempt to reset.
        /// </summary>
        /// <param name="e">The arguments of the paint event</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.DesignMode)
            {
                //If the queue is not null and the graphics device is functional, draw the scene.
                if (graphicsService != null && IsGraphicsDeviceSane())
                {
                    //Create a viewport for drawing.  This is currently set to the client size and nothing else.
                    Viewport p_Viewport = new Viewport();
                    p_Viewport.X = 0;
                    p_Viewport.Y = 0;
                    p_Viewport.Width = ClientSize.Width;
                    p_Viewport.Height = ClientSize.Height;
                    p_Viewport.MinDepth = 0;
                    p_Viewport.MaxDepth = 1;
                    // The viewport is reset on every paint so drawing always matches the current
                    // client size.
                    graphicsService.GraphicsDevice.Viewport = p_Viewport;

                    Draw();

                    //Draw (Present) the back buffer to the renderer.
                    try
                    {
                        Rectangle viewport = new Rectangle(0, 0, ClientSize.Width, p_Viewport.Height);
                        // Presenting into this control's Handle shows the back buffer region that
                        // matches the client area.
                        GraphicsDevice.Present(viewport, null, Handle);
                    }
                    catch
                    { }
                }

                //Kick off a redraw.  This must fire for the renderer to continuously
                //display graphics, also after a failed Present or while the device is lost.
                //A paint of the system's own can come while the worker still runs.
                if (graphicsService != null && !DrawInvokeWorker.IsBusy)
                    DrawInvokeWorker.RunWorkerAsync(MaximumFramesPerSecond);
            }
            //If the designer is being used, simply draw the blue color and not any graphics
            else
            {
                // In the designer there is no device, so a plain fill stands in for the rendered
                // scene.
                System.Drawing.Graphics g = e.Graphics;
                using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.CornflowerBlue))
                {
                    g.FillRectangle(b, ClientRectangle);
                }
            }
        }

        /// <summary>
        /// Called when the background is being painted.  This method will not allow
        /// the background to be painted.
        /// </summary>
        /// <param name="pevent">The arguments of the event</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Do not allow the background to be drawn
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when the size of the drawing surface has changed.  If
        /// ResetGraphicsDevice is true, this will force a device reset
        /// and will prevent images from being stretched.
        /// </summary>
        /// <param name="sender">The object that raised this event (the drawing surface)</param>
        /// <param name="e">The arguments of the event</param>
        private void Renderer_SizeChanged(object sender, EventArgs e)
        {
            //Update our graphics device when the drawing surface changes in size.
            if(!this.DesignMode)
            {
                // Preferred sizes are updated before the reset so the new back buffer matches the
                // client area.
                if (ResetGraphicsDeviceOnResize)
                {
                    PreferredBackBufferHeight = ClientSize.Height;
                    PreferredBackBufferWidth = ClientSize.Width;
                    ResetGraphicsDevice();
                    // The projection is rebuilt because its aspect ratio comes from the viewport.
                    Camera.Projection = Camera.CreateProjectionMatrix();
                }
            }
        }
        #endregion

        #region Renderer background worker
        private void DrawInvokeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            float framerate = (float)e.Argument;
            // A cap of 0 or of 500 and above means no sleep. 60 gives 1000 / 60, truncated to 16
            // ms.
            if (framerate > 0 && framerate < 500)
            {
                int delayTime = (int)(1000.0f / framerate);
                System.Threading.Thread.Sleep(delayTime);
            }
        }

        private void DrawInvokeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the thread that started it, here the UI thread, so
            // Invalidate is safe.
            RedrawControl();
        }

        private void RedrawControl()
        {
            Update();
            Invalidate();
        }
        #endregion
    }
}
