/*
 * The AvaloniaTestApplication attribute makes the headless platform build the app through
 * BuildAvaloniaApp. Start rebuilds the program's container before each test and swaps in file
 * dialogs whose answers a test sets. ConnectReader copies a sample into a temp file and names it
 * in the ZCHID_READER environment variable, where the tests then find the reader's memory. Until
 * pumps the UI thread while a test waits for asynchronous commands.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Threading;
using ReactiveUI;
using Splat;
using Splat.Autofac;
using USBHIDConfig.Avalonia;
using USBHIDConfig.Avalonia.Ext;
using USBHIDConfig.Core;
using USBHIDConfig.Core.Interfaces;
using USBHIDConfig.Tests;
using Xunit;
using CoreApp = USBHIDConfig.Core.App;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(TestProgram))]

namespace USBHIDConfig.Tests
{
    /// <summary>
    /// Joins the program's parts the way Program.Main does (a fresh container for each test), with
    /// file dialogs that answer what a test asks, and a stand-in reader made from a sample.
    /// </summary>
    public static class TestProgram
    {
        /// <summary>
        /// One instance is registered into every new container, so FilePath and WasAsked carry over
        /// from test to test unless a test resets them.
        /// </summary>
        public static readonly FakeOpenDialog OpenDialog = new();

        public static readonly FakeSaveDialog SaveDialog = new();

        public static AppBuilder BuildAvaloniaApp()
        {
            // The container has to exist before the app it configures starts up.
            Start();
            return AppBuilder.Configure<USBHIDConfig.Avalonia.App>()
                .UseHeadless(new AvaloniaHeadlessPlatformOptions())
                .LogToNLog();
        }

        public static void Start()
        {
            // The dialogs are registered after the program's own services, and with Autofac the
            // last registration wins. SetLifetimeScope comes last, once every registration,
            // including Splat's, ReactiveUI's and Avalonia's, has been added.
            CoreApp.RebuildContainer();
            var resolver = new AutofacDependencyResolver(CoreApp.Builder);
            Locator.SetLocator(resolver);
            CoreApp.RegisterLogging(CoreApp.Builder).RegisterServices().RegisterViewModels();
            CoreApp.Builder.RegisterInstance<IOpenFileDialogService>(OpenDialog);
            CoreApp.Builder.RegisterInstance<ISaveFileDialogService>(SaveDialog);
            Locator.CurrentMutable.InitializeSplat();
            Locator.CurrentMutable.InitializeReactiveUI();
            Locator.CurrentMutable.InitializeAvalonia();
            Locator.CurrentMutable.RegisterViewsForViewModels(typeof(MainWindow).Assembly);
            resolver.SetLifetimeScope(CoreApp.container);
        }

        /// <summary>
        /// This always resolves from the container of the most recent Start.
        /// </summary>
        public static T Get<T>() => CoreApp.container.Resolve<T>();

        /// <summary>Connects a stand-in reader whose memory is a copy of a sample (null: no reader).</summary>
        public static string ConnectReader(string sample, Func<string, string> change = null)
        {
            string path = null;
            if (sample != null)
            {
                // A GUID name gives each test its own copy, so the uploads never alter the sample.
                path = Path.Combine(Path.GetTempPath(), $"reader-{Guid.NewGuid():N}.xml");
                var text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "samples", sample));
                File.WriteAllText(path, change == null ? text : change(text));
            }

            // Passing null removes the variable, and the tests then see "No device found."
            Environment.SetEnvironmentVariable("ZCHID_READER", path);
            return path;
        }

        public static string TempFile(string extension, string text = null)
        {
            // Without text, only a name is reserved and no file is created, which lets a test wait
            // on File.Exists.
            var path = Path.Combine(Path.GetTempPath(), $"settings-{Guid.NewGuid():N}{extension}");
            if (text != null)
            {
                File.WriteAllText(path, text);
            }

            return path;
        }

        /// <summary>Runs the UI thread's jobs until the condition holds.</summary>
        public static void Until(Func<bool> condition, string what)
        {
            // The test fails after 10 seconds. Each pass runs the dispatcher's queued jobs so
            // posted continuations can move on, and a final RunJobs handles jobs queued on the
            // last pass.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "Timed out waiting for " + what);
                Dispatcher.UIThread.RunJobs();
                Thread.Sleep(5);
            }

            Dispatcher.UIThread.RunJobs();
        }
    }

    public class FakeOpenDialog : IOpenFileDialogService
    {
        public string Title { get; set; }

        public string InitialFilePath { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// A set FilePath means the user confirmed. Null means the user cancelled.
        /// </summary>
        public Task<bool> Show() => Task.FromResult(this.FilePath != null);
    }

    public class FakeSaveDialog : ISaveFileDialogService
    {
        public string Title { get; set; }

        public string InitialFilePath { get; set; }

        public string FilePath { get; set; }

        public bool WasAsked { get; set; }

        public Task<bool> ShowAsync()
        {
            // This records that a save had to ask for a file.
            this.WasAsked = true;
            return Task.FromResult(this.FilePath != null);
        }
    }
}
