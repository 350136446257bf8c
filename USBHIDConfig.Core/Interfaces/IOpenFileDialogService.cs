namespace USBHIDConfig.Core.Interfaces
{
    using System.Threading.Tasks;

    /// <summary>Asks the user for a settings file to open.</summary>
    public interface IOpenFileDialogService
    {
        string Title { get; set; }

        string InitialFilePath { get; set; }

        /// <summary>The chosen file, once <see cref="Show"/> returned true.</summary>
        string FilePath { get; }

        /// <summary>
        /// Set Title and InitialFilePath first. False means no file was chosen.
        /// </summary>
        Task<bool> Show();
    }
}
