namespace USBHIDConfig.Core.Model
{
    /// <summary>
    /// A choice in a list: the text shown and the value the reader holds. The view models make
    /// their lists anew on each read, so two choices of one kind with one value are equal.
    /// </summary>
    public abstract class DisplayValue
    {
        public string DisplayText { get; set; }

        public int Value { get; set; }

        /// <summary>
        /// Convert.ToByte throws OverflowException when Value is below 0 or above 255, so only
        /// values in byte range can be sent to the device.
        /// </summary>
        public byte ToByte() => System.Convert.ToByte(this.Value);

        /// <summary>
        /// The runtime type is compared too, so a LineEnding and an OutputFormat holding the same
        /// Value are never equal.
        /// </summary>
        public override bool Equals(object obj) => obj?.GetType() == this.GetType() && ((DisplayValue)obj).Value == this.Value;

        public override int GetHashCode() => System.HashCode.Combine(this.GetType(), this.Value);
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
