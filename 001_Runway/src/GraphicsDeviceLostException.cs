using System;

namespace Runway
{
    /// <summary>
    /// An exception that is thrown when the device is lost, most likely
    /// because the device was uninstalled between device checks.
    /// </summary>
    public class GraphicsDeviceLostException : Exception
    {
        /// <summary>
        /// Gets the Message associated with the exception
        /// </summary>
        public override string Message
        {
            // The message is fixed and does not vary with the exception's context.
            get { return "The GraphicsDevice returned a status of GraphicsDeviceStatus.Lost and is unable to continue"; }
        }
    }
}
