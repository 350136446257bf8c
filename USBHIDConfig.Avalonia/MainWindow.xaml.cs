/*
 * Main window that takes its view model from the shared Autofac container, binds it as the data
 * context, logs activation and deactivation, then loads its XAML layout.
 */
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using System.Reactive.Disposables;
using USBHIDConfig.Core;
using USBHIDConfig.Core.ViewModels;
using Autofac;

namespace USBHIDConfig.Avalonia
{
    public class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        private readonly NLog.ILogger m_logger = NLog.LogManager.GetCurrentClassLogger();

        public MainWindow()
        {
            ViewModel = USBHIDConfig.Core.App.container.Resolve<MainWindowViewModel>();

            DataContext = ViewModel;

            this.WhenActivated(d =>
            {
                m_logger.Debug("Main Window activated");
                // Disposing with d ties this action to the activation scope, so it runs when the
                // window deactivates.
                Disposable.Create(() => 
                {
                    m_logger.Debug("Main Window deactivated");
                }).DisposeWith(d);
            });

            AvaloniaXamlLoader.Load(this);
        }
    }
}
