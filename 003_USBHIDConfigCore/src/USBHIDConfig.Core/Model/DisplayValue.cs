namespace USBHIDConfig.Core.Model
{
    /// <summary>A choice in a list: the text shown and the value the reader holds.</summary>
    public abstract class DisplayValue
    {
        public string DisplayText { get; set; }

        public int Value { get; set; }

        public byte ToByte() => System.Convert.ToByte(this.Value);
    }

    public class UidLength : DisplayValue
    {
    }

    public class LineEnding : DisplayValue
    {
    }

    public class OutputFormat : DisplayValue
    {
    }

    public class KeyboardLayout : DisplayValue
    {
    }
}
