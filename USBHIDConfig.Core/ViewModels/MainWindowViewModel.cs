/*
 * Coordinates the main window by holding the menu, info, output-format and per-tag view models and
 * turning their state into settings files or device commands. Menu events deliver a file path.
 * Saving collects each child's settings into one DeviceSettings and writes it as XML, while
 * loading parses XML or INI and pushes the result back into the children. Uploading runs on a
 * worker thread, opens the HID controller from the service locator and hands it the command list
 * that GetCommands builds from the menu mode and the children's flags.
 */
namespace USBHIDConfig.Core.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Reactive;
    using System.Threading.Tasks;
    using Avalonia.Threading;
    using NLog;
    using ReactiveUI;
    using ReactiveUI.SourceGenerators;
    using Splat;
    using ZCHIDConfig;
    using ZCHIDConfig.commands;
    using ZCHIDConfig.interfaces;
    using ZCHIDConfig.settings;
    using ZCHIDConfig.utils;
    using ILogger = NLog.ILogger;

    public partial class MainWindowViewModel : BaseViewModel
    {
        public MainWindowViewModel(
            ILogger logger,
            MenuViewModel menuViewModel,
            TopInfoViewModel topInfoViewModel,
            OutputFormatViewModel outputFormatViewModel,
            MifareViewModel mifareViewModel,
            EM4x02ViewModel em4X02ViewModel,
            Hitag1ViewModel hitag1ViewModel,
            Hitag2ViewModel hitag2ViewModel,
            EM4050ViewModel em4050ViewModel)
            : base(logger)
        {
            this.MenuViewModel = menuViewModel;
            this.TopInfoViewModel = topInfoViewModel;
            this.OutputFormatViewModel = outputFormatViewModel;
            this.MifareViewModel = mifareViewModel;
            this.Em4X02ViewModel = em4X02ViewModel;
            this.Hitag1ViewModel = hitag1ViewModel;
            this.Hitag2ViewModel = hitag2ViewModel;
            this.Em4050ViewModel = em4050ViewModel;

            // Upload can execute only while the Mifare or the multi-tag mode is selected in the
            // menu; with both false the command is disabled.
            var isUploadButtonEnabled = this.MenuViewModel.WhenAnyValue(
                x => x.IsMifare,
                x => x.IsMulti,
                (mifare, multi) => mifare || multi);
            this.UploadConfig = ReactiveCommand.CreateFromTask(this.UploadConfigAsync, isUploadButtonEnabled);

            // The menu view model only reports the chosen path, so the handlers below do the
            // actual reading and writing of the settings.
            this.MenuViewModel.LoadSettings += this.MenuViewModelOnLoadSettings;
            this.MenuViewModel.SaveSettings += this.MenuViewModelOnSaveSettings;
        }

        public ReactiveCommand<Unit, Unit> UploadConfig { get; }

        [Reactive]
        public partial string Title { get; set; }

        [Reactive]
        public partial bool IsBusy { get; set; }

        [Reactive]
        public partial string BusyText { get; set; }

        public MenuViewModel MenuViewModel { get; }

        public TopInfoViewModel TopInfoViewModel { get; }

        public OutputFormatViewModel OutputFormatViewModel { get; }

        public MifareViewModel MifareViewModel { get; }

        public EM4x02ViewModel Em4X02ViewModel { get; }

        public Hitag1ViewModel Hitag1ViewModel { get; }

        public Hitag2ViewModel Hitag2ViewModel { get; }

        public EM4050ViewModel Em4050ViewModel { get; }

        private void MenuViewModelOnSaveSettings(object sender, string e)
        {
            this.Logger.Trace("Start saving settings");
            // Each child gets the matching default sub-object of a fresh DeviceSettings, and its
            // return value replaces that sub-object; the children are read in the same order
            // FromDeviceSettings writes them back.
            var settings = new DeviceSettings();
            settings.OutputFormat = this.OutputFormatViewModel.ToSettingsObject(settings.OutputFormat);
            settings.Em4050Settings = this.Em4050ViewModel.ToSettingsObject(settings.Em4050Settings);
            settings.Hitag1Settings = this.Hitag1ViewModel.ToSettingsObject(settings.Hitag1Settings);
            settings.Hitag2Settings = this.Hitag2ViewModel.ToSettingsObject(settings.Hitag2Settings);
            settings.Em4102Settings = this.Em4X02ViewModel.ToSettingsObject(settings.Em4102Settings);
            settings.MifareSettings = this.MifareViewModel.ToSettingsObject(settings.MifareSettings);

            // FileMode.Truncate fails on a missing file, so an existing file is emptied before
            // writing and a new path uses Create instead.
            var fileMode = System.IO.FileMode.Truncate;
            if (!System.IO.File.Exists(e))
            {
                fileMode = System.IO.FileMode.Create;
            }

            using (var fileStream = System.IO.File.Open(e, fileMode))
            using (var writer = new System.IO.StreamWriter(fileStream))
            {
                // The whole DeviceSettings graph is serialized as XML through the writer; the
                // using blocks close the file even if serialization throws.
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(DeviceSettings));
                xs.Serialize(writer, settings);
            }

            this.Logger.Trace("End saving settings");
        }

        private void MenuViewModelOnLoadSettings(object sender, string e)
        {
            this.Logger.Trace("Start loading settings");
            DeviceSettings settings = null;
            // Only the ending of the path decides, ignoring case: "tags.XML" goes to ParseXml,
            // while "tags.ini" or any other ending goes to ParseIni.
            if (e.EndsWith("xml", StringComparison.OrdinalIgnoreCase))
            {
                this.Logger.Debug("Loading from xml");
                settings = DeviceSettings.ParseXml(e);
            }
            else
            {
                this.Logger.Debug("Loading from ini");
                settings = DeviceSettings.ParseIni(e);
            }

            // A null result is only logged, and the child view models keep their current values.
            if (settings == null)
            {
                this.Logger.Error("Failed to load settings");
            }
            else
            {
                this.FromDeviceSettings(settings);
            }

            this.Logger.Trace("End loading settings");
        }

        /// <summary>
        /// Pushes each sub-settings object into its view model, in the same order used when saving.
        /// </summary>
        private void FromDeviceSettings(DeviceSettings settings)
        {
            this.Logger.Trace("Start setting the settings");
            this.OutputFormatViewModel.FromSettingsObject(settings.OutputFormat);
            this.Em4050ViewModel.FromSettingsObject(settings.Em4050Settings);
            this.Hitag1ViewModel.FromSettingsObject(settings.Hitag1Settings);
            this.Hitag2ViewModel.FromSettingsObject(settings.Hitag2Settings);
            this.Em4X02ViewModel.FromSettingsObject(settings.Em4102Settings);
            this.MifareViewModel.FromSettingsObject(settings.MifareSettings);
            this.Logger.Trace("End setting the settings");
        }

        private async Task UploadConfigAsync(System.Threading.CancellationToken arg)
        {
            // A token that is already cancelled stops the command before the busy state is shown.
            arg.ThrowIfCancellationRequested();
            this.BusyText = this.TextSource.GetText("WriteSettings");
            this.IsBusy = true;
            // Device access runs on a thread-pool thread; the token passed to Task.Run can only
            // prevent the start, not stop the work once it runs.
            await Task.Run(
                () =>
                {
                    // The controller is resolved from the Splat locator on every upload.
                    var controller = Locator.Current.GetService<IHidController>();
                    if (!controller.Open())
                    {
                        this.Logger.Error("Device not connected");
                        // Property changes are posted to the UI dispatcher instead of being set
                        // from the worker thread; the error text stays visible for one second by
                        // blocking the worker, and then IsBusy is cleared.
                        _ = Dispatcher.UIThread.InvokeAsync(() => this.BusyText = this.TopInfoViewModel.TextSource.GetText("ErrorNoDeviceFound"));
                        Task.Delay(TimeSpan.FromSeconds(1)).Wait();
                        _ = Dispatcher.UIThread.InvokeAsync(() => this.IsBusy = false);
                        return;
                    }

                    // After a successful open, the whole command list is handed to the controller
                    // in one call.
                    controller.AddRange(this.GetCommands());
                },
                arg);
        }

        /// <summary>
        /// Builds the ordered sequence: a login MagicWord with the stored password,
        /// ChangeDbParamRequest with true, the tag-specific commands, the supported-tags mask, the
        /// output-format values, then ChangeDbParamRequest with false, SetRequest and a final
        /// MagicWord.
        /// </summary>
        private IList<HIDConfigCommand> GetCommands()
        {
            IList<HIDConfigCommand> toReturn = [];

            HIDConfigCommand? command;
            // The ! cast assumes Create returns a HIDConfigCommandLogin for MagicWord; the
            // password comes from the application settings.
            command = HIDConfigCommand.Create(HidConfigCommandType.MagicWord, false);
            (command as HIDConfigCommandLogin)!.SetPassword(Settings.Default.DeviceLogin);
            toReturn.Add(command);

            toReturn.Add(HIDConfigCommand.Create(HidConfigCommandType.ChangeDbParamRequest, true));
            // Bit mask of tag families: EM4x02 is 1, Hitag1 2, Hitag2 4 and EM4050 16, and Mifare
            // mode also uses 1. For example, EM4x02 plus Hitag2 gives 1 | 4 = 5, and no enabled
            // tag leaves 0.
            ushort tagType = 0;
            // Multi mode can combine several families, each child appending its commands to the
            // list by reference; Mifare is considered only when multi mode is off.
            if (this.MenuViewModel.IsMulti)
            {
                if (this.Em4X02ViewModel.IsEnabled)
                {
                    tagType |= 1;
                    this.Em4X02ViewModel.AddCommands(ref toReturn);
                }

                if (this.Hitag1ViewModel.IsEnabled)
                {
                    tagType |= 2;
                    this.Hitag1ViewModel.AddCommands(ref toReturn);
                }

                if (this.Hitag2ViewModel.IsEnabled)
                {
                    tagType |= 4;
                    this.Hitag2ViewModel.AddCommands(ref toReturn);
                }

                if (this.Em4050ViewModel.IsEnabled)
                {
                    tagType |= 16;
                    this.Em4050ViewModel.AddCommands(ref toReturn);
                }
            }
            else if (this.MenuViewModel.IsMifare && this.MifareViewModel.IsEnabled)
            {
                tagType |= 1;
                this.MifareViewModel.AddCommands(ref toReturn);
            }

            // The mask goes out after all tag-specific commands through a SetSupportedTags
            // command.
            command = HIDConfigCommand.Create(HidConfigCommandType.SetSupportedTags, false);
            ((HIDConfigCommandSetSupportedTags)command).SupportedTags = tagType;
            toReturn.Add(command);

            // Booleans become 0 or 1, and the selected options use ToByte; BuzzerTime goes through
            // Convert.ToByte, which throws for values above 255.
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.OutputFormat, this.OutputFormatViewModel.SelectedOutputFormat.ToByte()));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.UpperCase, Convert.ToByte(this.OutputFormatViewModel.IsUpperCase)));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.KbLayout, this.OutputFormatViewModel.SelectedKeyboardLayout.ToByte()));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.ZeroSuppress, Convert.ToByte(this.OutputFormatViewModel.IsLeadingZeroDisabled)));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.UseKeyboard, Convert.ToByte(this.OutputFormatViewModel.IsPrefixEnabled)));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.DoubleOutput, Convert.ToByte(this.OutputFormatViewModel.IsDoubleOutputEnabled)));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.LineEnding, this.OutputFormatViewModel.SelectedLineEnding.ToByte()));
            toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.BuzzerTime, Convert.ToByte(this.OutputFormatViewModel.BuzzerTime)));
            // The tag-family flag is sent only in multi mode with at least one family enabled;
            // otherwise Slen is 0, so Mifare mode always sends 0.
            if (this.MenuViewModel.IsMulti && tagType > 0)
            {
                toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.Slen, Convert.ToByte(this.OutputFormatViewModel.IsTagFamilyEnabled)));
            }
            else
            {
                toReturn.Add(HIDConfigCommand.CreateSetTagFormat(FormatType.Slen, 0x00));
            }

            // These three commands close the sequence that the login and the ChangeDbParamRequest
            // with true opened.
            toReturn.Add(HIDConfigCommand.Create(HidConfigCommandType.ChangeDbParamRequest, false));
            toReturn.Add(HIDConfigCommand.Create(HidConfigCommandType.SetRequest, false));
            toReturn.Add(HIDConfigCommand.Create(HidConfigCommandType.MagicWord, false));

            return toReturn;
        }
    }
}
