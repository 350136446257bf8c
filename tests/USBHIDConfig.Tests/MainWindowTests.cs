/*
 * These tests build the real MainWindow on top of a container that Start has just rebuilt. They
 * check which view model it binds to, which parts and tabs are visible before and after a reader
 * download, and that both the program's own errors and Avalonia's binding warnings end up in
 * log.log. Start has to run before the window is constructed, because the window's DataContext
 * comes from that container.
 */
using System.IO;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using NLog;
using USBHIDConfig.Avalonia;
using USBHIDConfig.Avalonia.Views;
using USBHIDConfig.Core.ViewModels;
using Xunit;
using static USBHIDConfig.Tests.TestProgram;
using GroupBox = Avalonia.Controlz.Controls.GroupBox;

namespace USBHIDConfig.Tests
{
    /// <summary>The main window as the program builds it from its container.</summary>
    public class MainWindowTests
    {
        [AvaloniaFact]
        public void TheWindowShowsMenuReaderPanelAndOutputFormatWithUploadDisabled()
        {
            Start();
            var window = new MainWindow();
            window.Show();
            Dispatcher.UIThread.RunJobs();

            // Assert.Same shows that the window uses the very MainWindowViewModel instance the
            // container hands out, so Get can be used to drive what the window shows.
            Assert.Same(Get<MainWindowViewModel>(), window.DataContext);
            Assert.Equal("_File", window.GetVisualDescendants().OfType<MenuView>().Single().GetVisualDescendants().OfType<MenuItem>().First().Header);
            Assert.True(window.GetVisualDescendants().OfType<TopInfoView>().Single().IsVisible);
            var tabs = window.GetVisualDescendants().OfType<TabControl>().Single();
            // Before any reader has been read, only the first of the six tabs is visible.
            Assert.Equal(new[] { true, false, false, false, false, false }, tabs.Items.Cast<TabItem>().Select(t => t.IsVisible));
            Assert.Equal(3, window.GetVisualDescendants().OfType<OutputFormatView>().Single().GetVisualDescendants().OfType<GroupBox>().Count());
            // IsEffectivelyEnabled also takes ancestors into account, so this checks that Upload
            // really cannot be pressed.
            Assert.False(window.GetVisualDescendants().OfType<Button>().Single(b => b.Content as string == "Upload").IsEffectivelyEnabled);
        }

        [AvaloniaFact]
        public void AfterAMifareDownloadTheWindowShowsTheMifareTabWithTheReadersChoices()
        {
            Start();
            ConnectReader("mifare-reader.xml");
            var window = new MainWindow();
            window.Show();
            var main = Get<MainWindowViewModel>();
            main.TopInfoViewModel.DownloadConfigCommand.Execute(null);
            // The download finishes asynchronously. Until pumps the UI thread until the sample's
            // serial shows and the busy flag clears.
            Until(() => main.TopInfoViewModel.DeviceSerial == "200517" && !main.IsBusy, "the download");

            var tabs = window.GetVisualDescendants().OfType<TabControl>().Single();
            Assert.Equal(new[] { true, true, false, false, false, false }, tabs.Items.Cast<TabItem>().Select(t => t.IsVisible));
            // MifareView is searched for only after its tab is selected and the jobs have run,
            // which gives its content time to be created.
            tabs.SelectedIndex = 1;
            Dispatcher.UIThread.RunJobs();
            Assert.Equal("7 bytes", (window.GetVisualDescendants().OfType<MifareView>().Single().GetVisualDescendants().OfType<ComboBox>().Single().SelectedItem as Core.Model.UidLength)?.DisplayText);
            Assert.Equal("Decimal", main.OutputFormatViewModel.SelectedOutputFormat.DisplayText);
        }

        [AvaloniaFact]
        public void LogFileGetsTheProgramsLinesAndAvaloniasWarnings()
        {
            Start();
            // With no reader connected, the download fails and logs the "No device found." error
            // that is asserted below.
            ConnectReader(null);
            Get<TopInfoViewModel>().DownloadConfigCommand.Execute(null);
            Until(() => !Get<MainWindowViewModel>().IsBusy, "the download to give up");
            // Binding to a missing property on an int DataContext makes Avalonia log a binding
            // warning. BuildAvaloniaApp routes Avalonia's log through LogToNLog.
            var window = new Window { Content = new TextBlock { [!TextBlock.TextProperty] = new global::Avalonia.Data.Binding("NoSuchProperty") }, DataContext = 1 };
            window.Show();
            Dispatcher.UIThread.RunJobs();
            // Flush makes NLog write out anything still buffered before the file is read.
            LogManager.Flush();

            var log = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "log.log"));
            Assert.Contains("ERROR|USBHIDConfig.Core.ViewModels.TopInfoViewModel|No device found.", log);
            Assert.Contains("NoSuchProperty", log);
        }
    }
}
