/*
 * Exposes read-only, application-scoped values from the application's configuration through one
 * shared instance that is safe to read from several threads. Each property reads its entry by name
 * and casts it to the declared type, so a stored value of another type throws
 * InvalidCastException.
 */
using System.Configuration;

namespace USBHIDConfig.Core
{
    public class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that Default can be read from several threads.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        public Settings()
        {
        }

        [System.Configuration.ApplicationScopedSetting()]
        public ushort VendorID
        {
            get
            {
                return ((ushort)(this["VendorID"]));
            }
        }

        [ApplicationScopedSetting()]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public int[] ProductIDs
        {
            get
            {
                return ((int[])(this["ProductIDs"]));
            }
        }


        [ApplicationScopedSetting()]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public byte[] DeviceLogin
        {
            get
            {
                return ((byte[])(this["DeviceLogin"]));
            }
        }
    }
}
