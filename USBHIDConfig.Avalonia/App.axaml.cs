/*
 * Starts the application. Initialize loads its XAML, and once the framework is ready, a desktop
 * lifetime gets a new MainWindow before the base handler runs.
 */
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;

namespace USBHIDConfig.Avalonia
{
    public class App : global::Avalonia.Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            if (this.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = new MainWindow();
            }

            base.OnFrameworkInitializationCompleted();
        }
    }
}
