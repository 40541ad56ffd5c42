using System;
using System.Collections.Generic;
using System.Linq;

namespace Runway
{
    /// <summary>
    /// A simple service container, adapted from the basic container used in the XNA graphics framework.
    /// </summary>
    public class ServiceContainer : IServiceProvider
    {
        #region Class-level vars
        private Dictionary<Type, object> services;
        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// Sets the values of the ServiceContainer to default values.
        /// </summary>
        public ServiceContainer()
        {
            services = new Dictionary<Type, object>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the given service object to the list of services.
        /// </summary>
        /// <typeparam name="T">The Type of the service that the container will provide.</typeparam>
        /// <param name="service">The object that will provide the given service.</param>
        public void AddService<T>(T service)
        {
            // The key is the static type argument, not the runtime type of the object.
            // AddService<IGraphicsDeviceService>(x) is found only by asking for that interface.
            // Adding the same key twice throws ArgumentException.
            services.Add(typeof(T), service);
        }

        /// <summary>
        /// Gets the service object that provides the given service type.
        /// </summary>
        /// <param name="serviceType">The type to retrieve the service provider for.</param>
        /// <returns>The service provider that provides the given service type, if found.</returns>
        public object GetService(Type serviceType)
        {
            object o;
            // When the type is not registered, TryGetValue leaves o null, so callers get null
            // rather than an exception.
            services.TryGetValue(serviceType, out o);
            return o;
        }
        #endregion
    }
}
