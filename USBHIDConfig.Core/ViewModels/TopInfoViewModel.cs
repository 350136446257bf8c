/*
 * Shows the connected device's product ID, name, firmware version and serial, and drives reading
 * the whole configuration from the device. DownloadConfigCommand runs DownloadConfigAsync, which
 * marks the main window busy, opens a controller and adds login, version, serial, supported-tags
 * and enable-download commands. OnHidCommandResponseReceived fills the properties from the answers
 * and sets the menu's device kind from the version. On the supported-tags answer it asks each tag
 * view model and the output-format view model to read their settings, then adds disable-download
 * and login commands. The busy flag is cleared when the controller raises CommandsFinished, or
 * after a one-second pause when no device opens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Avalonia.Threading;
using NLog;
using ReactiveUI;
using Splat;
using ZCHIDConfig;
using ZCHIDConfig.commands;
using ILogger = NLog.ILogger;

namespace USBHIDConfig.Core.ViewModels
{
    public class TopInfoViewModel : BaseViewModel
    {

        private string m_deviceDescription = string.Empty;
        private string m_deviceSerial = string.Empty;
        private string m_deviceVersion = string.Empty;
        private string m_pid = string.Empty;

        public TopInfoViewModel(ILogger logger = null) : base(logger)
        {
        }

        /// <summary>
        /// A new ReactiveCommand is created on every read of this property.
        /// </summary>
        public System.Windows.Input.ICommand DownloadConfigCommand => ReactiveCommand.CreateFromTask(DownloadConfigAsync);

        public string Pid
        {
            get => m_pid;
            private set => this.RaiseAndSetIfChanged(ref m_pid, value);
        }

        public string DeviceDescription
        {
            get => m_deviceDescription;
            private set => this.RaiseAndSetIfChanged(ref m_deviceDescription, value);
        }

        public string DeviceVersion
        {
            get => m_deviceVersion;
            private set => this.RaiseAndSetIfChanged(ref m_deviceVersion, value);
        }

        public string DeviceSerial
        {
            get => m_deviceSerial;
            private set => this.RaiseAndSetIfChanged(ref m_deviceSerial, value);
        }

        /// <summary>
        /// Resolves a controller from the container on every read, passing the configured vendor ID
        /// and product IDs.
        /// </summary>
        static private ZCHIDConfig.interfaces.IHidController HidController
        {
            get
            {
                return App.container.Resolve<ZCHIDConfig.interfaces.IHidController>(
                    new NamedParameter("vendorIds", new[] {(int)Settings.Default.VendorID}),
                    new NamedParameter("productIds", Settings.Default.ProductIDs));
            }

        }

        private async Task DownloadConfigAsync(CancellationToken arg)
        {
            Logger.Debug("Download config");
            // A token that is already cancelled stops the download before the busy indicator is
            // shown.
            arg.ThrowIfCancellationRequested();

            var mainWindowViewModel = Locator.Current.GetService<MainWindowViewModel>();
            mainWindowViewModel.BusyText = TextSource.GetText("ReadSettings");
            mainWindowViewModel.IsBusy = true;

            await Task.Run(() =>
            {
                var hid = HidController;
                // Removing the handler before adding it keeps a single subscription when the same
                // controller object is returned on a later download.
                hid.CommandsFinished -= HidOnCommandsFinished;
                hid.CommandsFinished += HidOnCommandsFinished;

                // Without a device, the error text stays visible for one second while this pool
                // thread blocks, and the busy flag is then cleared on the UI thread; no commands
                // are added.
                if (!hid.Open())
                {
                    Logger.Error("No device found.");
                    mainWindowViewModel.BusyText = TextSource.GetText("ErrorNoDeviceFound");
                    Task.Delay(TimeSpan.FromSeconds(1)).Wait();
                    Dispatcher.UIThread.InvokeAsync(
                        () => mainWindowViewModel.IsBusy = false,
                        DispatcherPriority.Normal);
                    return;
                }

                var topInfoViewModel = Locator.Current.GetService<TopInfoViewModel>();

                topInfoViewModel.Pid = System.Convert.ToString(hid.Device.ProductID);
                topInfoViewModel.DeviceDescription = hid.Device.GetProductName();
                Logger.Info("Start reading settings from device");

                // Login is added first, and GetVersion comes before GetSupportedTags, because the
                // supported-tags handler branches on IsMulti and IsMifare, which the version
                // answer sets.
                var login = HIDConfigCommand.Create(HidConfigCommandType.Login, false) as HIDConfigCommandLogin;
                login.SetPassword(Settings.Default.DeviceLogin);

                var getVersion = HIDConfigCommand.Create(HidConfigCommandType.GetVersion, false);
                getVersion.ResponseReceived += OnHidCommandResponseReceived;
                var getSerial = HIDConfigCommand.Create(HidConfigCommandType.GetSerial, false);
                getSerial.ResponseReceived += OnHidCommandResponseReceived;
                var getSupportedTags = HIDConfigCommand.Create(HidConfigCommandType.GetSupportedTags, false);
                getSupportedTags.ResponseReceived += OnHidCommandResponseReceived;
                var enableDownload = HIDConfigCommand.Create(HidConfigCommandType.EnableDownload, false);
                enableDownload.ResponseReceived += OnHidCommandResponseReceived;

                hid.Add(login);
                hid.Add(getVersion);
                hid.Add(getSerial);
                hid.Add(getSupportedTags);
                hid.Add(enableDownload);
            });
        }

        /// <summary>
        /// Clears the busy indicator once the controller reports that its commands are finished.
        /// </summary>
        private void HidOnCommandsFinished(object sender, EventArgs e)
        {
            var mainWindowViewModel = Locator.Current.GetService<MainWindowViewModel>();
            mainWindowViewModel.IsBusy = false;
        }


        /// <summary>
        /// Dispatches each answer by its concrete command type; a sender of any other type is only
        /// logged.
        /// </summary>
        private void OnHidCommandResponseReceived(object sender, System.EventArgs e)
        {
            Logger.Info("Command response");
            Logger.Info($"Sender {sender.GetType()}");
            var menuViewModel = Locator.Current.GetService<MenuViewModel>();

            if (sender is HIDConfigCommandGetSerial serial)
            {
                DeviceSerial = serial.Serial.ToString();
            }
            else if (sender is HIDConfigCommandGetVersion version)
            {
                // Splits the version value by 16: 35 gives 35 / 16 = 2 and 35 % 16 = 3, shown as
                // "V 2.3".
                DeviceVersion = $"V {version.Version / 16}.{version.Version % 16}";
                // Any Frequency other than MultiCard marks the device as Mifare; neither flag is
                // reset to false here.
                if (version.Frequency == HidConfigFreqType.MultiCard)
                {
                    menuViewModel.IsMulti = true;
                }
                else
                {
                    menuViewModel.IsMifare = true;
                }
            }
            else if (sender is HIDConfigCommandGetSupportedTags supportedTags)
            {
                // New request to get configuration command
                // The tag configuration (em4x02, hitag1, hitag2 depends on the supported tags
                // Fills the properties if IsEnabled and configuration options if it is
                if (menuViewModel.IsMifare) {
                    // In Mifare mode only bit value 1 is checked, and it controls the Mifare view.
                    if ((supportedTags.SupportedTags & 1) == 1)
                    {
                        var card = Locator.Current.GetService<MifareViewModel>();
                        card.ReadDeviceSettings();
                    }
                    else
                    {
                        var card = Locator.Current.GetService<MifareViewModel>();
                        card.IsEnabled = false;
                    }
                } else if(menuViewModel.IsMulti) {
                    // Each bit value picks one tag view: 1 for EM4x02, 2 for Hitag1, 4 for Hitag2
                    // and 16 for EM4050; bit value 8 is not checked. With SupportedTags = 5,
                    // EM4x02 and Hitag2 read their settings while Hitag1 and EM4050 are disabled.
                    if ((supportedTags.SupportedTags & 1) == 1)
                    {
                        var card = Locator.Current.GetService<EM4x02ViewModel>();
                        card.ReadDeviceSettings();
                    }
                    else
                    {
                        var card = Locator.Current.GetService<EM4x02ViewModel>();
                        card.IsEnabled = false;
                    }
                    if ((supportedTags.SupportedTags & 2) == 2)
                    {
                        var card = Locator.Current.GetService<Hitag1ViewModel>();
                        card.ReadDeviceSettings();
                    }
                    else
                    {
                        var card = Locator.Current.GetService<Hitag1ViewModel>();
                        card.IsEnabled = false;
                    }
                    if ((supportedTags.SupportedTags & 4) == 4)
                    {
                        var card = Locator.Current.GetService<Hitag2ViewModel>();
                        card.ReadDeviceSettings();
                    }
                    else
                    {
                        var card = Locator.Current.GetService<Hitag2ViewModel>();
                        card.IsEnabled = false;
                    }
                    if ((supportedTags.SupportedTags & 16) == 16)
                    {
                        var card = Locator.Current.GetService<EM4050ViewModel>();
                        card.ReadDeviceSettings();
                    }
                    else
                    {
                        var card = Locator.Current.GetService<EM4050ViewModel>();
                        card.IsEnabled = false;
                    }
                }

                // Read Output settings
                var output = Locator.Current.GetService<OutputFormatViewModel>();
                // The output format is read for every device kind, even when neither IsMifare nor
                // IsMulti is set, and its commands are added before the closing disable-download
                // and login commands.
                output.ReadFormatSettings();
                // Last command, put into downloaded mode
                HidController.Add(new HidConfigCommandDisableDownload());
                // Each HidController access resolves again from the container before adding.
                HidController.Add(new HIDConfigCommandLogin());
        }
            // Logged for every sender, including ones that no branch handled.
            Logger.Debug($"Sender {sender.GetType()} done");
    }



}
}
