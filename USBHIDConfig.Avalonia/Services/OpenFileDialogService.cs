/*
 * Shows a single-file picker whose Settings filter allows .xml and .ini, starting in the folder of
 * InitialFilePath. The chosen local path is kept in FilePath, and the result reports whether there
 * is one.
 */
using System.Threading.Tasks;
using Avalonia.Platform.Storage;
using USBHIDConfig.Core.Interfaces;

namespace USBHIDConfig.Avalonia.Services
{
    /// <summary>Asks for a settings file (.xml or .ini) with the main window's file picker.</summary>
    public class OpenFileDialogService : IOpenFileDialogService
    {
        public string Title { get; set; }

        public string InitialFilePath { get; set; }

        public string FilePath { get; private set; }

        public async Task<bool> Show()
        {
            var provider = FileDialogs.StorageProvider;
            if (provider == null)
            {
                // With no main window there is no picker, and FilePath keeps its previous value.
                return false;
            }

            var files = await provider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = this.Title,
                AllowMultiple = false,
                SuggestedStartLocation = await FileDialogs.FolderOf(provider, this.InitialFilePath),
                FileTypeFilter = [new FilePickerFileType("Settings") { Patterns = ["*.xml", "*.ini"] }],
            });
            // A cancelled pick, or a file with no local path, leaves FilePath null and returns
            // false.
            this.FilePath = files.Count > 0 ? files[0].TryGetLocalPath() : null;
            return this.FilePath != null;
        }
    }
}
