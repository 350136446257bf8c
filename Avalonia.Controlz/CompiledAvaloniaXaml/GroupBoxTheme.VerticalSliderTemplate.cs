/*
 * Builds the vertical slider's tree: a three-column grid with a tick bar on each side and, in the
 * middle column, a thin track background under the Track. The Track's buttons and thumb are named,
 * and the Track itself is named PART_Track, which SliderEx looks up to bind it. The repeat buttons
 * carry the static large-change commands, and SliderEx later sets their CommandParameter to
 * itself. Tick creates both tick bars the same way: hidden, and bound to the slider's range, ticks
 * and selection.
 */
namespace CompiledAvaloniaXaml
{
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Primitives;
    using Avalonia.Data;
    using Avalonia.Layout;
    using Avalonia.Styling;
    using SliderEx = Avalonia.Controlz.Controls.SliderEx;
    using TickBar = Avalonia.Controlz.Controls.TickBar;
    using TickBarPlacement = Avalonia.Controlz.Controls.TickBarPlacement;

    internal partial class GroupBoxTheme
    {
        /// <summary>The vertical slider: tick bars left and right of a vertical track.</summary>
        private class VerticalSliderTemplate
        {
            public static object Build(IServiceProvider provider)
            {
                var context = TemplateContext(provider, "avares://Avalonia.Controlz/Styles/Controls/SliderEx.xaml");
                var grid = Named(context, new Grid(), "VerticalTemplate");
                // The grid becomes the intermediate root that IRootObjectProvider reports for the
                // rest of this build.
                context.IntermediateRoot = grid;
                BindTemplate(grid, Panel.BackgroundProperty, TemplatedControl.BackgroundProperty);
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                // The middle column sizes to the track but is never narrower than 20.
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto) { MinWidth = 20d });
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                grid.Children.Add(Tick(context, "TopTick", 0, TickBarPlacement.Left));
                grid.Children.Add(Tick(context, "BottomTick", 2, TickBarPlacement.Right));

                // The 4-wide background is inset 6 at top and bottom. It is added before the track
                // in the same column, so it lies beneath it.
                var background = Named(context, new Border { Width = 4d, Margin = new Thickness(0d, 6d), HorizontalAlignment = HorizontalAlignment.Center }, "TrackBackground");
                Grid.SetColumn(background, 1);
                grid.Children.Add(background);

                var decrease = Named(context, new RepeatButton { Command = SliderEx.DecreaseLargeCommand }, "PART_DecreaseButton");
                decrease.Classes.Add("VerticalTrackValue");
                // The decrease side is the value part. Its class selects the VerticalTrackValue
                // template, and its Foreground, which colours the bar, is the accent brush.
                BindResource(context, decrease, TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
                var increase = Named(context, new RepeatButton { Command = SliderEx.IncreaseLargeCommand }, "PART_IncreaseButton");
                increase.Classes.Add("VerticalTrack");
                BindResource(context, increase, TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");
                var thumb = Named(context, new Thumb { BorderThickness = new Thickness(0d, 1d, 0d, 1d) }, "VerticalThumb");
                thumb.Classes.Add("Slider");
                // The thumb's height and the tick bars' ReservedSpace read the same resource, so
                // the ticks leave half a thumb at each end.
                BindResource(context, thumb, Layoutable.WidthProperty, "VerticalThumb.Width");
                BindResource(context, thumb, Layoutable.HeightProperty, "VerticalThumb.Height");
                BindResource(context, thumb, TemplatedControl.BackgroundProperty, "ThemeBorderMidBrush");

                var track = Named(context, new Track { Orientation = Orientation.Vertical, DecreaseButton = decrease, IncreaseButton = increase, Thumb = thumb }, "PART_Track");
                Grid.SetColumn(track, 1);
                grid.Children.Add(track);
                return grid;
            }

            private static TickBar Tick(XamlIlContext.Context<Styles> context, string name, int column, TickBarPlacement placement)
            {
                var tick = Named(context, new TickBar { Width = 4d, Placement = placement }, name);
                // The tick bar is hidden at Template priority rather than as a local value, so a
                // value of higher priority can show it.
                tick.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                Grid.SetColumn(tick, column);
                // Fill follows the slider's Foreground. Every range, tick and selection property
                // mirrors the slider, so the bar redraws when any of them changes.
                BindTemplate(tick, TickBar.FillProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(tick, TickBar.MinimumProperty, RangeBase.MinimumProperty);
                BindTemplate(tick, TickBar.MaximumProperty, RangeBase.MaximumProperty);
                BindTemplate(tick, TickBar.TickFrequencyProperty, SliderEx.TickFrequencyProperty);
                BindTemplate(tick, TickBar.TicksProperty, SliderEx.TicksProperty);
                BindTemplate(tick, TickBar.IsSelectionRangeEnabledProperty, SliderEx.IsSelectionRangeEnabledProperty);
                BindTemplate(tick, TickBar.SelectionStartProperty, SliderEx.SelectionStartProperty);
                BindTemplate(tick, TickBar.SelectionEndProperty, SliderEx.SelectionEndProperty);
                BindResource(context, tick, TickBar.ReservedSpaceProperty, "VerticalThumb.Height");
                return tick;
            }
        }
    }
}
