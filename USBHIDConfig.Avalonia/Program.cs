using System;
using System.Reflection;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using Autofac;
using NLog;
using ReactiveUI;
using Splat;
using Splat.Autofac;
using USBHIDConfig.Avalonia.Ext;
using USBHIDConfig.Avalonia.Services;
using USBHIDConfig.Core;
using USBHIDConfig.Core.Interfaces;

namespace USBHIDConfig.Avalonia
{
    internal static class Program
    {
        /// <summary>
        /// Registers on Core's ContainerBuilder rather than on the resolver passed in, so it must
        /// run before SetLifetimeScope builds the container. Both hooks are singletons.
        /// </summary>
        public static void InitializeAvalonia(this IMutableDependencyResolver resolver)
        {
            global::USBHIDConfig.Core.App
                .Builder.RegisterType<AvaloniaActivationForViewFetcher>()
                .As<IActivationForViewFetcher>()
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();
            global::USBHIDConfig.Core.App
                .Builder.RegisterType<AutoDataTemplateBindingHook>()
                .As<IPropertyBindingHook>()
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Makes RxApp's main-thread work run on Avalonia's UI dispatcher.
            RxApp.MainThreadScheduler = AvaloniaScheduler.Instance;
        }

        // Initialization code. Don't use any Avalonia, third-party APIs or any
        // SynchronizationContext-reliant code before AppMain is called: things aren't initialized
        // yet and stuff might break.
        [STAThread]
        public static void Main(string[] args)
        {
            // One named mutex for every copy of this program. A second instance waits up to 2
            // seconds for it, then exits without a word.
            var mutex = new Mutex(false, typeof(Program).FullName);
            // Tracks whether this process owns the mutex, since only the owner may release it.
            var ownsMutex = false;
            try
            {
                // Prevents having several instances running
                if (!(ownsMutex = mutex.WaitOne(TimeSpan.FromSeconds(2), true)))
                {
                    // Can't alert because i18n may not initialize in time
                    return;
                }

                // This is where all the magic for Autofac starts. Resolver creation in Splat.
#pragma warning disable S3262 // Ultimately disposed by NLog.LogManager in finally block
                var resolver = new AutofacDependencyResolver(global::USBHIDConfig.Core.App.Builder);
#pragma warning restore S3262 // "using" should be used to ensure that IDisposable-implementing objects are disposed
                // The locator is set before the registrations, so the Splat, ReactiveUI and
                // Avalonia set-up below writes into the same builder.
                Locator.SetLocator(resolver);

                // All configuration of Autofac now happens through the builder
                global::USBHIDConfig.Core.App
                    .RegisterLogging(global::USBHIDConfig.Core.App.Builder)
                    .RegisterServices()
                    .RegisterViewModels();
                // The platform's file dialogs go on the same builder, after Core's services and
                // view models.
                RegisterServices(global::USBHIDConfig.Core.App.Builder);

                // Register the dependency resolver write actions, now that ContainerBuilder has
                // been set on it
                Locator.CurrentMutable.InitializeSplat();
                Locator.CurrentMutable.InitializeReactiveUI();

                // Needed for Avalonia, since ReactiveUI4 currently doesn't support apps that only
                // use Splat.DependencyResolver for DI
                Locator.CurrentMutable.InitializeAvalonia();

                // Registers this assembly's views for their view models.
                Locator.CurrentMutable.RegisterViewsForViewModels(Assembly.GetExecutingAssembly());

                // Use the resolver for lookups and create the final lifetime scope now
                resolver.SetLifetimeScope(global::USBHIDConfig.Core.App.container);

                // Blocks until the desktop lifetime shuts down; the exit code is not used.
                BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

                // Make sure to tell NLog to flush the logs and shutdown
            }
            finally
            {
                // Release only when owned; Dispose happens either way, including after the early
                // return.
                if (ownsMutex)
                {
                    mutex.ReleaseMutex();
                }

                mutex.Dispose();
                // Flushes and closes NLog's targets on every way out of Main.
                LogManager.Shutdown();
            }
        }

        private static AppBuilder BuildAvaloniaApp()
        {
            // LogToNLog resolves its logger at once, which works here because the container has
            // just been built.
            return AppBuilder
                .Configure<global::USBHIDConfig.Avalonia.App>()
                .LogToNLog()
                .UsePlatformDetect();
        }

        /// <summary>
        /// Default Autofac lifetimes give a new dialog service on each resolve, so Title and
        /// FilePath are not shared between callers.
        /// </summary>
        private static void RegisterServices(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<OpenFileDialogService>().As<IOpenFileDialogService>();
            containerBuilder.RegisterType<SaveFileDialogService>().As<ISaveFileDialogService>();
        }
    }
}
