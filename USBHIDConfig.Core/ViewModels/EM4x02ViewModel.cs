/*
 * Mirrors the EM4x02 tag options (enabled flag, begin and end index, MagicTron flag) between the
 * UI, the HID device and an EM4102Settings object. ReadDeviceSettings sends three get-commands
 * through the shared controller. Their replies come back through OnHidCommandGetResponse, which
 * updates the matching property. AddCommands prepares the matching set-commands, and the two
 * settings methods copy all four values in either direction. The device-side type used throughout
 * is TagOptType.EM4102.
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
    public partial class EM4x02ViewModel : TagBaseViewModel, IDeviceSettings
    {
        public EM4x02ViewModel(NLog.ILogger logger) : base(logger)
        {
            // Defaults shown until the device or a settings object supplies real values: indexes 1
            // to 4.
            BeginIndex = 1;
            EndIndex = 4;
            Logger.Trace($"Create {GetType().Name}");
        }

        [Reactive] public partial bool MagicTronEnabled { get; set; }

        public void ReadDeviceSettings()
        {
            Logger.Trace("Enter ReadDeviceSettings");
            // The tag counts as enabled as soon as a read starts. No reply handled below turns it
            // off.
            IsEnabled = true;
            // A fresh command is built per option with the handler attached, so repeated reads
            // never attach the handler twice to one command.
            var cmdMagictron = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4102, (byte)TagOptions.EM4x02.USE_MAGIC_TRON);
            cmdMagictron.ResponseReceived += OnHidCommandGetResponse;
            var cmdBeginIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4102, (byte)TagOptions.EM4x02.BEGIN_INDEX);
            cmdBeginIndex.ResponseReceived += OnHidCommandGetResponse;
            var cmdEndIndex = HIDConfigCommand.CreateGetTagOption(TagOptType.EM4102, (byte)TagOptions.EM4x02.END_INDEX);
            cmdEndIndex.ResponseReceived += OnHidCommandGetResponse;
            // An IHidController must already be registered in Splat's locator. The three commands
            // are queued in MagicTron, begin, end order.
            var dev = Locator.Current.GetService<IHidController>();
            dev.Add(cmdMagictron);
            dev.Add(cmdBeginIndex);
            dev.Add(cmdEndIndex);
            Logger.Trace("Exit ReadDeviceSettings");
        }

        public override void AddCommands(ref IList<HIDConfigCommand> list)
        {
            // True is sent as 1 and false as 0. The tag-type overload in the base class is then
            // given the same list.
            list.Add(HIDConfigCommand.CreateSetTagOption(TagOptType.EM4102, (byte)TagOptions.EM4x02.USE_MAGIC_TRON, Convert.ToByte(MagicTronEnabled)));
            AddCommands(ref list, TagOptType.EM4102);
        }

        /// <summary>
        /// The handler is protected, unlike the other tag view models, so a subclass can reuse it.
        /// </summary>
        protected void OnHidCommandGetResponse(object sender, EventArgs e)
        {
            Logger.Trace("Enter OnHidCommandGetResponse");
            // Anything other than an EM4102 tag-option reply is logged as an error and leaves all
            // properties unchanged.
            if (sender is HIDConfigCommandGetTagOption HidCmd)
            {
                if (HidCmd.OptionType != TagOptType.EM4102)
                {
                    Logger.Error($"Received option for {HidCmd.OptionType} expected {TagOptType.EM4102}");
                }
                else switch ((TagOptions.EM4x02)HidCmd.Option)
                    {
                        case TagOptions.EM4x02.USE_MAGIC_TRON:
                            // Any nonzero value turns MagicTron on.
                            MagicTronEnabled = Convert.ToBoolean(HidCmd.Value);
                            break;
                        case TagOptions.EM4x02.BEGIN_INDEX:
                            // One is added to the raw index: a device value of 0 becomes 1, and 3
                            // becomes 4.
                            BeginIndex = HidCmd.Value + 1;
                            break;
                        case TagOptions.EM4x02.END_INDEX:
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
        public void FromSettingsObject<T>(T settings) where T : EM4102Settings
        {
            MagicTronEnabled = settings.IsMagictron;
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
        public T ToSettingsObject<T>(T settings) where T : EM4102Settings
        {
            settings.IsMagictron = MagicTronEnabled;
            settings.Enabled = IsEnabled;
            // Convert.ToByte throws OverflowException when an index is negative or larger than
            // 255.
            settings.Start = Convert.ToByte(BeginIndex);
            settings.End = Convert.ToByte(EndIndex);
            return settings;
        }
    }
}
