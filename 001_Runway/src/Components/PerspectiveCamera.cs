using System;
using System.Windows.Forms;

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
    /// A perspective camera based on the <see cref="Runway.Components.Camera"/> class,
    /// which uses a perspective projection to draw objects in the scene.
    /// </summary>
    public class PerspectiveCamera : Camera
    {
        #region Class-level vars
        private float scaleValue;
        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// Sets up the reference to the renderer, sets up the events that this
        /// object will listen for.
        /// </summary>
        /// <param name="rendererControl">The drawing surface that this camera belongs to</param>
        public PerspectiveCamera(Renderer rendererControl) : base(rendererControl)
        {
            //Asssociate some events to handle input
            this.Renderer.MouseClick += new MouseEventHandler(Renderer_MouseClick);
            // The handlers stay subscribed for the life of the renderer, since nothing here
            // removes them.
            this.Renderer.MouseWheel += new MouseEventHandler(Renderer_MouseWheel);
            this.Renderer.MouseCaptureChanged += new EventHandler(Renderer_MouseCaptureChanged);

            // Camera.Initialize runs later and assigns its own values to these properties.
            FieldOfView = 55;
            CameraPosition = new Vector3(50, 50, 50);
            CameraTargetPosition = Vector3.Zero;
            RotationSpeed = 100;
        }
        #endregion

        #region Renderer event handlers
        /// <summary>
        /// Called when the mouse wheel has scrolled on the renderer.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Arguments for the mouse event</param>
        private void Renderer_MouseWheel(object sender, MouseEventArgs e)
        {
            // Delta is an int, so Delta / 120 is integer division. 120 gives 0.8, -240 gives 1.4,
            // and any delta smaller in magnitude than 120 gives 1.0.
            scaleValue = 1.0f - (float)(e.Delta / 120 * 0.2f);
        }

        /// <summary>
        /// Called when a mouse click fires on the renderer.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Arguments for the mouse event</param>
        private void Renderer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Renderer.Capture = true;
                // The cursor is re-centred so the next Update measures movement from the midpoint.
                Mouse.SetPosition(RendererMidpoint.X, RendererMidpoint.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.Renderer.Capture = false;
            }
        }

        /// <summary>
        /// Called when the renderer is changed to captured, perhaps by
        /// the mouse.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Arguments for the mouse event</param>
        private void Renderer_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (this.Renderer.Capture)
            {
                // This re-centres whenever capture is gained, including capture taken by the
                // left-click handler above.
                Mouse.SetPosition(RendererMidpoint.X, RendererMidpoint.Y);
            }
        }
        #endregion

        #region Component methods
        /// <summary>
        /// Called when the camera is initialized.  This will set up the view and projection
        /// matrix for this camera.
        /// </summary>
        public override void Initialize()
        {
            if (this.Renderer.Capture)
            {
                System.Drawing.Point midpoint = RendererMidpoint;
                Mouse.SetPosition(midpoint.X, RendererMidpoint.Y);
            }
            base.Initialize();
        }

        /// <summary>
        /// Called when this camera is updated.
        /// </summary>
        public override void Update()
        {
            // The position is recomputed before View, so the look-at matrix uses this frame's
            // position.
            CameraPosition = RotateCamera();

            if (this.Renderer.Capture)
            {
                System.Drawing.Point midpoint = RendererMidpoint;
                // Re-centring after sampling turns each frame's cursor offset into a per-frame
                // delta.
                Mouse.SetPosition(midpoint.X, RendererMidpoint.Y);
            }

            View = Matrix.Identity;
            // The view is rebuilt every Update from position and target with world up, so any View
            // set elsewhere lasts only until the next Update.
            View *= Matrix.CreateLookAt(CameraPosition, CameraTargetPosition, Vector3.Up);
            base.Update();
        }

        /// <summary>
        /// Called when the camera is in the process of being drawn.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Rotates the camera based on the current mouse position and if the mouse has moved
        /// from the previous Update() call.
        /// </summary>
        private Vector3 RotateCamera()
        {
            MouseState currentMouseState = Mouse.GetState();

            // The pixel offset from the midpoint is treated as degrees. A 10 pixel move gives
            // about 0.17 radians.
            float deltaX = MathHelper.ToRadians(currentMouseState.X - RendererMidpoint.X);
            float deltaY = MathHelper.ToRadians(currentMouseState.Y - RendererMidpoint.Y);

            Matrix targetTranslation = Matrix.CreateTranslation(this.CameraTargetPosition);
            Matrix cameraTranslation = Matrix.CreateTranslation(this.CameraPosition);
            // scaleValue is 0 unless a wheel event came since the last update; it is applied once
            // and cleared, so one notch zooms once.
            if (scaleValue != 0.0f)
            {
                cameraTranslation *= Matrix.CreateScale(scaleValue);
                scaleValue = 0.0f;
            }

            if (this.Renderer.Capture)
            {
                // This is the unit direction from target to eye. Crossing it with the view's up
                // vector gives the horizontal axis for vertical orbiting.
                Vector3 cameraVector = this.CameraPosition - this.CameraTargetPosition;
                cameraVector.Normalize();
                Vector3 cameraAxis = Vector3.Cross(this.View.Up, cameraVector);

                if (currentMouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                {
                    // The vertical rotation applies only when the per-frame offset stays within
                    // plus or minus 90 degrees' worth of radians.
                    if (deltaY > -MathHelper.PiOver2 && deltaY < MathHelper.PiOver2) //Only modify vertical values
                    {
                        cameraTranslation *= Matrix.CreateFromAxisAngle(cameraAxis, deltaY * 0.1f);
                    }
                    cameraTranslation *= Matrix.CreateRotationY(MathHelper.ToRadians(deltaX) * this.RotationSpeed);
                }
                else if (currentMouseState.MiddleButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                {
                    //Follow the z-axis
                    Vector3 newDirection = new Vector3(deltaY, 0, 0);
                    this.CameraPosition += cameraAxis * this.MovementSpeed;
                    cameraTranslation = Matrix.CreateTranslation(this.CameraPosition);
                }
            }

            // Only the translation part is kept, so the result is the eye position after scaling
            // and rotation.
            return cameraTranslation.Translation;
        }
        #endregion
    }
}
