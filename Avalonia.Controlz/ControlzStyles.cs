namespace Avalonia.Controlz
{
    using Avalonia.Media;
    using Avalonia.Media.Immutable;
    using Avalonia.Styling;
    using CompiledAvaloniaXaml;

    /// <summary>The themes of GroupBox and SliderEx, for an application's styles.</summary>
    public class ControlzStyles : Styles
    {
        public ControlzStyles()
        {
            // The slider's thumb under the pointer: a key that the Simple theme does not hold.
            this.Resources.Add("ThemeControlHighlightBrush", new ImmutableSolidColorBrush(Color.FromRgb(0x5A, 0x5A, 0x5A)));
            // Fills this Styles with the GroupBox theme, then the SliderEx theme.
            GroupBoxTheme.PopulateStyles(null, this);
            GroupBoxTheme.PopulateSliderExStyles(null, this);
        }
    }
}
