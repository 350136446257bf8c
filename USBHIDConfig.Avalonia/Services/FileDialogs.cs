/*
 * Helpers for the file pickers. StorageProvider returns the main window's storage provider, or
 * null without a desktop lifetime or a window. FolderOf finds the start folder for a given file.
 */
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;

namespace USBHIDConfig.Avalonia.Services
{
    /// <summary>The main window's file pickers.</summary>
    internal static class FileDialogs
    {
        public static IStorageProvider StorageProvider =>
            (global::Avalonia.Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow?.StorageProvider;

        /// <summary>The folder of the given file, where the picker starts.</summary>
        public static async Task<IStorageFolder> FolderOf(IStorageProvider provider, string filePath)
        {
            // Relative paths resolve against the current directory. An empty path or a root
            // directory gives no folder, and the provider may still return null.
            var folder = string.IsNullOrEmpty(filePath) ? null : Path.GetDirectoryName(Path.GetFullPath(filePath));
            return folder == null ? null : await provider.TryGetFolderFromPathAsync(folder);
        }
    }
}
