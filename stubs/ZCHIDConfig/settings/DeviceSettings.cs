// Stand-in for the reader maker's library ZCHIDConfig: the settings file of a reader, as
// DeviceSettings XML or as an .ini file with a section per settings property.
namespace ZCHIDConfig.settings
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using ZCHIDConfig.utils;

    public class DeviceSettings
    {
        public OutputFormatSettings OutputFormat { get; set; } = new();

        public EM4050Settings Em4050Settings { get; set; } = new();

        public Hitag1Settings Hitag1Settings { get; set; } = new();

        public Hitag2Settings Hitag2Settings { get; set; } = new();

        public EM4102Settings Em4102Settings { get; set; } = new();

        public MifareSettings MifareSettings { get; set; } = new();

        /// <summary>Reads DeviceSettings XML; null for a file that is not settings.</summary>
        public static DeviceSettings ParseXml(string path)
        {
            try
            {
                using var stream = File.OpenRead(path);
                return (DeviceSettings)new XmlSerializer(typeof(DeviceSettings)).Deserialize(stream);
            }
            catch (Exception e) when (e is InvalidOperationException or XmlException or IOException)
            {
                return null;
            }
        }

        /// <summary>Reads an .ini file (a section per settings property, key=value lines); null for a file that is not settings.</summary>
        public static DeviceSettings ParseIni(string path)
        {
            var settings = new DeviceSettings();
            var found = false;
            try
            {
                foreach (var (section, key, value) in IniFile.Read(path))
                {
                    var group = typeof(DeviceSettings).GetProperty(section)?.GetValue(settings);
                    var property = group?.GetType().GetProperty(key);
                    if (property == null)
                    {
                        return null;
                    }

                    property.SetValue(group, property.PropertyType == typeof(bool) && byte.TryParse(value, out var flag)
                        ? flag != 0
                        : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
                    found = true;
                }
            }
            catch (Exception e) when (e is FormatException or NotSupportedException or ArgumentException or IOException)
            {
                return null;
            }

            return found ? settings : null;
        }
    }

    public class OutputFormatSettings
    {
        public bool Uppercase { get; set; }

        public byte OutputFormat { get; set; }

        public bool PrefixTag { get; set; }

        public bool OmitZero { get; set; }

        public byte LineEnding { get; set; }

        public bool PrefixTagFamilyCode { get; set; }

        public bool DoubleOutput { get; set; }

        public byte BeepTime { get; set; }

        public byte KbdCode { get; set; }
    }

    /// <summary>What every tag's settings hold: whether it is read, and its byte range.</summary>
    public class TagSettings
    {
        public bool Enabled { get; set; }

        public byte Start { get; set; }

        public byte End { get; set; }
    }

    public class EM4102Settings : TagSettings
    {
        public bool IsMagictron { get; set; }
    }

    public class EM4050Settings : TagSettings
    {
        public bool Revert { get; set; }
    }

    public class Hitag1Settings : TagSettings
    {
        public bool Revert { get; set; }
    }

    public class Hitag2Settings : TagSettings
    {
        public bool Revert { get; set; }
    }

    public class MifareSettings : TagSettings
    {
        public byte NumberOfBytes { get; set; }

        public bool IsSelectFull { get; set; }

        public bool Revert { get; set; }

        public bool IsShiftRegion { get; set; }
    }
}
