// Stand-in for the reader maker's library ZCHIDConfig: the reader's commands. Each one is
// answered by the reader it is sent to, then raises ResponseReceived.
namespace ZCHIDConfig.commands
{
    using System;

    public class HIDConfigCommand
    {
        protected HIDConfigCommand(HidConfigCommandType type, bool enable = false)
        {
            this.Type = type;
            this.Enable = enable;
        }

        public event EventHandler ResponseReceived;

        public HidConfigCommandType Type { get; }

        /// <summary>For requests that switch a mode: true starts it, false ends it.</summary>
        public bool Enable { get; }

        public static HIDConfigCommand Create(HidConfigCommandType type, bool enable) => type switch
        {
            HidConfigCommandType.Login or HidConfigCommandType.MagicWord => new HIDConfigCommandLogin(type),
            HidConfigCommandType.GetVersion => new HIDConfigCommandGetVersion(),
            HidConfigCommandType.GetSerial => new HIDConfigCommandGetSerial(),
            HidConfigCommandType.GetSupportedTags => new HIDConfigCommandGetSupportedTags(),
            HidConfigCommandType.SetSupportedTags => new HIDConfigCommandSetSupportedTags(),
            HidConfigCommandType.DisableDownload => new HidConfigCommandDisableDownload(),
            _ => new HIDConfigCommand(type, enable),
        };

        public static HIDConfigCommandGetTagOption CreateGetTagOption(TagOptType type, byte option) =>
            new(type, option);

        public static HIDConfigCommand CreateSetTagOption(TagOptType type, byte option, byte value) =>
            new HIDConfigCommandSetTagOption(type, option, value);

        public static HIDConfigCommandGetTagFormat CreateGetTagFormat(FormatType format) => new(format);

        public static HIDConfigCommand CreateSetTagFormat(FormatType format, byte value) =>
            new HIDConfigCommandSetTagFormat(format, value);

        internal virtual void Execute(StandInReader reader)
        {
            switch (this.Type)
            {
                case HidConfigCommandType.SetRequest:
                    reader.Commit();
                    break;
            }
        }

        internal void OnResponse() => this.ResponseReceived?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Login (or magic word) with a password; one without a password ends the session.</summary>
    public class HIDConfigCommandLogin : HIDConfigCommand
    {
        private byte[] m_password;

        public HIDConfigCommandLogin()
            : base(HidConfigCommandType.Login)
        {
        }

        internal HIDConfigCommandLogin(HidConfigCommandType type)
            : base(type)
        {
        }

        public void SetPassword(byte[] password) => this.m_password = password;

        internal override void Execute(StandInReader reader) => reader.LoggedIn = this.m_password != null;
    }

    public class HIDConfigCommandGetVersion : HIDConfigCommand
    {
        public HIDConfigCommandGetVersion()
            : base(HidConfigCommandType.GetVersion)
        {
        }

        public int Version { get; private set; }

        public HidConfigFreqType Frequency { get; private set; }

        internal override void Execute(StandInReader reader)
        {
            this.Version = reader.Version;
            this.Frequency = reader.Frequency;
        }
    }

    public class HIDConfigCommandGetSerial : HIDConfigCommand
    {
        public HIDConfigCommandGetSerial()
            : base(HidConfigCommandType.GetSerial)
        {
        }

        public uint Serial { get; private set; }

        internal override void Execute(StandInReader reader) => this.Serial = reader.Serial;
    }

    public class HIDConfigCommandGetSupportedTags : HIDConfigCommand
    {
        public HIDConfigCommandGetSupportedTags()
            : base(HidConfigCommandType.GetSupportedTags)
        {
        }

        public ushort SupportedTags { get; private set; }

        internal override void Execute(StandInReader reader) => this.SupportedTags = reader.SupportedTags;
    }

    public class HIDConfigCommandSetSupportedTags : HIDConfigCommand
    {
        public HIDConfigCommandSetSupportedTags()
            : base(HidConfigCommandType.SetSupportedTags)
        {
        }

        public ushort SupportedTags { get; set; }

        internal override void Execute(StandInReader reader) => reader.SupportedTags = this.SupportedTags;
    }

    public class HIDConfigCommandGetTagOption : HIDConfigCommand
    {
        internal HIDConfigCommandGetTagOption(TagOptType type, byte option)
            : base(HidConfigCommandType.GetTagOption)
        {
            this.OptionType = type;
            this.Option = option;
        }

        public TagOptType OptionType { get; }

        public byte Option { get; }

        public byte Value { get; private set; }

        internal override void Execute(StandInReader reader) => this.Value = reader.GetOption(this.OptionType, this.Option);
    }

    public class HIDConfigCommandSetTagOption : HIDConfigCommand
    {
        internal HIDConfigCommandSetTagOption(TagOptType type, byte option, byte value)
            : base(HidConfigCommandType.SetTagOption)
        {
            this.OptionType = type;
            this.Option = option;
            this.Value = value;
        }

        public TagOptType OptionType { get; }

        public byte Option { get; }

        public byte Value { get; }

        internal override void Execute(StandInReader reader) => reader.SetOption(this.OptionType, this.Option, this.Value);
    }

    public class HIDConfigCommandGetTagFormat : HIDConfigCommand
    {
        internal HIDConfigCommandGetTagFormat(FormatType format)
            : base(HidConfigCommandType.GetTagFormat) => this.Option = format;

        public FormatType Option { get; }

        public byte Value { get; private set; }

        internal override void Execute(StandInReader reader) => this.Value = reader.GetFormat(this.Option);
    }

    public class HIDConfigCommandSetTagFormat : HIDConfigCommand
    {
        internal HIDConfigCommandSetTagFormat(FormatType format, byte value)
            : base(HidConfigCommandType.SetTagFormat)
        {
            this.Option = format;
            this.Value = value;
        }

        public FormatType Option { get; }

        public byte Value { get; }

        internal override void Execute(StandInReader reader) => reader.SetFormat(this.Option, this.Value);
    }

    /// <summary>Leaves the download mode that EnableDownload started.</summary>
    public class HidConfigCommandDisableDownload : HIDConfigCommand
    {
        public HidConfigCommandDisableDownload()
            : base(HidConfigCommandType.DisableDownload)
        {
        }
    }
}
