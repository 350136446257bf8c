// Stand-in for the reader maker's library ZCHIDConfig: the enums the project uses.
namespace ZCHIDConfig
{
    public enum HidConfigCommandType : byte
    {
        Login,
        MagicWord,
        GetVersion,
        GetSerial,
        GetSupportedTags,
        SetSupportedTags,
        GetTagOption,
        SetTagOption,
        GetTagFormat,
        SetTagFormat,
        EnableDownload,
        DisableDownload,
        ChangeDbParamRequest,
        SetRequest,
    }

    public enum HidConfigFreqType : byte
    {
        MultiCard,
        Mifare,
    }

    public enum TagOptType : byte
    {
        EM4102,
        Hitag1,
        Hitag2,
        EM4050,
        MIFARE,
        Em400XByte0,
    }

    public static class TagOptions
    {
        public enum EM4x02 : byte
        {
            USE_MAGIC_TRON = 1,
            BEGIN_INDEX = 2,
            END_INDEX = 3,
        }

        public enum EM4050 : byte
        {
            REVERT_BYTES = 1,
            BEGIN_INDEX = 2,
            END_INDEX = 3,
        }

        public enum Hitag1 : byte
        {
            REVERT_BYTES = 1,
            BEGIN_INDEX = 2,
            END_INDEX = 3,
        }

        public enum Hitag2 : byte
        {
            REVERT_BYTES = 1,
            BEGIN_INDEX = 2,
            END_INDEX = 3,
        }
    }

    public enum MifareConfigOption : byte
    {
        UID_LENGTH = 0,
        SELECT_ALL = 1,
        BEGIN_INDEX = 2,
        END_INDEX = 3,
        FILP_ORDER = 4,
        MOVE_REGION = 5,
    }

    /// <summary>Output formats; the upload and download names of one format share its value.</summary>
    public enum FormatType : byte
    {
        OutputFormat = 0,
        UpperCase = 1,
        KeyboardLayout = 2,
        KbLayout = KeyboardLayout,
        OmitZero = 3,
        ZeroSuppress = OmitZero,
        PrefixTag = 4,
        UseKeyboard = PrefixTag,
        DoubleOutput = 5,
        LineEnding = 6,
        BeepTime = 7,
        BuzzerTime = BeepTime,
        PrefixTagFamilyCode = 8,
        Slen = PrefixTagFamilyCode,
    }
}
