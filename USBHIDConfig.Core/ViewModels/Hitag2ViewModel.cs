/*
 * Carries the Hitag2 tag options (enabled flag, begin and end index, byte reversal) back and forth
 * between the UI, the HID device and a Hitag2Settings object. ReadDeviceSettings puts one
 * get-command per option on the shared controller. The replies flow into OnHidCommandGetResponse,
 * which sets the matching property. AddCommands assembles set-commands for the device, while the
 * two settings methods copy all four values either way.
 */
using System;
using System.Collections.Generic;
using System.Reactive;

using NLog;

using ReactiveUI.SourceGenerators;

using Splat;

using USBHIDConfig.Core.Interfaces;

using ZCHIDConfig;
using ZCHIDConfig.commands;
using ZCHIDConfig.interfaces;
using ZCHIDConfig.settings;

namespace USBHIDConfig.Core.ViewModels
{
    public partial class Hitag2ViewModel : TagBaseViewModel, IDeviceSettings
    {
        public Hitag2ViewModel(NLog.ILogger logger) : base(logger)
        {
            Logger.Trace($"Create {GetType().Name}");
        }

        [Reactive] public partial bool ReverseBytesEnabled { get; set; }

        public void ReadDeviceSettings()
        {
            Logger.Trace("Enter ReadDeviceSettings");
            // Reading marks the tag enabled up front. No reply handled below clears the flag.
            IsEnabled = true;
            // New command objects are made on every call with the handler attached, so a second
            // read never attaches the handler twice to one command.
            var cmdBeginIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.Hitag2, (byte)TagOptions.Hitag2.BEGIN_INDEX);
            cmdBeginIndex.ResponseReceived += OnHidCommandGetResponse;
            var cmdEndIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.Hitag2, (byte)TagOptions.Hitag2.END_INDEX);
            cmdEndIndex.ResponseReceived += OnHidCommandGetResponse;
            var cmd = HIDConfigCommand.CreateGetTagOption(TagOptType.Hitag2, (byte)TagOptions.Hitag2.REVERT_BYTES);
            cmd.ResponseReceived += OnHidCommandGetResponse;
            // Requires an IHidController in Splat's locator. Commands go in begin, end, reverse
            // order.
            var dev = Locator.Current.GetService<IHidController>();
            dev.Add(cmdBeginIndex);
            dev.Add(cmdEndIndex);
            dev.Add(cmd);

            Logger.Trace("Exit ReadDeviceSettings");
        }

        public override void AddCommands(ref IList<HIDConfigCommand> list)
        {
            // The bool is converted to 1 or 0 before sending. Then the base overload receives the
            // list with the Hitag2 type.
            list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.Hitag2, (byte)TagOptions.Hitag2.REVERT_BYTES, Convert.ToByte(ReverseBytesEnabled)));
            AddCommands(ref list, TagOptType.Hitag2);
        }

        private void OnHidCommandGetResponse(object sender, EventArgs e)
        {
            Logger.Trace("Enter OnHidCommandGetResponse");
            // Replies of the wrong command kind or tag type are logged as errors and leave the
            // properties as they were.
            if (sender is HIDConfigCommandGetTagOption HidCmd)
            {
                if (HidCmd.OptionType != TagOptType.Hitag2)
                {
                    Logger.Error($"Received option for {HidCmd.OptionType} expected {TagOptType.Hitag2}");
                }
                else switch ((TagOptions.Hitag2)HidCmd.Option)
                    {
                        case TagOptions.Hitag2.REVERT_BYTES:
                            // Any nonzero value enables reversal.
                            ReverseBytesEnabled = Convert.ToBoolean(HidCmd.Value);
                            break;
                        case TagOptions.Hitag2.BEGIN_INDEX:
                            // Adds one to the raw value, so a device value of 0 becomes 1 and 5
                            // becomes 6.
                            BeginIndex = HidCmd.Value + 1;
                            break;
                        case TagOptions.Hitag2.END_INDEX:
                            EndIndex = HidCmd.Value + 1;
                            break;
                        default:
                            Logger.Error($"Option {HidCmd.Option} not known.");
                            break;
                    }
            }
            else
            {
                Logger.Error("Not a tag option");
            }

            Logger.Trace("Exit OnHidCommandGetResponse");
        }

        /// <summary>
        /// This method syncs settings stored within config file to view model.
        /// </summary>
        /// <typeparam name="T">Type that matches device configuration commands.</typeparam>
        /// <param name="settings">Settings object holding configuration from device.</param>
        public void FromSettingsObject<T>(T settings) where T : Hitag2Settings
        {
            ReverseBytesEnabled = settings.Revert;
            IsEnabled = settings.Enabled;
            BeginIndex = settings.Start;
            EndIndex = settings.End;
        }

        /// <summary>
        /// This method syncs configuration from the device to the passed settings object.
        /// </summary>
        /// <typeparam name="T">Type that matches device configuration commands.</typeparam>
        /// <param name="settings">Settings object holding configuration from device.</param>
        /// <returns>Reference to the settings object passed into.</returns>
        public T ToSettingsObject<T>(T settings) where T : Hitag2Settings
        {
            settings.Revert = ReverseBytesEnabled;
            settings.Enabled = IsEnabled;
            // Convert.ToByte throws OverflowException if an index lies outside 0 to 255.
            settings.Start = Convert.ToByte(BeginIndex);
            settings.End = Convert.ToByte(EndIndex);
            return settings;
        }
    }
}
