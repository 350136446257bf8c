/*
 * Draws a slider's tick marks as lines of width 1 across the bar, plus marks of width 2 at the
 * selection ends when selection is enabled. GetTickPositions picks the values: the explicit Ticks
 * inside the range, or else steps of TickFrequency from Minimum. It always adds both ends, sorts
 * the values, and maps each through PositionOf, which turns a value into an offset along the bar.
 * Left and Right placements run the bar vertically with Minimum at the bottom, while Top and
 * Bottom run left to right. Every property triggers a redraw.
 */
namespace Avalonia.Controlz.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Avalonia.Collections;
    using Avalonia.Controls;
    using Avalonia.Media;

    public enum TickBarPlacement
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    /// <summary>
    /// Draws tick marks from Minimum to Maximum, every TickFrequency or at Ticks, leaving half of
    /// ReservedSpace (the thumb) at each end, and marks the selection range when it is enabled.
    /// </summary>
    public class TickBar : Control
    {
        public static readonly StyledProperty<IBrush> FillProperty =
            AvaloniaProperty.Register<TickBar, IBrush>(nameof(Fill));

        public static readonly StyledProperty<double> MinimumProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(Minimum));

        public static readonly StyledProperty<double> MaximumProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(Maximum), 100d);

        public static readonly StyledProperty<double> TickFrequencyProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(TickFrequency));

        public static readonly StyledProperty<AvaloniaList<double>> TicksProperty =
            AvaloniaProperty.Register<TickBar, AvaloniaList<double>>(nameof(Ticks));

        public static readonly StyledProperty<double> ReservedSpaceProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(ReservedSpace));

        public static readonly StyledProperty<TickBarPlacement> PlacementProperty =
            AvaloniaProperty.Register<TickBar, TickBarPlacement>(nameof(Placement), TickBarPlacement.Top);

        public static readonly StyledProperty<bool> IsSelectionRangeEnabledProperty =
            AvaloniaProperty.Register<TickBar, bool>(nameof(IsSelectionRangeEnabled));

        public static readonly StyledProperty<double> SelectionStartProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(SelectionStart));

        public static readonly StyledProperty<double> SelectionEndProperty =
            AvaloniaProperty.Register<TickBar, double>(nameof(SelectionEnd));

        static TickBar()
        {
            AffectsRender<TickBar>(FillProperty, MinimumProperty, MaximumProperty, TickFrequencyProperty, TicksProperty,
                ReservedSpaceProperty, PlacementProperty, IsSelectionRangeEnabledProperty, SelectionStartProperty, SelectionEndProperty);
        }

        public IBrush Fill { get => this.GetValue(FillProperty); set => this.SetValue(FillProperty, value); }

        public double Minimum { get => this.GetValue(MinimumProperty); set => this.SetValue(MinimumProperty, value); }

        public double Maximum { get => this.GetValue(MaximumProperty); set => this.SetValue(MaximumProperty, value); }

        public double TickFrequency { get => this.GetValue(TickFrequencyProperty); set => this.SetValue(TickFrequencyProperty, value); }

        public AvaloniaList<double> Ticks { get => this.GetValue(TicksProperty); set => this.SetValue(TicksProperty, value); }

        public double ReservedSpace { get => this.GetValue(ReservedSpaceProperty); set => this.SetValue(ReservedSpaceProperty, value); }

        public TickBarPlacement Placement { get => this.GetValue(PlacementProperty); set => this.SetValue(PlacementProperty, value); }

        public bool IsSelectionRangeEnabled { get => this.GetValue(IsSelectionRangeEnabledProperty); set => this.SetValue(IsSelectionRangeEnabledProperty, value); }

        public double SelectionStart { get => this.GetValue(SelectionStartProperty); set => this.SetValue(SelectionStartProperty, value); }

        public double SelectionEnd { get => this.GetValue(SelectionEndProperty); set => this.SetValue(SelectionEndProperty, value); }

        private bool IsVertical => this.Placement is TickBarPlacement.Left or TickBarPlacement.Right;

        public override void Render(DrawingContext context)
        {
            // length runs along the value axis and depth across it. Without a Fill, or with no
            // room, nothing is drawn.
            var length = this.IsVertical ? this.Bounds.Height : this.Bounds.Width;
            var depth = this.IsVertical ? this.Bounds.Width : this.Bounds.Height;
            if (this.Fill == null || length <= 0 || depth <= 0)
            {
                return;
            }

            var pen = new Pen(this.Fill, 1d);
            foreach (var position in this.GetTickPositions(length))
            {
                this.DrawMark(context, pen, position, depth);
            }

            if (this.IsSelectionRangeEnabled)
            {
                var thick = new Pen(this.Fill, 2d);
                // Selection marks are drawn even when start or end lie outside the range, because
                // PositionOf clamps them to the nearest end.
                this.DrawMark(context, thick, this.PositionOf(this.SelectionStart, length), depth);
                this.DrawMark(context, thick, this.PositionOf(this.SelectionEnd, length), depth);
            }
        }

        /// <summary>Where the ticks are drawn along a bar of the given length, in order.</summary>
        internal IReadOnlyList<double> GetTickPositions(double length)
        {
            var range = this.Maximum - this.Minimum;
            // An empty or inverted range has no ticks.
            if (range <= 0)
            {
                return [];
            }

            // Explicit Ticks win when the list has entries, and values outside the range are
            // dropped. Otherwise the count is floor(range / frequency) + 1: Minimum 0, Maximum 10
            // and frequency 2.5 give the 5 values 0, 2.5, 5, 7.5 and 10. The 1e-9 keeps a quotient
            // such as 0.3 / 0.1, which evaluates just below 3, from losing its last tick. A
            // frequency of zero or less leaves only the ends.
            IEnumerable<double> values = this.Ticks is { Count: > 0 } ticks
                ? ticks.Where(t => t >= this.Minimum && t <= this.Maximum)
                : this.TickFrequency > 0
                    ? Enumerable.Range(0, (int)Math.Floor((range / this.TickFrequency) + 1e-9) + 1).Select(i => this.Minimum + (i * this.TickFrequency))
                    : [];
            // Both ends are always added, duplicates removed, and the values sorted before
            // mapping. With frequency 3 on 0 to 10, the values are 0, 3, 6, 9 and 10. On a
            // vertical bar, positions therefore fall as values rise.
            return values.Append(this.Minimum).Append(this.Maximum).Distinct().Order().Select(v => this.PositionOf(v, length)).ToList();
        }

        private double PositionOf(double value, double length)
        {
            // Half of ReservedSpace is left at each end. For example, with length 200,
            // ReservedSpace 20, range 0 to 100 and value 25, the fraction is 0.25. A horizontal
            // bar gives 10 + 0.25 × 180 = 55, and a vertical bar gives 200 − 10 − 45 = 145 from
            // the top.
            var reserved = this.ReservedSpace / 2d;
            var range = this.Maximum - this.Minimum;
            // Values are clamped into the range, and an empty range maps every value to the
            // Minimum end.
            var fraction = range > 0 ? (Math.Clamp(value, this.Minimum, this.Maximum) - this.Minimum) / range : 0d;
            return this.IsVertical
                ? length - reserved - (fraction * (length - (2 * reserved)))
                : reserved + (fraction * (length - (2 * reserved)));
        }

        private void DrawMark(DrawingContext context, Pen pen, double position, double depth)
        {
            // A mark spans the whole depth: a horizontal line on a vertical bar, and a vertical
            // line on a horizontal one.
            if (this.IsVertical)
            {
                context.DrawLine(pen, new Point(0, position), new Point(depth, position));
            }
            else
            {
                context.DrawLine(pen, new Point(position, 0), new Point(position, depth));
            }
        }
    }
}
