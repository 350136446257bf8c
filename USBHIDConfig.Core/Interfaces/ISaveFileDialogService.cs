namespace USBHIDConfig.Core.Interfaces
{
    using System.Threading.Tasks;

    /// <summary>Asks the user for a file to save the settings in.</summary>
    public interface ISaveFileDialogService
    {
        string Title { get; set; }

        string InitialFilePath { get; set; }

        /// <summary>The chosen file, once <see cref="ShowAsync"/> returned true.</summary>
        string FilePath { get; }

        /// <summary>
        /// Set Title and InitialFilePath first. False means no file was chosen.
        /// </summary>
        Task<bool> ShowAsync();
    }
}
