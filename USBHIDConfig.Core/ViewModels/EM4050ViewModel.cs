/*
 * Keeps the EM4050 tag options (enabled flag, begin and end index, byte reversal) in step between
 * the UI, the HID device and a settings object. ReadDeviceSettings queues one get-command per
 * option on the shared controller. Each command's response arrives in OnHidCommandGetResponse,
 * which copies the value into the matching property. AddCommands builds set-commands for writing
 * back, and FromSettingsObject and ToSettingsObject copy the same four values to and from an
 * EM4050Settings.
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
    public partial class EM4050ViewModel : TagBaseViewModel, IDeviceSettings
    {
        public EM4050ViewModel(NLog.ILogger logger) : base(logger)
        {
            Logger.Trace($"Create {GetType().Name}");
        }

        [Reactive] public partial bool ReverseBytesEnabled { get; set; }

        public void ReadDeviceSettings()
        {
            Logger.Trace("Enter ReadDeviceSettings");
            // Marks the tag as enabled before any reply arrives. None of the three queried options
            // changes this flag afterwards.
            IsEnabled = true;
            // Each command is a new object with the handler attached, so calling this method again
            // never attaches the handler twice to one command.
            var cmdBeginIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4050, (byte)TagOptions.EM4050.BEGIN_INDEX);
            cmdBeginIndex.ResponseReceived += OnHidCommandGetResponse;
            var cmdEndIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4050, (byte)TagOptions.EM4050.END_INDEX);
            cmdEndIndex.ResponseReceived += OnHidCommandGetResponse;
            var cmd = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4050, (byte)TagOptions.EM4050.REVERT_BYTES);
            cmd.ResponseReceived += OnHidCommandGetResponse;

            // The controller comes from Splat's locator, so an IHidController must be registered
            // there first. The commands are handed over in begin, end, reverse order.
            var dev = Locator.Current.GetService<IHidController>();
            dev.Add(cmdBeginIndex);
            dev.Add(cmdEndIndex);
            dev.Add(cmd);

            Logger.Trace("Exit ReadDeviceSettings");
        }

        public override void AddCommands(ref IList<HIDConfigCommand> list)
        {
            // The flag goes out as a byte, 1 for true and 0 for false. The base-class overload
            // then receives the same list for the EM4050 type.
            list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.EM4050, (byte)TagOptions.EM4050.REVERT_BYTES, Convert.ToByte(ReverseBytesEnabled)));
            AddCommands(ref list, TagOptType.EM4050);
        }

        private void OnHidCommandGetResponse(object sender, EventArgs e)
        {
            Logger.Trace("Enter OnHidCommandGetResponse");
            // Replies that are not tag-option gets, or that belong to another tag type, are only
            // logged and change no property.
            if (sender is HIDConfigCommandGetTagOption HidCmd)
            {
                if (HidCmd.OptionType != TagOptType.EM4050)
                {
                    Logger.Error($"Received option for {HidCmd.OptionType} expected {TagOptType.EM4050}");
                }
                else switch ((TagOptions.EM4050)HidCmd.Option)
                    {
                        case TagOptions.EM4050.REVERT_BYTES:
                            // Any nonzero byte from the device reads as true.
                            ReverseBytesEnabled = Convert.ToBoolean(HidCmd.Value);
                            break;
                        case TagOptions.EM4050.BEGIN_INDEX:
                            // The device index is stored plus one, so a reported 0 shows as 1 and
                            // a reported 3 as 4.
                            BeginIndex = HidCmd.Value + 1;
                            break;
                        case TagOptions.EM4050.END_INDEX:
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
        public void FromSettingsObject<T>(T settings) where T : EM4050Settings
        {
            IsEnabled = settings.Enabled;
            BeginIndex = settings.Start;
            EndIndex = settings.End;
            ReverseBytesEnabled = settings.Revert;
        }

        /// <summary>
        /// This method syncs configuration from the device to the passed settings object.
        /// </summary>
        /// <typeparam name="T">Type that matches device configuration commands.</typeparam>
        /// <param name="settings">Settings object holding configuration from device.</param>
        /// <returns>Reference to the settings object passed into.</returns>
        public T ToSettingsObject<T>(T settings) where T : EM4050Settings
        {
            settings.Enabled = IsEnabled;
            // Convert.ToByte throws OverflowException if an index is below 0 or above 255.
            settings.Start = Convert.ToByte(BeginIndex);
            settings.End = Convert.ToByte(EndIndex);
            settings.Revert = ReverseBytesEnabled;
            return settings;
        }
    }
}
