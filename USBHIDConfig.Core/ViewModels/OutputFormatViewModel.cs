/*
 * Holds the reader's output-format options as reactive properties a view can bind to: letter case,
 * number format, prefixes, leading zeros, line ending, tag family code, double output, beep time
 * and keyboard layout. Values come in two ways. ReadFormatSettings hands the HID controller one
 * get-tag-format command per option, and OnHidCommandResponseReceived writes each answer into the
 * matching property. FromSettingsObject fills them from a stored settings object, and
 * ToSettingsObject copies them back. The choice lists are built fresh on every access, and both
 * the device and the settings values land only in the index properties, never in the Selected
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using NLog;
using ILogger = NLog.ILogger;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Splat;
using USBHIDConfig.Core.Model;
using ZCHIDConfig;
using ZCHIDConfig.commands;
using ZCHIDConfig.interfaces;
using ZCHIDConfig.settings;

namespace USBHIDConfig.Core.ViewModels
{
    public partial class OutputFormatViewModel : BaseViewModel
    {
        /// <summary>
        /// Beep time as received from the device or from settings; ToSettingsObject narrows it to a
        /// byte, so values outside 0 to 255 make that call throw.
        /// </summary>
        private int m_buzzerTime;
        private KeyboardLayout m_selectedKeyboardLayout;
        private int m_selectedKeyboardLayoutIdx;
        private LineEnding m_selectedLineEnding;
        private int m_selectedLineEndingIdx;
        private OutputFormat m_selectedOutputFormat;
        private int m_selectedOutputFormatIdx;
        /// <summary>
        /// Leaves every field at its default: the Selected getters then fall back to the first list
        /// entry and the indices stay 0.
        /// </summary>
        public OutputFormatViewModel()
        {
        }

        /// <summary>
        /// Starts every choice at its first entry, so each index (0) agrees with its Selected
        /// object.
        /// </summary>
        public OutputFormatViewModel(ILogger logger) : base(logger)
        {
            SelectedLineEnding = LineEndings.First();
            SelectedOutputFormat = OutputFormats.First();
            SelectedKeyboardLayout = KeyboardLayouts.First();
            SelectedLineEndingIdx = 0;
            SelectedOutputFormatIdx = 0;
            SelectedKeyboardLayoutIdx = 0;
            Logger.Trace($"Create {GetType().Name}");
        }

        /// <summary>
        /// A new list is built on each read, with display texts looked up again through TextSource,
        /// so two reads never return the same entry objects. Each entry's position equals its
        /// Value, which lets the index properties hold the raw device value: a device line-ending
        /// value of 3 selects the fourth entry, CursorRight.
        /// </summary>
        public ICollection<LineEnding> LineEndings =>
            new List<LineEnding>
            {
                new LineEnding {DisplayText = TextSource.GetText("LineEnding.Nothing"), Value = 0},
                new LineEnding {DisplayText = TextSource.GetText("LineEnding.NewLine"), Value = 1},
                new LineEnding {DisplayText = TextSource.GetText("LineEnding.Tabulator"), Value = 2},
                new LineEnding {DisplayText = TextSource.GetText("LineEnding.CursorRight"), Value = 3},
                new LineEnding {DisplayText = TextSource.GetText("LineEnding.CursorDown"), Value = 4},
            };

        public LineEnding SelectedLineEnding
        {
            // Falls back to a freshly built first entry while nothing has been selected, so the
            // getter never returns null.
            get => m_selectedLineEnding ?? LineEndings.First();
            set => this.RaiseAndSetIfChanged(ref m_selectedLineEnding, value);
        }

        /// <summary>
        /// Holds the raw device or settings value for the line ending; it is set independently of
        /// SelectedLineEnding, which nothing in this class updates from it.
        /// </summary>
        public int SelectedLineEndingIdx
        {
            get => m_selectedLineEndingIdx;
            set => this.RaiseAndSetIfChanged(ref m_selectedLineEndingIdx, value);
        }

        /// <summary>
        /// Order must match the device codes (Hex 0, Digits 1, Dec 2), because
        /// SelectedOutputFormatIdx receives the device value directly.
        /// </summary>
        public ICollection<OutputFormat> OutputFormats =>
            new List<OutputFormat>
            {
                new OutputFormat {DisplayText = TextSource.GetText("OutputFormat.Hex"), Value = 0},
                new OutputFormat {DisplayText = TextSource.GetText("OutputFormat.Digits"), Value = 1},
                new OutputFormat {DisplayText = TextSource.GetText("OutputFormat.Dec"), Value = 2}
            };

        public OutputFormat SelectedOutputFormat
        {
            get => m_selectedOutputFormat ?? OutputFormats.First();
            set => this.RaiseAndSetIfChanged(ref m_selectedOutputFormat, value);
        }

        public int SelectedOutputFormatIdx
        {
            get => m_selectedOutputFormatIdx;
            set => this.RaiseAndSetIfChanged(ref m_selectedOutputFormatIdx, value);
        }

        /// <summary>
        /// Default layout is code 0 and French is 1; SelectedKeyboardLayoutIdx is written with the
        /// device's keyboard-layout value and copied to KbdCode.
        /// </summary>
        public ICollection<KeyboardLayout> KeyboardLayouts =>
            new List<KeyboardLayout>
            {
                new KeyboardLayout {DisplayText = TextSource.GetText("KeyboardLayout.Default"), Value = 0},
                new KeyboardLayout {DisplayText = TextSource.GetText("KeyboardLayout.French"), Value = 1}
            };

        public KeyboardLayout SelectedKeyboardLayout
        {
            get => m_selectedKeyboardLayout ?? KeyboardLayouts.First();
            set => this.RaiseAndSetIfChanged(ref m_selectedKeyboardLayout, value);
        }

        public int SelectedKeyboardLayoutIdx
        {
            get => m_selectedKeyboardLayoutIdx;
            set => this.RaiseAndSetIfChanged(ref m_selectedKeyboardLayoutIdx, value);
        }

        public int BuzzerTime
        {
            get => m_buzzerTime;
            set => this.RaiseAndSetIfChanged(ref m_buzzerTime, value);
        }

        /// <summary>
        /// Source-generated reactive properties; each is filled from a numeric device flag through
        /// Convert.ToBoolean, where 0 gives false and any other value gives true.
        /// </summary>
        [Reactive] public partial bool IsDoubleOutputEnabled { get; set; }
        [Reactive] public partial bool IsTagFamilyEnabled { get; set; }
        [Reactive] public partial bool IsLeadingZeroDisabled { get; set; }
        [Reactive] public partial bool IsPrefixEnabled { get; set; }
        [Reactive] public partial bool IsUpperCase { get; set; }


        /// <summary>
        /// Builds one get-tag-format command per option and subscribes each to the shared response
        /// handler. It then adds them to a controller resolved from the container with the
        /// configured vendor and product IDs. The handler runs once per answer, so the properties
        /// change one at a time as responses arrive.
        /// </summary>
        public void ReadFormatSettings()
        {
            Logger.Trace("Enter ReadFormatSettings");
            var getTagFormatUppercase 
                = HIDConfigCommand.CreateGetTagFormat(FormatType.UpperCase);
            getTagFormatUppercase.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatOutFormat 
                = HIDConfigCommand.CreateGetTagFormat(FormatType.OutputFormat);
            getTagFormatOutFormat.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatPrefixTag
                = HIDConfigCommand.CreateGetTagFormat(FormatType.PrefixTag);
            getTagFormatPrefixTag.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatOmitZero
                = HIDConfigCommand.CreateGetTagFormat(FormatType.OmitZero);
            getTagFormatOmitZero.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatLineEnding
                = HIDConfigCommand.CreateGetTagFormat(FormatType.LineEnding);
            getTagFormatLineEnding.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatTagFamilyCode
                = HIDConfigCommand.CreateGetTagFormat(FormatType.PrefixTagFamilyCode);
            getTagFormatTagFamilyCode.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatDoubleOutput
                = HIDConfigCommand.CreateGetTagFormat(FormatType.DoubleOutput);
            getTagFormatDoubleOutput.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatBuzzerTime
                = HIDConfigCommand.CreateGetTagFormat(FormatType.BeepTime);
            getTagFormatBuzzerTime.ResponseReceived += OnHidCommandResponseReceived;
            var getTagFormatKeyboardLayout
                = HIDConfigCommand.CreateGetTagFormat(FormatType.KeyboardLayout);
            getTagFormatKeyboardLayout.ResponseReceived += OnHidCommandResponseReceived;

            // The menu view model decides whether the tag-family-code query is needed at all.
            var menuViewModel = Locator.Current.GetService<MenuViewModel>();
            var hid = App.container.Resolve<IHidController>(
                new NamedParameter("vendorIds", new[] {(int)Settings.Default.VendorID}),
                new NamedParameter("productIds", Settings.Default.ProductIDs));
            hid.Add(getTagFormatUppercase);
            hid.Add(getTagFormatOutFormat);
            hid.Add(getTagFormatPrefixTag);
            hid.Add(getTagFormatOmitZero);
            hid.Add(getTagFormatLineEnding);
            hid.Add(getTagFormatDoubleOutput);
            hid.Add(getTagFormatBuzzerTime);
            hid.Add(getTagFormatKeyboardLayout);
            // The tag-family-code command is created and subscribed above in every case, but it is
            // only added for multi-card devices; otherwise IsTagFamilyEnabled keeps its current
            // value.
            if (menuViewModel.IsMulti)
            {
                hid.Add(getTagFormatTagFamilyCode);
            }

            Logger.Trace("Exit ReadFormatSettings");
        }

        /// <summary>
        /// Maps one answered option onto its property. Numeric options go straight into the index
        /// properties, so a value of 2 for OutputFormat selects Dec. An option missing from the
        /// switch throws ArgumentOutOfRangeException, while a sender of another type is only
        /// logged.
        /// </summary>
        private void OnHidCommandResponseReceived(object sender, System.EventArgs e)
        {
            Logger.Trace("Enter OnHidCommandResponseReceived");
            if (sender is HIDConfigCommandGetTagFormat format)
            {
                Logger.Debug($"Received: {format.Option} = {format.Value}");
                switch (format.Option)
                {
                    case FormatType.UpperCase:
                        IsUpperCase = System.Convert.ToBoolean(format.Value);
                        break;
                    case FormatType.OutputFormat:
                        SelectedOutputFormatIdx = format.Value;
                        break;
                    case FormatType.PrefixTag:
                        IsPrefixEnabled = System.Convert.ToBoolean(format.Value);
                        break;
                    case FormatType.OmitZero:
                        IsLeadingZeroDisabled = System.Convert.ToBoolean(format.Value);
                        break;
                    case FormatType.LineEnding:
                        SelectedLineEndingIdx = format.Value;
                        break;
                    case FormatType.PrefixTagFamilyCode:
                        IsTagFamilyEnabled = System.Convert.ToBoolean(format.Value);
                        break;
                    case FormatType.DoubleOutput:
                        IsDoubleOutputEnabled = System.Convert.ToBoolean(format.Value);
                        break;
                    case FormatType.BeepTime:
                        BuzzerTime = format.Value;
                        break;
                    case FormatType.KeyboardLayout:
                        SelectedKeyboardLayoutIdx = format.Value;
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            else
            {
                Logger.Error("Wrong tag answered.");
            }
            Logger.Trace("Exit OnHidCommandResponseReceived");
        }

        /// <summary>
        /// Copies a stored settings object into the properties without touching the device; like
        /// the device path, it sets only the indices and not the Selected objects.
        /// </summary>
        public void FromSettingsObject(OutputFormatSettings settings)
        {
            IsUpperCase = settings.Uppercase;
            SelectedOutputFormatIdx = settings.OutputFormat;
            IsPrefixEnabled = settings.PrefixTag;
            IsLeadingZeroDisabled = settings.OmitZero;
            SelectedLineEndingIdx = settings.LineEnding;
            IsTagFamilyEnabled = settings.PrefixTagFamilyCode;
            IsDoubleOutputEnabled = settings.DoubleOutput;
            BuzzerTime = settings.BeepTime;
            SelectedKeyboardLayoutIdx = settings.KbdCode;
        }

        /// <summary>
        /// Writes the current properties into the given object and returns that same object typed
        /// as T, so a derived settings type keeps its type for the caller. Each numeric value
        /// passes through Convert.ToByte, which throws OverflowException for anything below 0 or
        /// above 255, for example a BuzzerTime of 300.
        /// </summary>
        public T ToSettingsObject<T>(T settings) where T : OutputFormatSettings
        {
            settings.Uppercase = IsUpperCase;
            settings.OutputFormat = System.Convert.ToByte(SelectedOutputFormatIdx);
            settings.PrefixTag = IsPrefixEnabled;
            settings.OmitZero = IsLeadingZeroDisabled;
            settings.LineEnding = System.Convert.ToByte(SelectedLineEndingIdx);
            settings.PrefixTagFamilyCode = IsTagFamilyEnabled;
            settings.DoubleOutput = IsDoubleOutputEnabled;
            settings.BeepTime = System.Convert.ToByte(BuzzerTime);
            settings.KbdCode = System.Convert.ToByte(SelectedKeyboardLayoutIdx);
            return settings;
        }
    }
}
