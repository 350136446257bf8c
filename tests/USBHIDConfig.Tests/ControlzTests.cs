/*
 * These tests put Avalonia.Controlz controls into a headless window so their compiled themes are
 * applied, then find template parts by name in the visual tree. They check where the parts sit,
 * which parts are visible, and how the slider's value reacts to its buttons, clicks and drags.
 * Show must run before Part, because the parts only exist once the template has been applied and
 * laid out. TickBar's position maths is checked on its own, without a window.
 */
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controlz.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;
using Thumb = Avalonia.Controls.Primitives.Thumb;
using TickBar = Avalonia.Controlz.Controls.TickBar;
using TickBarPlacement = Avalonia.Controlz.Controls.TickBarPlacement;
using TickPlacement = Avalonia.Controlz.Controls.TickPlacement;
using Track = Avalonia.Controls.Primitives.Track;

namespace USBHIDConfig.Tests
{
    /// <summary>Avalonia.Controlz's controls through their compiled themes.</summary>
    public class ControlzTests
    {
        /// <summary>
        /// RunJobs drains the dispatcher queue, so the template has been applied and layout has run
        /// by the time the caller searches for parts.
        /// </summary>
        private static Window Show(Control content)
        {
            var window = new Window { Width = 400, Height = 300, Content = content };
            window.Show();
            Dispatcher.UIThread.RunJobs();
            return window;
        }

        /// <summary>
        /// Single throws when there is no matching part or when there are several, so a theme that
        /// drops or duplicates a named part fails the test.
        /// </summary>
        private static T Part<T>(Control control, string name)
            where T : Control => control.GetVisualDescendants().OfType<T>().Single(c => c.Name == name);

        [AvaloniaFact]
        public void GroupBoxShowsItsHeaderAboveItsContent()
        {
            var content = new TextBlock { Text = "content" };
            var box = new GroupBox { Header = "Header", Content = content };
            Show(box);

            var header = Part<ContentControl>(box, "HeaderContent");
            Assert.Equal("Header", header.Content);
            Assert.Contains(box.GetVisualDescendants().OfType<ContentPresenter>(), p => p.Name == "PART_ContentPresenter" && p.Child == content);
            // Both top-left corners are translated into the box's coordinates, so a smaller Y
            // means the header is drawn higher than the content.
            Assert.True(header.TranslatePoint(default, box)!.Value.Y < content.TranslatePoint(default, box)!.Value.Y);
        }

        [AvaloniaTheory]
        [InlineData(Orientation.Horizontal, TickPlacement.BottomRight, false, true)]
        [InlineData(Orientation.Vertical, TickPlacement.Both, true, true)]
        [InlineData(Orientation.Vertical, TickPlacement.None, false, false)]
        public void SliderShowsTheTickBarsItsPlacementAsksFor(Orientation orientation, TickPlacement placement, bool topLeft, bool bottomRight)
        {
            var slider = new SliderEx { Orientation = orientation, TickPlacement = placement };
            Show(slider);

            // The slider's Orientation has to reach the template's Track, or Single finds no track
            // with that orientation.
            Assert.NotNull(slider.GetVisualDescendants().OfType<Track>().Single(t => t.Orientation == orientation));
            Assert.Equal(topLeft, Part<TickBar>(slider, "TopTick").IsVisible);
            Assert.Equal(bottomRight, Part<TickBar>(slider, "BottomTick").IsVisible);
        }

        [AvaloniaFact]
        public void TrackButtonsMoveTheValueByLargeChangeWithinTheRange()
        {
            var slider = new SliderEx { Maximum = 10, Value = 3, LargeChange = 4 };
            Show(slider);
            var increase = Part<RepeatButton>(slider, "PART_IncreaseButton");
            var decrease = Part<RepeatButton>(slider, "PART_DecreaseButton");

            // The command is executed directly instead of clicking. The value goes 3 + 4 = 7, then
            // 7 + 4 = 11, which is clamped to Maximum 10, then 10 - 4 = 6.
            increase.Command.Execute(increase.CommandParameter);
            Assert.Equal(7, slider.Value);
            increase.Command.Execute(increase.CommandParameter);
            Assert.Equal(10, slider.Value);
            decrease.Command.Execute(decrease.CommandParameter);
            Assert.Equal(6, slider.Value);
        }

        [AvaloniaFact]
        public void ClickingTheTrackThenDraggingTheThumbMoveTheValue()
        {
            var slider = new SliderEx { Width = 210, Maximum = 10, Value = 0, LargeChange = 5 };
            var window = Show(new GroupBox { Header = "H", Content = slider });
            // Thumb() reads the position again on every call because the thumb moves when the
            // value changes. The point (5, 8) lies inside the thumb.
            Point Thumb() => Part<Thumb>(slider, "HorizontalThumb").TranslatePoint(new Point(5, 8), window)!.Value;
            // A point 150 px right of the thumb is on the track beyond it. A click there moves the
            // value by LargeChange (0 to 5) rather than jumping to the clicked spot.
            var track = Thumb() + new Point(150, 0);

            window.MouseDown(track, MouseButton.Left);
            window.MouseUp(track, MouseButton.Left);
            Assert.Equal(5, slider.Value);

            // The thumb has to be re-laid out at its new value before its position is read again,
            // or the drag would start from the old spot.
            Dispatcher.UIThread.RunJobs();
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            var start = Thumb();
            window.MouseDown(start, MouseButton.Left);
            // The expected 2.5 means a 50 px drag counts as 2.5 units here, about 20 px per unit.
            // The third argument of Assert.Equal is the number of decimal places compared.
            window.MouseMove(start - new Point(50, 0));
            window.MouseUp(start - new Point(50, 0), MouseButton.Left);
            Assert.Equal(2.5, slider.Value, 3);
        }

        [AvaloniaFact]
        public void TickBarSpacesTicksByFrequencyOrPutsThemAtTicksInsideTheReservedSpace()
        {
            // ReservedSpace 10 leaves 100 px between 5 and 105. Each tick sits at 5 + value / 10 *
            // 100, so the frequency 2.5 gives 0, 2.5, 5, 7.5 and 10, which map to 5, 30, 55, 80
            // and 105.
            var bar = new TickBar { Minimum = 0, Maximum = 10, TickFrequency = 2.5, ReservedSpace = 10, Placement = TickBarPlacement.Bottom };
            Assert.Equal(new[] { 5d, 30, 55, 80, 105 }, bar.GetTickPositions(110));

            // Explicit Ticks replace the frequency, but the range ends stay. 4 maps to 45, and 12
            // lies outside 0..10 so it gets no tick.
            bar.Ticks = new AvaloniaList<double> { 4, 12 };
            Assert.Equal(new[] { 5d, 45, 105 }, bar.GetTickPositions(110));

            // With Left placement the positions run from the far end: value 0 is at 105, 4 at 65
            // and 10 at 5.
            bar.Placement = TickBarPlacement.Left;
            Assert.Equal(new[] { 105d, 65, 5 }, bar.GetTickPositions(110));
        }
    }
}
