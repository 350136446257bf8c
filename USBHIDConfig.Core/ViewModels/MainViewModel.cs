/*
 * Holds the main window's status text and an upload command whose availability follows a private
 * device flag. Running the command logs, then does its work on a thread-pool task.
 */
using System.Reactive;
using JetBrains.Annotations;
using NLog;
using ReactiveUI;

namespace USBHIDConfig.Core.ViewModels
{
    public class MainViewModel:BaseViewModel
    {
        
        public MainViewModel(ILogger logger) : base(logger)
        {
            Logger.Debug("Created");
        }

        private bool m_hasDevice = false;
        private bool HasDevice
        {
            get => m_hasDevice;
            set => this.RaiseAndSetIfChanged(ref m_hasDevice, value);
        }

        private System.Windows.Input.ICommand m_uploadConfigCommand;
        [UsedImplicitly]
        public System.Windows.Input.ICommand UploadConfigCommand 
        {
        // Built on the first read and reused afterwards. The command can run only while HasDevice
        // is true, and that flag starts out false.
        get => m_uploadConfigCommand ??= ReactiveCommand.CreateFromTask(UploadConfigAsync, this.WhenAnyValue(x => x.HasDevice) );
        }

        private string m_statusLine;
        public string StatusLine
        {
            get => m_statusLine;
            set => this.RaiseAndSetIfChanged(ref m_statusLine, value);
        }

        private async System.Threading.Tasks.Task UploadConfigAsync(System.Threading.CancellationToken arg)
        {
            Logger.Debug("Upload config");
            // Cancellation is checked once, before the background task starts, and not inside it.
            arg.ThrowIfCancellationRequested();
            
            await System.Threading.Tasks.Task.Run(() =>
            {
                Logger.Debug("Do somthing");
            });
        }
    }
}
