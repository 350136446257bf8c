/*
 * Base for the per-tag view models. It keeps an enabled flag and a begin/end byte range, stored
 * zero-based and shown one-based. It translates that range to set-tag-option commands and back
 * from get-tag-option answers, with option numbers that depend on the tag type.
 */
using System.Collections.Generic;
using NLog;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using ZCHIDConfig;
using ZCHIDConfig.commands;

namespace USBHIDConfig.Core.ViewModels
{
    public abstract partial class TagBaseViewModel : BaseViewModel
    {
        private int m_beginIndex;

        /// <summary>
        /// Zero-based, so EndIndex starts out as 4 while BeginIndex starts as 1.
        /// </summary>
        private int m_endIndex = 3;


        protected TagBaseViewModel(ILogger logger) : base(logger)
        {
        }
        [Reactive]
        public partial bool IsEnabled { get; set; }

        /// <summary>
        /// Adds 1 on read and subtracts 1 on write, so the view sees positions counted from 1;
        /// writing 1 stores 0.
        /// </summary>
        public int BeginIndex
        {
            get => m_beginIndex + 1;
            set => this.RaiseAndSetIfChanged(ref m_beginIndex, value - 1);
        }

        public int EndIndex
        {
            get => m_endIndex + 1;
            set => this.RaiseAndSetIfChanged(ref m_endIndex, value - 1);
        }

        /// <summary>
        /// Does nothing here; the overload below takes the tag type and builds the range commands.
        /// </summary>
        public virtual void AddCommands(ref IList<HIDConfigCommand> list)
        {
        }

        /// <summary>
        /// Generate commands for start/stop index.
        /// </summary>
        /// <param name="list">CommandList</param>
        protected void AddCommands(ref IList<HIDConfigCommand> list, TagOptType type)
        {
            if (type != TagOptType.Em400XByte0)
            {
                list.Add(HIDConfigCommand.CreateSetTagOption(type, 2, System.Convert.ToByte(m_beginIndex)));
                list.Add(HIDConfigCommand.CreateSetTagOption(type, 3, System.Convert.ToByte(m_endIndex)));
            }
            else
            {
                list.Add(HIDConfigCommand.CreateSetTagOption(type, 3, System.Convert.ToByte(m_beginIndex)));
                list.Add(HIDConfigCommand.CreateSetTagOption(type, 4, System.Convert.ToByte(m_endIndex)));
            }
        }

        /// <summary>
        /// Uses the same option numbering as AddCommands. The device value is zero-based: a value
        /// of 5 sets BeginIndex to 6, whose setter stores 5 again. Unknown options are logged
        /// rather than thrown.
        /// </summary>
        protected void OnHidCommandGetResponse(object sender, System.EventArgs e)
        {
            Logger.Trace("Enter OnHidCommandGetResponse");
            if (sender is HIDConfigCommandGetTagOption cmd)
            {
                if (cmd.OptionType != TagOptType.Em400XByte0)
                {
                    switch (cmd.Option)
                    {
                        case 2:
                            BeginIndex = cmd.Value + 1;
                            break;
                        case 3:
                            EndIndex = cmd.Value + 1;
                            break;
                        default:
                            Logger.Error($"Option {cmd.Option} not known.");
                            break;

                    }
                }
                else
                {
                    switch (cmd.Option)
                    {
                        case 3:
                            BeginIndex = cmd.Value + 1;
                            break;
                        case 4:
                            EndIndex = cmd.Value + 1;
                            break;
                        default:
                            Logger.Error($"Option {cmd.Option} not known.");
                            break;

                    }
                }
            }
            else
            {
                Logger.Error("Not a tag option");
            }
            Logger.Trace("Exit OnHidCommandGetResponse");
        }
    }
}
