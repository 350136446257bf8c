/*
 * A range control whose template supplies a Track named PART_Track. OnApplyTemplate binds that
 * track to Value, Minimum and Maximum, and gives the slider to the track's repeat buttons as their
 * command parameter. The buttons' static commands then step Value by LargeChange, clamped to the
 * range, and dragging the thumb changes Value through the two-way binding. Orientation sets the
 * :horizontal and :vertical pseudo-classes for styles to match. The tick and selection properties
 * are only stored here, for the template's tick bars to bind to.
 */
namespace Avalonia.Controlz.Controls
{
    using System;
    using System.Reactive.Disposables;
    using System.Windows.Input;
    using Avalonia.Collections;
    using Avalonia.Controls;
    using Avalonia.Controls.Metadata;
    using Avalonia.Controls.Primitives;
    using Avalonia.Data;
    using Avalonia.Layout;

    public enum TickPlacement
    {
        None,
        TopLeft,
        BottomRight,
        Both,
    }

    /// <summary>
    /// A slider with tick bars and a selection range. Its track's repeat buttons move Value by
    /// LargeChange; dragging the thumb moves Value.
    /// </summary>
    [PseudoClasses(":horizontal", ":vertical")]
    public class SliderEx : RangeBase
    {
        public static readonly StyledProperty<Orientation> OrientationProperty =
            AvaloniaProperty.Register<SliderEx, Orientation>(nameof(Orientation), Orientation.Horizontal);

        public static readonly StyledProperty<TickPlacement> TickPlacementProperty =
            AvaloniaProperty.Register<SliderEx, TickPlacement>(nameof(TickPlacement));

        public static readonly StyledProperty<double> TickFrequencyProperty =
            AvaloniaProperty.Register<SliderEx, double>(nameof(TickFrequency), 1d);

        public static readonly StyledProperty<AvaloniaList<double>> TicksProperty =
            AvaloniaProperty.Register<SliderEx, AvaloniaList<double>>(nameof(Ticks));

        public static readonly StyledProperty<bool> IsSelectionRangeEnabledProperty =
            AvaloniaProperty.Register<SliderEx, bool>(nameof(IsSelectionRangeEnabled));

        public static readonly StyledProperty<double> SelectionStartProperty =
            AvaloniaProperty.Register<SliderEx, double>(nameof(SelectionStart));

        public static readonly StyledProperty<double> SelectionEndProperty =
            AvaloniaProperty.Register<SliderEx, double>(nameof(SelectionEnd));

        /// <summary>
        /// Holds the three track bindings of the current template, so they can be dropped when a
        /// new template is applied.
        /// </summary>
        private IDisposable m_trackBindings;

        static SliderEx()
        {
            // Refreshes the pseudo-classes on each Orientation change. The constructor covers the
            // initial value, for which no change is raised.
            OrientationProperty.Changed.AddClassHandler<SliderEx>((s, _) => s.UpdatePseudoClasses());
        }

        public SliderEx() => this.UpdatePseudoClasses();

        /// <summary>Moves Value down by LargeChange on the slider given as parameter.</summary>
        public static ICommand DecreaseLargeCommand { get; } = new LargeChangeCommand(-1);

        /// <summary>Moves Value up by LargeChange on the slider given as parameter.</summary>
        public static ICommand IncreaseLargeCommand { get; } = new LargeChangeCommand(1);

        public Orientation Orientation { get => this.GetValue(OrientationProperty); set => this.SetValue(OrientationProperty, value); }

        public TickPlacement TickPlacement { get => this.GetValue(TickPlacementProperty); set => this.SetValue(TickPlacementProperty, value); }

        public double TickFrequency { get => this.GetValue(TickFrequencyProperty); set => this.SetValue(TickFrequencyProperty, value); }

        public AvaloniaList<double> Ticks { get => this.GetValue(TicksProperty); set => this.SetValue(TicksProperty, value); }

        public bool IsSelectionRangeEnabled { get => this.GetValue(IsSelectionRangeEnabledProperty); set => this.SetValue(IsSelectionRangeEnabledProperty, value); }

        public double SelectionStart { get => this.GetValue(SelectionStartProperty); set => this.SetValue(SelectionStartProperty, value); }

        public double SelectionEnd { get => this.GetValue(SelectionEndProperty); set => this.SetValue(SelectionEndProperty, value); }

        /// <summary>Joins the template's track to Value, Minimum and Maximum, and its repeat buttons to this slider.</summary>
        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            // The old bindings are dropped first, so a replaced template's track no longer writes
            // to Value. With no PART_Track, the slider stays unbound.
            this.m_trackBindings?.Dispose();
            this.m_trackBindings = null;
            if (e.NameScope.Find<Track>("PART_Track") is not { } track)
            {
                return;
            }

            // Value is two-way, so thumb drags on the track reach the slider. Minimum and Maximum
            // use the binding's default mode.
            var value = track.Bind(Track.ValueProperty, new Binding(nameof(this.Value)) { Source = this, Mode = BindingMode.TwoWay });
            var minimum = track.Bind(Track.MinimumProperty, new Binding(nameof(this.Minimum)) { Source = this });
            var maximum = track.Bind(Track.MaximumProperty, new Binding(nameof(this.Maximum)) { Source = this });
            this.m_trackBindings = new CompositeDisposable(value, minimum, maximum);
            // The commands are static and shared, so each button's CommandParameter tells them
            // which slider to move. A missing button is skipped.
            foreach (var button in new[] { track.DecreaseButton, track.IncreaseButton })
            {
                if (button != null)
                {
                    button.CommandParameter = this;
                }
            }
        }

        private void UpdatePseudoClasses()
        {
            this.PseudoClasses.Set(":horizontal", this.Orientation == Orientation.Horizontal);
            this.PseudoClasses.Set(":vertical", this.Orientation == Orientation.Vertical);
        }

        /// <summary>
        /// direction is -1 or +1, as the two static instances set it.
        /// </summary>
        private sealed class LargeChangeCommand(int direction) : ICommand
        {
            /// <summary>
            /// Handlers are ignored, since CanExecute is always true and never changes.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
                if (parameter is SliderEx slider)
                {
                    // For example, Value 95, LargeChange 10, range 0 to 100 and direction +1 give
                    // 105, which is clamped to 100. A parameter that is not a SliderEx does
                    // nothing.
                    slider.Value = Math.Clamp(slider.Value + (direction * slider.LargeChange), slider.Minimum, slider.Maximum);
                }
            }
        }
    }
}
