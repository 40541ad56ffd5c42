using System.Collections.Generic;
using Microsoft.Build.Framework;

namespace Runway.Content
{
    /// <summary>
    /// Logs errors while building content.
    /// </summary>
    public class ContentBuilderLogger : ILogger
    {
        #region Class-level vars
        private List<string> errors;
        private string parameters;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ContentBuilderLogger()
        {
            errors = new List<string>();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the list of errors returned during compiling.
        /// </summary>
        public List<string> Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// Gets or sets the current verbosity of the logger.
        /// </summary>
        public LoggerVerbosity Verbosity { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the logger.
        /// </summary>
        public string Parameters { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Sets the source of this logger's events.
        /// </summary>
        /// <param name="eventSource">The event source</param>
        public void Initialize(IEventSource eventSource)
        {
            // Stores the event source and records each error it raises.
            EventSource = eventSource;
            eventSource.ErrorRaised += (sender, e) => errors.Add(e.Message);
        }

        /// <summary>
        /// Shuts down this logger.
        /// </summary>
        public void Shutdown()
        {
            
        }
        #endregion

        /// <summary>
        /// Gets the associated IEventSource with this logger to listen to events.
        /// </summary>
        public IEventSource EventSource
        {
            // This is null until MSBuild calls Initialize.
            get; private set;
        }
    }
}
