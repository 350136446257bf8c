namespace USBHIDConfig.Core.Interfaces
{
    /// <summary>A view model whose settings are read from the reader.</summary>
    public interface IDeviceSettings
    {
        /// <summary>
        /// Implementers refresh their own values from the settings whenever this is called.
        /// </summary>
        void ReadDeviceSettings();
    }
}
