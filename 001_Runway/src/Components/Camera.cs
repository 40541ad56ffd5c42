using System.Linq;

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
    /// The abstract class for a camera that stores positional and rotational data and provides
    /// callback methods for Renderer objects (even those that are custom defined by the user).
    /// <see cref="Runway.Components.RendererComponent"/>
    /// </summary>
    public abstract class Camera : RendererComponent
    {
        #region Constructors & Destructors
        /// <summary>
        /// Default constructor for the Camera object.
        /// </summary>
        /// <param name="rendererControl">The Renderer object that uses this camera</param>
        public Camera(Renderer rendererControl) : base(rendererControl)
        {
            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when the camera is being initialized.  This should happen
        /// right after a renderer is initialized.
        /// </summary>
        public override void Initialize()
        {
            //Set some basic starting values
            base.Initialize();
            IsMovementEnabled = true;
            MovementSpeed = 10.0f;
            RotationSpeed = 10.0f;
            NearDrawDistance = 0.1f;
            FarDrawDistance = 10000.0f;
            CameraPosition = new Vector3(-50, 50, -50);
            CameraTargetPosition = Vector3.Zero;
            // Field of view is stored in degrees and converted to radians when the projection is
            // built.
            FieldOfView = 45.0f;
            Angle = Vector3.Zero;

            //Get the aspect ratio info from the device
            AspectRatio = GetAspectRatio();

            //Create our projection matrix
            Projection = CreateProjectionMatrix();

            //Create an identity matrix for the view matrix
            View = Matrix.Identity;
        }
        #endregion

        #region Public porperties
        /// <summary>
        /// Gets or sets theTrue value that indicates if movement on this camera is enabled.
        /// </summary>
        public virtual bool IsMovementEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the aspect ratio of the camera, typically calculated on the XNA Viewport object.
        /// </summary>
        public virtual float AspectRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the distance out from the camera the frustrum extends.
        /// </summary>
        public virtual float FarDrawDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the field of view of the camera.
        /// </summary>
        public virtual float FieldOfView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the relative speed at which the camera will move.
        /// </summary>
        public virtual float MovementSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the near camera plane distance.
        /// </summary>
        public virtual float NearDrawDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the relative speed at which the camera will rotate.
        /// </summary>
        public virtual float RotationSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Projection matrix used by this camera for shaders.
        /// </summary>
        public virtual Matrix Projection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the View matrix used by this camera for shaders.
        /// </summary>
        public virtual Matrix View
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the rotational angle of this camera.
        /// </summary>
        public virtual Vector3 Angle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the position of the cameras eye.
        /// </summary>
        public virtual Vector3 CameraPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the position of the camera target.  
        /// This will be the position the eye will be centered around.
        /// </summary>
        public virtual Vector3 CameraTargetPosition
        {
            get;
            set;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Called when a projection matrix needs to be created.  This is 
        /// typically when the renderer is being initialized or resized.
        /// </summary>
        public virtual Matrix CreateProjectionMatrix()
        {
            // This calls GetAspectRatio directly instead of reading the AspectRatio property, so
            // the result follows the current viewport. With 45 degrees this becomes about 0.785
            // radians.
            return Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(FieldOfView),
                GetAspectRatio(),
                NearDrawDistance, FarDrawDistance);
        }

        /// <summary>
        /// Called to update the the aspect ratio of the camera, typically after a renderer
        /// has changed its size.
        /// </summary>
        /// <returns>The aspect ratio of the renderer's viewport</returns>
        public virtual float GetAspectRatio()
        {
            // The viewport is set to the client size in Renderer.OnPaint, so after a resize the
            // value changes once the next paint has run.
            return RendererGraphicsDevice.Viewport.AspectRatio;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the midpoint of the renderer, on which the cursor can be centered
        /// while the mouse is being drug.
        /// </summary>
        public System.Drawing.Point RendererMidpoint
        {
            get
            {
                // For an 800 by 600 client area this is (400, 300), converted to screen
                // coordinates because Mouse.SetPosition expects them.
                System.Drawing.Point clientOrigin = new System.Drawing.Point(Renderer.ClientSize.Width / 2,
                    Renderer.ClientSize.Height / 2);
                return Renderer.PointToScreen(clientOrigin);
            }
        }
        #endregion

        #region Component methods
        /// <summary>
        /// Called when the camera is being updated at the renderer.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Called when the camera is being drawn at the renderer.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
        }
        #endregion
    }
}
