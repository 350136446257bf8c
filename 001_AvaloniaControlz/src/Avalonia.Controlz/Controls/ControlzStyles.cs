namespace Avalonia.Controlz
{
    using Avalonia.Styling;
    using CompiledAvaloniaXaml;

    /// <summary>The themes of GroupBox and SliderEx, for an application's styles.</summary>
    public class ControlzStyles : Styles
    {
        public ControlzStyles()
        {
            GroupBoxTheme.PopulateStyles(null, this);
            GroupBoxTheme.PopulateSliderExStyles(null, this);
        }
    }
}
