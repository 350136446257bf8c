namespace USBHIDConfig.Core.Logging
{
    using Autofac;
    using Autofac.Core;
    using Autofac.Core.Registration;
    using NLog;

    /// <summary>
    /// Attaches the logging middleware to every registration, and makes NLog's
    /// <see cref="ILogger"/> resolvable as a service.
    /// </summary>
    public class NLogModule : Module
    {
        private readonly NLogMiddleware m_middleware;

        public NLogModule(NLogMiddleware middleware) => this.m_middleware = middleware;

        protected override void Load(ContainerBuilder builder)
        {
            // A logger named after App's namespace, for code that resolves ILogger directly, as
            // LogToNLog does. Constructor parameters get a per-type logger from the middleware
            // instead.
            builder.Register(_ => LogManager.GetLogger(typeof(App).Namespace)).As<ILogger>();
        }

        protected override void AttachToComponentRegistration(IComponentRegistryBuilder componentRegistry, IComponentRegistration registration)
        {
            // Every registration's pipeline shares the one middleware instance.
            registration.PipelineBuilding += (_, pipeline) => pipeline.Use(this.m_middleware);
        }
    }
}
