/*
 * Holds the editable Mifare UID reading options of a HID reader: UID length, select-all, begin and
 * end index, byte-order flip and region move. ReadDeviceSettings hands one get command per option
 * to the IHidController from Splat's locator, and the response handlers copy each returned value
 * into the matching property. AddCommands turns the current properties back into set commands,
 * while FromSettingsObject and ToSettingsObject copy the same values to and from a MifareSettings
 * object. A subscription on SelectedLength keeps EndIndex within the chosen UID length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using USBHIDConfig.Core.Interfaces;
using USBHIDConfig.Core.Model;
using ZCHIDConfig;
using ZCHIDConfig.commands;
using ZCHIDConfig.interfaces;
using ZCHIDConfig.settings;
using Splat;
using NLog;
using ILogger = NLog.ILogger;

namespace USBHIDConfig.Core.ViewModels;

public class MifareViewModel : TagBaseViewModel, IDeviceSettings
{
    private bool m_flipByteOrderEnabled;
    private bool m_moveRegionEnabled;
    private bool m_selectAllEnabled;
    private int m_selectedIndex;
    private UidLength m_selectedLength;

    public MifareViewModel(ILogger logger) : base(logger)
    {
        // SelectedLength and EndIndex are set before the subscription below. WhenAnyValue emits
        // the current value on subscribe, so UpdateMaxIndex runs once at start with length 4 and
        // end 4, and EndIndex stays 4.
        SelectedLength = UidLengths.First();
        SelectedIndex = 0;
        BeginIndex = 1;
        EndIndex = 4;

        this.WhenAnyValue(x => x.SelectedLength)
            .Subscribe(x =>
            {
                Logger.Debug($"Max uid length changed to {x.Value}");
                UpdateMaxIndex();
            });

        Logger.Trace($"Create {GetType().Name}");
    }

    public bool SelectAllEnabled
    {
        get => m_selectAllEnabled;
        set => this.RaiseAndSetIfChanged(ref m_selectAllEnabled, value);
    }

    public bool MoveRegionEnabled
    {
        get => m_moveRegionEnabled;
        set => this.RaiseAndSetIfChanged(ref m_moveRegionEnabled, value);
    }

    public bool FlipByteOrderEnabled
    {
        get => m_flipByteOrderEnabled;
        set => this.RaiseAndSetIfChanged(ref m_flipByteOrderEnabled, value);
    }

    /// <summary>
    /// Builds a new list of new UidLength objects on every read, so lookups match entries by Value.
    /// Only 4, 7 and 10 are offered.
    /// </summary>
    public ICollection<UidLength> UidLengths => new List<UidLength>
    {
        new UidLength { DisplayText = TextSource.GetText("UidLength4"), Value = 4 },
        new UidLength { DisplayText = TextSource.GetText("UidLength7"), Value = 7 },
        new UidLength { DisplayText = TextSource.GetText("UidLength10"), Value = 10 },
    };

    public UidLength SelectedLength
    {
        get => m_selectedLength;
        set => this.RaiseAndSetIfChanged(ref m_selectedLength, value);
    }

    public int SelectedIndex
    {
        get => m_selectedIndex;
        set => this.RaiseAndSetIfChanged(ref m_selectedIndex, value);
    }

    public void ReadDeviceSettings()
    {
        Logger.Trace("Enter ReadDeviceSettings");
        
        // Marks the section enabled at once; the option values are filled in later, when each
        // command's ResponseReceived event fires.
        IsEnabled = true;
        
        var hidController = Locator.Current.GetService<IHidController>();

        //Get mifare
        HIDConfigCommandGetTagOption cmdUidLength =
            HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.UID_LENGTH);
        HIDConfigCommandGetTagOption cmdSelectAll =
            HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.SELECT_ALL);
        HIDConfigCommandGetTagOption cmdBeginIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.BEGIN_INDEX);
        HIDConfigCommandGetTagOption cmdEndIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.END_INDEX);
        HIDConfigCommandGetTagOption cmdFlipOrder = HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.FILP_ORDER);
        HIDConfigCommandGetTagOption cmdMoveRegion = HIDConfigCommand.CreateGetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.MOVE_REGION);

        cmdUidLength.ResponseReceived += OnGetOptionResponseReceived;
        cmdSelectAll.ResponseReceived += OnGetOptionResponseReceived;
        // Begin and end index responses go to OnHidCommandGetResponse instead of
        // OnGetOptionResponseReceived, which takes the other four options.
        cmdBeginIndex.ResponseReceived += OnHidCommandGetResponse;
        cmdEndIndex.ResponseReceived += OnHidCommandGetResponse;
        cmdFlipOrder.ResponseReceived += OnGetOptionResponseReceived;
        cmdMoveRegion.ResponseReceived += OnGetOptionResponseReceived;

        // Hands the six commands to the controller in this order.
        hidController.Add(cmdUidLength);
        hidController.Add(cmdSelectAll);
        hidController.Add(cmdBeginIndex);
        hidController.Add(cmdEndIndex);
        hidController.Add(cmdFlipOrder);
        hidController.Add(cmdMoveRegion);

        Logger.Trace("Exit ReadDeviceSettings");
    }


    /// <summary>
    /// Keeps EndIndex in range after a UID length change. An end beyond the new length is clamped,
    /// and an end sitting exactly on a full length of 4, 7 or 10 follows the new length. For
    /// example, end 10 with new length 4 becomes 4, end 4 with new length 7 becomes 7, and end 5
    /// with new length 10 stays 5.
    /// </summary>
    private void UpdateMaxIndex()
    {
        if (SelectedLength == null)
            return;

        if (EndIndex > SelectedLength.Value)
        {
            EndIndex = SelectedLength.Value;
            return;
        }

        switch (EndIndex)
        {
            case 4:
            case 7:
            case 10:
                EndIndex = SelectedLength.Value;
                break;
        }
    }

    private void OnGetOptionResponseReceived(object sender, EventArgs e)
    {
        Logger.Info("Mifare: Setting data read");

        // Only tag-option get commands are handled; any other sender is logged at debug level and
        // ignored.
        var opt = sender as HIDConfigCommandGetTagOption;
        if (opt != null)
        {
            switch (opt.Option)
            {
                case (byte)MifareConfigOption.UID_LENGTH:
                    // The device value must equal 4, 7 or 10. Any other value logs an error and
                    // leaves the current selection unchanged.
                    var length = UidLengths.Where(b => b.Value == opt.Value).FirstOrDefault();
                    if (length == null)
                    {
                        Logger.Error($"Value {opt.Value} not found");
                    }
                    else
                    {
                        SelectedLength = length;
                        SelectedIndex = UidLengths.ToList().IndexOf(length);
                    }

                    break;
                case (byte)MifareConfigOption.SELECT_ALL:
                    // Convert.ToBoolean maps any nonzero value to true and zero to false, as for
                    // the flip and move options below.
                    SelectAllEnabled = Convert.ToBoolean(opt.Value);
                    break;
                case (byte)MifareConfigOption.BEGIN_INDEX:
                    BeginIndex = opt.Value;
                    break;
                case (byte)MifareConfigOption.END_INDEX:
                    EndIndex = opt.Value;
                    break;
                case (byte)MifareConfigOption.FILP_ORDER:
                    FlipByteOrderEnabled = Convert.ToBoolean(opt.Value);
                    break;
                case (byte)MifareConfigOption.MOVE_REGION:
                    MoveRegionEnabled = Convert.ToBoolean(opt.Value);
                    break;
                default:
                    Logger.Warn($"Unkonwn option num {opt.Option}");
                    break;
            }
        }
        else
        {
            Logger.Debug("Sender is not Tag option");
        }
    }

    public override void AddCommands(ref IList<HIDConfigCommand> list)
    {
        // Writes UID length and select-all first, then whatever the inherited AddCommands overload
        // appends for MIFARE, then flip and move. Convert.ToByte turns each bool into 1 or 0.
        list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.UID_LENGTH, Convert.ToByte(SelectedLength.Value)));
        list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.SELECT_ALL, Convert.ToByte(SelectAllEnabled)));

        AddCommands(ref list, TagOptType.MIFARE);
        
        list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.FILP_ORDER, Convert.ToByte(FlipByteOrderEnabled)));
        list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.MIFARE, (byte)MifareConfigOption.MOVE_REGION, Convert.ToByte(MoveRegionEnabled)));
    }

    public void FromSettingsObject<T>(T settings) where T : MifareSettings
    {
        // EndIndex is assigned before SelectedLength, so a length change afterwards runs
        // UpdateMaxIndex on the loaded end. With a previous length of 4, End 4 and NumberOfBytes
        // 7, EndIndex ends as 7.
        IsEnabled = settings.Enabled;
        BeginIndex = settings.Start;
        EndIndex = settings.End;
        // A NumberOfBytes other than 4, 7 or 10 logs an error and keeps the previous length. The
        // other fields are still applied.
        var length = UidLengths.Where(b => b.Value == settings.NumberOfBytes).FirstOrDefault();
        if (length == null)
        {
            Logger.Error($"Value {settings.NumberOfBytes} not found");
        }
        else
        {
            SelectedLength = length;
            SelectedIndex = UidLengths.ToList().IndexOf(length);
        }
        SelectAllEnabled = settings.IsSelectFull;
        FlipByteOrderEnabled = settings.Revert;
        MoveRegionEnabled = settings.IsShiftRegion;
    }

    public T ToSettingsObject<T>(T settings) where T : MifareSettings
    {
        settings.Enabled = IsEnabled;
        // Convert.ToByte throws OverflowException for an index outside 0 to 255, leaving the
        // earlier fields already written to settings.
        settings.Start = Convert.ToByte(BeginIndex);
        settings.End = Convert.ToByte(EndIndex);
        settings.NumberOfBytes = Convert.ToByte(SelectedLength.Value);
        settings.IsSelectFull = SelectAllEnabled;
        settings.Revert = FlipByteOrderEnabled;
        settings.IsShiftRegion = MoveRegionEnabled;
        // Returns the same object it was given, now filled in, so calls can be chained.
        return settings;
    }
}
