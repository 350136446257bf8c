/*
 * These tests drive the File menu's commands through MenuViewModel. The shared dialogs from
 * TestProgram answer them: a FilePath counts as a confirmed choice, null as a cancel. An INI
 * sample is opened to fill the tabs, saved as XML, edited and reopened to show the values come
 * back. Files that are not settings must leave the tabs as they were.
 */
using System.IO;
using System.Reactive.Linq;
using Avalonia.Headless.XUnit;
using USBHIDConfig.Core.ViewModels;
using Xunit;
using static USBHIDConfig.Tests.TestProgram;

namespace USBHIDConfig.Tests
{
    /// <summary>The File menu's Open, Save and Save as, through MainWindowViewModel's handlers.</summary>
    public class SettingsFileTests
    {
        /// <summary>
        /// This raw string literal loses the indentation of its closing quotes, so every line
        /// starts at column 0. It mixes 1 and true for booleans, and its leading ; line is a
        /// comment.
        /// </summary>
        private const string Ini = """
            ; reader settings
            [OutputFormat]
            Uppercase=1
            LineEnding=2
            BeepTime=9
            KbdCode=1
            [Em4102Settings]
            Enabled=1
            Start=2
            End=4
            IsMagictron=true
            [MifareSettings]
            Enabled=0
            NumberOfBytes=10
            """;

        /// <summary>
        /// Setting FilePath makes the dialog report a confirmed choice. Wait blocks until the open
        /// command's observable completes.
        /// </summary>
        private static MainWindowViewModel Open(string path)
        {
            var main = Get<MainWindowViewModel>();
            OpenDialog.FilePath = path;
            main.MenuViewModel.OpenFileCommand.Execute().Wait();
            return main;
        }

        [AvaloniaFact]
        public void AnIniFileFillsTheTabs()
        {
            Start();

            var main = Open(TempFile(".ini", Ini));

            Assert.Equal((true, 2, 9, 1), (main.OutputFormatViewModel.IsUpperCase, main.OutputFormatViewModel.SelectedLineEndingIdx, main.OutputFormatViewModel.BuzzerTime, main.OutputFormatViewModel.SelectedKeyboardLayoutIdx));
            Assert.Equal((true, 2, 4, true), (main.Em4X02ViewModel.IsEnabled, main.Em4X02ViewModel.BeginIndex, main.Em4X02ViewModel.EndIndex, main.Em4X02ViewModel.MagicTronEnabled));
            // NumberOfBytes=10 selects the 10-byte UID length, even though this tab is disabled.
            Assert.Equal((false, 10), (main.MifareViewModel.IsEnabled, main.MifareViewModel.SelectedLength.Value));
        }

        [AvaloniaFact]
        public void SaveWritesToTheOpenedFileAndOpeningItBringsTheValuesBack()
        {
            Start();
            var path = TempFile(".xml");
            var main = Open(TempFile(".ini", Ini));
            SaveDialog.FilePath = path;
            main.MenuViewModel.SaveFileAsCommand.Execute(null);
            // Save as finishes asynchronously, so the test waits for the file to appear.
            Until(() => File.Exists(path), "the save as");

            main.Hitag2ViewModel.ReverseBytesEnabled = true;
            main.Hitag2ViewModel.EndIndex = 3;
            main.MifareViewModel.SelectAllEnabled = true;
            main.OutputFormatViewModel.IsDoubleOutputEnabled = true;
            // With FilePath null the dialog would report a cancel, so this save can only succeed
            // by reusing the file chosen in Save as.
            SaveDialog.FilePath = null;
            main.MenuViewModel.SaveFileCommand.Execute(null);
            // The file already exists, so the wait is on its new content.
            Until(() => File.ReadAllText(path).Contains("<DoubleOutput>true"), "the save");

            // Every value is set away from what was saved, so reopening the file has to bring each
            // one back.
            main.Hitag2ViewModel.ReverseBytesEnabled = false;
            main.Hitag2ViewModel.EndIndex = 4;
            main.MifareViewModel.SelectAllEnabled = false;
            main.OutputFormatViewModel.IsDoubleOutputEnabled = false;
            main.Em4X02ViewModel.MagicTronEnabled = false;
            Open(path);

            Assert.Equal((true, 3), (main.Hitag2ViewModel.ReverseBytesEnabled, main.Hitag2ViewModel.EndIndex));
            Assert.True(main.MifareViewModel.SelectAllEnabled);
            Assert.True(main.OutputFormatViewModel.IsDoubleOutputEnabled);
            // MagicTron came from the INI file and survived the XML save, as did BeepTime 9.
            Assert.True(main.Em4X02ViewModel.MagicTronEnabled);
            Assert.Equal(9, main.OutputFormatViewModel.BuzzerTime);
        }

        [AvaloniaFact]
        public void SaveWithNoFileYetAsksForOneAndThenOffersSaveAs()
        {
            Start();
            var path = TempFile(".xml");
            // SaveDialog is one static instance shared by every test, so its flag is reset here.
            SaveDialog.WasAsked = false;
            SaveDialog.FilePath = path;

            var menu = Get<MainWindowViewModel>().MenuViewModel;
            menu.SaveFileCommand.Execute(null);
            Until(() => File.Exists(path), "the save");

            Assert.True(SaveDialog.WasAsked);
            Assert.Contains("<DeviceSettings", File.ReadAllText(path));
            // Save as may only become available some time after the first save has finished.
            Until(() => menu.SaveFileAsCommand.CanExecute(null), "save as to be offered for the new file");
        }

        /// <summary>
        /// The inputs are XML that is not settings, text that is not XML, INI text with no section
        /// (IniFile.Read throws FormatException on it), an unknown section, and a value that is not
        /// a number.
        /// </summary>
        [AvaloniaTheory]
        [InlineData(".xml", "<html><body>not settings</body></html>")]
        [InlineData(".xml", "plain text")]
        [InlineData(".ini", "plain text")]
        [InlineData(".ini", "[NoSuchSection]\nStart=1")]
        [InlineData(".ini", "[Em4102Settings]\nStart=many")]
        public void AFileThatIsNotSettingsChangesNothing(string extension, string text)
        {
            Start();
            var main = Open(TempFile(".ini", Ini));

            // The second open should fail and leave untouched the values that the first open
            // filled in.
            Open(TempFile(extension, text));

            Assert.Equal((2, 4, 9), (main.Em4X02ViewModel.BeginIndex, main.Em4X02ViewModel.EndIndex, main.OutputFormatViewModel.BuzzerTime));
        }
    }
}
