namespace USBHIDConfig.Core.Converters
{
    using System;
    using System.Globalization;
    using Avalonia.Data.Converters;

    /// <summary>The busy box's width less the progress bar's horizontal margin (8 + 8), never below 0.</summary>
    public class ProgressBarWidthConverter : IValueConverter
    {
        /// <summary>
        /// A width of 100 gives 84, and 10 gives 0. Anything that is not a double gives 0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is double width ? Math.Max(0d, width - 16d) : 0d;

        /// <summary>
        /// One-way only; a binding that writes back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
