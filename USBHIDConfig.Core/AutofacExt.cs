using Autofac;
using Autofac.Builder;

using NLog;
using NLog.Config;
using NLog.Targets;

using USBHIDConfig.Core.Logging;
using USBHIDConfig.Core.ViewModels;

using ZCHIDConfig;
using ZCHIDConfig.interfaces;

namespace USBHIDConfig.Core
{
    /// <summary>
    /// Singleton for Autofac container.
    /// </summary>
    public static class App
    {
        private static IContainer m_container;
        /// <summary>
        /// Container object that hold all services registered in ContainerBuilder structure. 
        /// </summary>
        public static IContainer container
        {
            get
            {
                // The first read builds the container from the current Builder. Registrations
                // added to Builder after that are not seen until RebuildContainer runs.
                return m_container ?? (m_container = Builder.Build());
            }
        }

        /// <summary>
        /// Builder type for IServiceProvider.
        /// </summary>
        /// <value>IServiceProviderBuilder</value>
        public static ContainerBuilder Builder { get; private set; } = new ContainerBuilder();

        /// <summary>
        /// Discards and rebuilds the registration object using <see cref="ContainerBuilder"/> and
        /// sets m_container field to null, so it get rebuilt upon next request.
        /// </summary>
        public static void RebuildContainer()
        {
            // The new builder is empty, so every Register* extension must be called again before
            // the container is next read.
            Builder = new ContainerBuilder();
            m_container?.DisposeAsync();
            // Clearing the field makes the next read of container build from the new Builder.
            m_container = null;
        }

        /// <summary>
        /// Register models used for Processing and or Configuration.
        /// </summary>
        /// <param name="build">IServiceProvider Builder object.</param>
        /// <returns>Returns the builder object.</returns>
        public static ContainerBuilder RegisterServices(this ContainerBuilder build)
        {
            if (build is null)
            {
                throw new System.ArgumentNullException(nameof(build));
            }
            // Named parameters "vendorIds" and "productIds" must be passed when resolving. Because
            // of SingleInstance, only the first resolve's ids are used and later parameters are
            // ignored.
            build.Register((ctx, p) =>
            {
                return new HIDController(p.Named<int[]>("vendorIds"), p.Named<int[]>("productIds"));
            })
            .As<IHidController>()
            .SingleInstance();

            return build;
        }

        /// <summary>
        /// Register all classes which display and manipulate data in UI.
        /// </summary>
        /// <param name="builder">IServiceProvider Builder object.</param>
        /// <returns>Returns the builder object.</returns>
        public static ContainerBuilder RegisterViewModels(this ContainerBuilder builder)
        {
            if (builder is null)
            {
                throw new System.ArgumentNullException(nameof(builder));
            }
            // Each view model is created once per container, so every consumer shares its state
            // until RebuildContainer.
            builder.RegisterType<MenuViewModel>().SingleInstance();
            builder.RegisterType<MainWindowViewModel>().SingleInstance();
            builder.RegisterType<OutputFormatViewModel>().SingleInstance();
            builder.RegisterType<EM4x02ViewModel>().SingleInstance();
            builder.RegisterType<EM4050ViewModel>().SingleInstance();
            builder.RegisterType<Hitag1ViewModel>().SingleInstance();
            builder.RegisterType<Hitag2ViewModel>().SingleInstance();
            builder.RegisterType<MifareViewModel>().SingleInstance();
            builder.RegisterType<TopInfoViewModel>().SingleInstance();
            return builder;
        }

        /// <summary>
        /// Registers the logging backend module so it gets included into Autofac service provider.
        /// <br/>
        /// Module can be left out from Autofac but Logging service wont be available for injection.
        /// </summary>
        /// <param name="builder">IServiceProvider Builder object.</param>
        /// <returns>Returns the builder object.</returns>
        public static ContainerBuilder RegisterLogging(this ContainerBuilder builder)
        {
            if (builder is null)
            {
                throw new System.ArgumentNullException(nameof(builder));
            }
            // Setup rules for NLog
            var fileTarget = new FileTarget("logfile")
            {
                FileName = "log.log"
            };

            // Setting LogManager.Configuration is global and happens at registration time, not
            // when the container is built. It replaces any earlier NLog configuration.
            var config = new LoggingConfiguration();
            // Trace and Debug messages are dropped, and only Info through Fatal reach the file.
            config.AddRule(LogLevel.Info, LogLevel.Fatal, fileTarget);

            LogManager.Configuration = config;
            _ = builder.RegisterModule(new NLogModule(new NLogMiddleware()));
            return builder;
        }
    }
}
