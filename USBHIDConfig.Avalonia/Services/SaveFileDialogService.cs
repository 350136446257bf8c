/*
 * Asks the user, through Avalonia's storage provider, where to save the reader settings. The
 * caller sets Title and InitialFilePath, awaits ShowAsync, and reads FilePath only after it
 * returned true.
 */
using System.IO;
using System.Threading.Tasks;
using Avalonia.Platform.Storage;
using USBHIDConfig.Core.Interfaces;

namespace USBHIDConfig.Avalonia.Services
{
    /// <summary>Asks where to save the settings (.xml) with the main window's file picker.</summary>
    public class SaveFileDialogService : ISaveFileDialogService
    {
        public string Title { get; set; }

        public string InitialFilePath { get; set; }

        public string FilePath { get; private set; }

        public async Task<bool> ShowAsync()
        {
            var provider = FileDialogs.StorageProvider;
            // With no storage provider no picker can be shown, so this counts as a cancel and
            // FilePath keeps its earlier value.
            if (provider == null)
            {
                return false;
            }

            var file = await provider.SaveFilePickerAsync(new FilePickerSaveOptions
            {
                Title = this.Title,
                SuggestedFileName = string.IsNullOrEmpty(this.InitialFilePath) ? null : Path.GetFileName(this.InitialFilePath),
                SuggestedStartLocation = await FileDialogs.FolderOf(provider, this.InitialFilePath),
                DefaultExtension = "xml",
                FileTypeChoices = [new FilePickerFileType("DeviceSettings XML") { Patterns = ["*.xml"] }],
            });
            // A cancelled picker gives a null file, and a file with no local path gives null from
            // TryGetLocalPath, so either way FilePath is null and the result is false.
            this.FilePath = file?.TryGetLocalPath();
            return this.FilePath != null;
        }
    }
}
