/*
 * Each test rebuilds the container, points the reader at a fresh copy of a sample XML, and drives
 * the download and upload commands as the UI does. After each step Until waits for the busy flag
 * to clear. After a download the view models are checked. After an upload the reader's XML copy
 * itself is reopened, and Option and Format read integer values out of it. The upload assertions
 * show the file holds each shown index minus one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Xml.Linq;
using Avalonia.Headless.XUnit;
using USBHIDConfig.Core.ViewModels;
using Xunit;
using static USBHIDConfig.Tests.TestProgram;

namespace USBHIDConfig.Tests
{
    /// <summary>Download from and upload to the stand-in reader, as the reader panel and Upload button do.</summary>
    public class ReaderTests
    {
        /// <summary>
        /// The condition needs both the sample's serial and a cleared busy flag, so the assertions
        /// only run after the download has finished. A serial that never matches ends in a timeout
        /// after 10 seconds.
        /// </summary>
        private static MainWindowViewModel Download(string expectedSerial)
        {
            var main = Get<MainWindowViewModel>();
            main.TopInfoViewModel.DownloadConfigCommand.Execute(null);
            Until(() => main.TopInfoViewModel.DeviceSerial == expectedSerial && !main.IsBusy, "the download");
            return main;
        }

        private static void Upload(MainWindowViewModel main)
        {
            // UploadConfig is a ReactiveCommand. Execute returns an observable, and the upload
            // only runs once it is subscribed.
            main.UploadConfig.Execute().Subscribe();
            Until(() => !main.IsBusy, "the upload");
        }

        /// <summary>
        /// Single throws when there is no matching Option element or several, and casting a missing
        /// Value attribute to int throws, so a misplaced write fails loudly.
        /// </summary>
        private static int Option(XDocument reader, string tag, int number) =>
            (int)reader.Root.Elements("Option").Single(e => (string)e.Attribute("Tag") == tag && (int)e.Attribute("Number") == number).Attribute("Value");

        private static int Format(XDocument reader, string type) =>
            (int)reader.Root.Elements("Format").Single(e => (string)e.Attribute("Type") == type).Attribute("Value");

        [AvaloniaFact]
        public void DownloadFromAMultiReaderFillsItsTabsAndFormats()
        {
            Start();
            ConnectReader("multi-reader.xml");

            var main = Download("100234");

            Assert.Equal(("257", "RFID Reader Multi 125kHz", "V 2.1"), (main.TopInfoViewModel.Pid, main.TopInfoViewModel.DeviceDescription, main.TopInfoViewModel.DeviceVersion));
            Assert.True(main.MenuViewModel.IsMulti);
            Assert.False(main.MenuViewModel.IsMifare);
            // CanExecute is an observable. FirstAsync().Wait() takes its current value
            // synchronously.
            Assert.True(main.UploadConfig.CanExecute.FirstAsync().Wait());
            Assert.Equal((true, true, 2, 5), (main.Em4X02ViewModel.IsEnabled, main.Em4X02ViewModel.MagicTronEnabled, main.Em4X02ViewModel.BeginIndex, main.Em4X02ViewModel.EndIndex));
            Assert.Equal((false, 1, 4), (main.Hitag1ViewModel.ReverseBytesEnabled, main.Hitag1ViewModel.BeginIndex, main.Hitag1ViewModel.EndIndex));
            Assert.Equal((true, 2, 3), (main.Hitag2ViewModel.ReverseBytesEnabled, main.Hitag2ViewModel.BeginIndex, main.Hitag2ViewModel.EndIndex));
            Assert.Equal((true, 1, 3), (main.Em4050ViewModel.ReverseBytesEnabled, main.Em4050ViewModel.BeginIndex, main.Em4050ViewModel.EndIndex));
            var format = main.OutputFormatViewModel;
            Assert.Equal((1, true, 1, true, false, false, 1, 20, true),
                (format.SelectedOutputFormatIdx, format.IsUpperCase, format.SelectedKeyboardLayoutIdx, format.IsLeadingZeroDisabled, format.IsPrefixEnabled,
                 format.IsDoubleOutputEnabled, format.SelectedLineEndingIdx, format.BuzzerTime, format.IsTagFamilyEnabled));
        }

        [AvaloniaFact]
        public void DownloadFromAMifareReaderReadsOnlyTheMifareTab()
        {
            Start();
            ConnectReader("mifare-reader.xml");

            var main = Download("200517");

            Assert.True(main.MenuViewModel.IsMifare);
            Assert.False(main.MenuViewModel.IsMulti);
            var mifare = main.MifareViewModel;
            // A Mifare reader fills the Mifare tab, and the multi-reader tabs stay disabled.
            Assert.Equal((true, 7, true, 1, 7, false, true), (mifare.IsEnabled, mifare.SelectedLength.Value, mifare.SelectAllEnabled, mifare.BeginIndex, mifare.EndIndex, mifare.FlipByteOrderEnabled, mifare.MoveRegionEnabled));
            Assert.Equal((2, 2, 5), (main.OutputFormatViewModel.SelectedOutputFormatIdx, main.OutputFormatViewModel.SelectedLineEndingIdx, main.OutputFormatViewModel.BuzzerTime));
            Assert.False(main.Em4X02ViewModel.IsEnabled);
        }

        [AvaloniaFact]
        public void UploadToAMultiReaderLeavesItHoldingTheShownValues()
        {
            Start();
            var path = ConnectReader("multi-reader.xml");
            var main = Download("100234");
            // These edits differ from the downloaded values, so the file can only match the
            // asserts if the upload wrote what is shown.
            main.Hitag2ViewModel.IsEnabled = false;
            main.Em4050ViewModel.ReverseBytesEnabled = false;
            main.Em4X02ViewModel.BeginIndex = 3;
            main.OutputFormatViewModel.IsPrefixEnabled = true;
            main.OutputFormatViewModel.BuzzerTime = 42;

            Upload(main);

            var reader = XDocument.Load(path);
            Assert.Equal("19", (string)reader.Root.Attribute("SupportedTags"));
            // BeginIndex 3 and EndIndex 5 are stored as 2 and 4: each index minus one.
            Assert.Equal((2, 4), (Option(reader, "EM4102", 2), Option(reader, "EM4102", 3)));
            // Hitag1 was left untouched. Its shown values (reverse off, 1, 4) come back as 0, 0,
            // 3.
            Assert.Equal((0, 0, 3), (Option(reader, "Hitag1", 1), Option(reader, "Hitag1", 2), Option(reader, "Hitag1", 3)));
            Assert.Equal((0, 0, 2), (Option(reader, "EM4050", 1), Option(reader, "EM4050", 2), Option(reader, "EM4050", 3)));
            // PrefixTagFamilyCode stays 1 because the multi sample had the tag family turned on.
            Assert.Equal((1, 42, 1), (Format(reader, "PrefixTag"), Format(reader, "BeepTime"), Format(reader, "PrefixTagFamilyCode")));
        }

        [AvaloniaFact]
        public void UploadToAMifareReaderWritesItsOptionsAndNoTagFamilyPrefix()
        {
            Start();
            var path = ConnectReader("mifare-reader.xml");
            var main = Download("200517");
            main.MifareViewModel.SelectedLength = main.MifareViewModel.UidLengths.First(l => l.Value == 10);
            main.MifareViewModel.EndIndex = 9;
            main.MifareViewModel.FlipByteOrderEnabled = true;

            Upload(main);

            var reader = XDocument.Load(path);
            Assert.Equal("1", (string)reader.Root.Attribute("SupportedTags"));
            // Option 0 is the UID length 10, options 2 and 3 are BeginIndex 1 and EndIndex 9 minus
            // one (0 and 8), and option 4 is the flipped byte order.
            Assert.Equal((10, 1, 0, 8, 1, 1), (Option(reader, "MIFARE", 0), Option(reader, "MIFARE", 1), Option(reader, "MIFARE", 2), Option(reader, "MIFARE", 3), Option(reader, "MIFARE", 4), Option(reader, "MIFARE", 5)));
            Assert.Equal(0, Format(reader, "PrefixTagFamilyCode"));
        }

        [AvaloniaFact]
        public void ATickedTagThatTheReaderLackedUploadsItsDefaults()
        {
            Start();
            // The change function edits the sample text before it is copied. SupportedTags is
            // altered and every Hitag1 option is renamed to Hitag2, so the reader holds no Hitag1
            // settings and the tab downloads as disabled.
            var path = ConnectReader("multi-reader.xml", text => text.Replace("SupportedTags=\"23\"", "SupportedTags=\"1\"").Replace("Tag=\"Hitag1\"", "Tag=\"Hitag2\""));
            var main = Download("100234");
            Assert.False(main.Hitag1ViewModel.IsEnabled);
            main.Hitag1ViewModel.IsEnabled = true;

            Upload(main);

            var reader = XDocument.Load(path);
            Assert.Equal("3", (string)reader.Root.Attribute("SupportedTags"));
            // Hitag1's options are written fresh with the values shown in its tab after ticking
            // it, which here are 0, 0 and 3.
            Assert.Equal((0, 0, 3), (Option(reader, "Hitag1", 1), Option(reader, "Hitag1", 2), Option(reader, "Hitag1", 3)));
        }

        [AvaloniaFact]
        public void WithoutAReaderDownloadAndUploadSayNoDeviceWasFoundThenClear()
        {
            Start();
            var path = ConnectReader("multi-reader.xml");
            var main = Download("100234");
            // Deleting the reader's file between download and upload makes the upload find no
            // device.
            File.Delete(path);

            Upload(main);
            // BusyText still holds the message after IsBusy has cleared.
            Assert.Equal("No device found.", main.BusyText);

            ConnectReader(null);
            main.TopInfoViewModel.DownloadConfigCommand.Execute(null);
            // Waiting for the busy flag to rise first keeps the next wait from passing on the idle
            // state left by the upload.
            Until(() => main.IsBusy, "the download to start");
            Until(() => !main.IsBusy, "the download to give up");
            Assert.Equal("No device found.", main.BusyText);
        }

        [AvaloniaFact]
        public void MifareUidLengthCapsTheEndIndex()
        {
            Start();
            var mifare = Get<MifareViewModel>();
            // EndIndex 9 is allowed with a 10-byte UID. Switching to 4 bytes pulls it down to 4.
            mifare.SelectedLength = mifare.UidLengths.First(l => l.Value == 10);
            mifare.EndIndex = 9;

            mifare.SelectedLength = mifare.UidLengths.First(l => l.Value == 4);

            Assert.Equal(4, mifare.EndIndex);
        }
    }
}
