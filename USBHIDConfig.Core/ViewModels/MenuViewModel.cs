/*
 * Backs the menu: the file commands show open and save dialogs, remember the chosen path and pass
 * it out through the LoadSettings and SaveSettings events, leaving the reading and writing to
 * subscribers. IsMulti and IsMifare select the reader mode and are kept mutually exclusive, and
 * Close shuts down a classic desktop application.
 */
namespace USBHIDConfig.Core.ViewModels
{
    using System;
    using System.Reactive;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Avalonia;
    using Avalonia.Controls.ApplicationLifetimes;
    using Avalonia.Threading;
    using NLog;
    using ReactiveUI;
    using USBHIDConfig.Core.Interfaces;

    public class MenuViewModel : BaseViewModel
    {
        private readonly IOpenFileDialogService m_openFileDialogService;

        private readonly ISaveFileDialogService m_saveFileDialogService;

        private string m_filepath = string.Empty;
        private bool m_isMifare = false;
        private bool m_isMulti = false;

        public MenuViewModel(
            IOpenFileDialogService openFileDialogService,
            ISaveFileDialogService saveFileDialogService,
            ILogger logger)
            : base(logger)
        {
            // Both dialog services are required, and null is rejected at construction.
            this.m_openFileDialogService = openFileDialogService ?? throw new ArgumentNullException(nameof(openFileDialogService));
            this.m_saveFileDialogService = saveFileDialogService ?? throw new ArgumentNullException(nameof(saveFileDialogService));

            this.OpenFileCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                this.Logger.Trace("Start open file command handling");
                this.Logger.Debug("Filepath: " + this.FilePath);
                this.m_openFileDialogService.Title = this.TextSource.GetText("OpenFileTitle");

                // A previously used path seeds the dialog; with an empty path the dialog keeps its
                // own initial path.
                if (!string.IsNullOrEmpty(this.FilePath))
                {
                    this.m_openFileDialogService.InitialFilePath = this.FilePath;
                }

                var result = await this.m_openFileDialogService.Show();
                // Cancelling the dialog leaves FilePath unchanged and raises no event.
                if (result)
                {
                    this.FilePath = this.m_openFileDialogService.FilePath;
                    this.Logger.Debug("Selected filepath: " + this.FilePath);
                    this.RaiseOnLoadSettings(this.FilePath);
                }

                this.Logger.Trace("End open file command handling");
            });
            // Save As can execute only once a path exists, while Save with no path calls DoSaveAs
            // directly, so the first save still reaches the dialog.
            var hasFilePath = this.WhenAnyValue(
                x => x.FilePath,
                (string? fp) => !string.IsNullOrEmpty(fp));
            this.SaveFileAsCommand = ReactiveCommand.CreateFromTask(this.DoSaveAs, hasFilePath);
            this.SaveFileCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                if (!string.IsNullOrEmpty(this.FilePath))
                {
                    this.RaiseOnSaveSettings(this.FilePath);
                }
                else
                {
                    await this.DoSaveAs();
                }
            });
            this.CloseCommand = ReactiveCommand.Create(this.DoClose);
        }

        /// <summary>
        /// The property is private but set through RaiseAndSetIfChanged, so the WhenAnyValue above
        /// still sees each change.
        /// </summary>
        private string FilePath
        {
            get => this.m_filepath;
            set => this.RaiseAndSetIfChanged(ref this.m_filepath, value);
        }

        public ReactiveCommand<Unit, Unit> OpenFileCommand { get; }

        public ICommand SaveFileAsCommand { get; }

        public ICommand SaveFileCommand { get; }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// The change notification is posted to the UI dispatcher rather than raised inline.
        /// Turning one mode on turns the other off: IsMulti = true sets IsMifare to false, and that
        /// setter does not recurse because its value is false.
        /// </summary>
        public bool IsMulti
        {
            get => this.m_isMulti;
            set
            {
                this.m_isMulti = value;
                _ = Dispatcher.UIThread.InvokeAsync(() => this.RaisePropertyChanged(nameof(this.IsMulti)));
                if (value)
                {
                    this.IsMifare = false;
                }
            }
        }

        public bool IsMifare
        {
            get => this.m_isMifare;
            set
            {
                this.m_isMifare = value;
                _ = Dispatcher.UIThread.InvokeAsync(() => this.RaisePropertyChanged(nameof(this.IsMifare)));
                if (value)
                {
                    this.IsMulti = false;
                }
            }
        }

        public event EventHandler<string> LoadSettings;

        public event EventHandler<string> SaveSettings;

        /// <summary>
        /// With no subscriber, the event is skipped without error.
        /// </summary>
        protected virtual void RaiseOnLoadSettings(string e)
        {
            this.LoadSettings?.Invoke(this, e);
        }

        protected virtual void RaiseOnSaveSettings(string e)
        {
            this.SaveSettings?.Invoke(this, e);
        }

        private async Task DoSaveAs()
        {
            this.m_saveFileDialogService.Title = this.TextSource.GetText("SaveFileAsTitle");
            this.m_saveFileDialogService.InitialFilePath = this.FilePath;
            var result = await this.m_saveFileDialogService.ShowAsync();
            if (result)
            {
                this.FilePath = this.m_saveFileDialogService.FilePath;
                this.RaiseOnSaveSettings(this.FilePath);
            }
        }

        /// <summary>
        /// Shutdown happens only under a ClassicDesktopStyleApplicationLifetime; under any other
        /// lifetime the command does nothing but log.
        /// </summary>
        private void DoClose()
        {
            this.Logger.Info("Closing application");
            (Application.Current!.ApplicationLifetime as ClassicDesktopStyleApplicationLifetime)?.Shutdown();
        }
    }
}
