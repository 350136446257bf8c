// Stand-in for the USB HID RFID reader itself (a device, not rebuilt). Its memory is a plain
// XML file named by the environment variable ZCHID_READER; with no variable or no such file,
// no reader is connected. Gets are answered from that memory, sets change it, and SetRequest
// writes it back to the file while a login session is open.
namespace ZCHIDConfig
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;
    using ZCHIDConfig.commands;

    internal class StandInReader
    {
        public const string Variable = "ZCHID_READER";

        private readonly string m_path;
        private readonly XDocument m_memory;

        private StandInReader(string path)
        {
            this.m_path = path;
            this.m_memory = XDocument.Load(path);
            var root = this.m_memory.Root;
            this.Device = new HidDevice(Number(root, "VendorId"), Number(root, "ProductId"), (string)root.Attribute("ProductName"));
        }

        public HidDevice Device { get; }

        public bool LoggedIn { get; set; }

        public int Version => Number(this.m_memory.Root, "Version");

        public HidConfigFreqType Frequency => Enum.Parse<HidConfigFreqType>((string)this.m_memory.Root.Attribute("Kind"), true);

        public uint Serial => (uint)Number(this.m_memory.Root, "Serial");

        public ushort SupportedTags
        {
            get => (ushort)Number(this.m_memory.Root, "SupportedTags");
            set => this.m_memory.Root.SetAttributeValue("SupportedTags", value);
        }

        public static StandInReader Connected()
        {
            var path = Environment.GetEnvironmentVariable(Variable);
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? new StandInReader(path) : null;
        }

        public void Execute(HIDConfigCommand command)
        {
            Thread.Sleep(5); // a USB HID report's round trip
            command.Execute(this);
        }

        public byte GetOption(TagOptType tag, byte option) => (byte)Number(this.OptionElement(tag, option), "Value");

        public void SetOption(TagOptType tag, byte option, byte value) => this.OptionElement(tag, option).SetAttributeValue("Value", value);

        public byte GetFormat(FormatType format) => (byte)Number(this.FormatElement(format), "Value");

        public void SetFormat(FormatType format, byte value) => this.FormatElement(format).SetAttributeValue("Value", value);

        public void Commit()
        {
            if (this.LoggedIn)
            {
                this.m_memory.Save(this.m_path);
            }
        }

        /// <summary>Reads a number attribute, decimal or 0x hexadecimal; a missing one is 0.</summary>
        private static int Number(XElement element, string name)
        {
            var text = (string)element.Attribute(name);
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : int.Parse(text, CultureInfo.InvariantCulture);
        }

        private XElement OptionElement(TagOptType tag, byte option) =>
            this.Element("Option", e => Enum.Parse<TagOptType>((string)e.Attribute("Tag"), true) == tag && Number(e, "Number") == option,
                () => new XElement("Option", new XAttribute("Tag", tag), new XAttribute("Number", option)));

        private XElement FormatElement(FormatType format) =>
            this.Element("Format", e => Enum.Parse<FormatType>((string)e.Attribute("Type"), true) == format,
                () => new XElement("Format", new XAttribute("Type", format)));

        /// <summary>The memory cell that matches; a cell that the reader never held reads 0 until set.</summary>
        private XElement Element(string name, Func<XElement, bool> match, Func<XElement> create)
        {
            var element = this.m_memory.Root.Elements(name).FirstOrDefault(match);
            if (element == null)
            {
                element = create();
                this.m_memory.Root.Add(element);
            }

            return element;
        }
    }

    public class HidDevice
    {
        private readonly string m_productName;

        internal HidDevice(int vendorId, int productId, string productName)
        {
            this.VendorID = vendorId;
            this.ProductID = productId;
            this.m_productName = productName;
        }

        public int VendorID { get; }

        public int ProductID { get; }

        public string GetProductName() => this.m_productName;
    }
}
