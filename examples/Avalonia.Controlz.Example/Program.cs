// Shows Avalonia.Controlz's controls: a GroupBox holding a horizontal SliderEx with ticks below
// it, and a vertical SliderEx with ticks on both sides and a selection range.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controlz;
using Avalonia.Controlz.Controls;
using Avalonia.Layout;
using Avalonia.Themes.Simple;
using TickPlacement = Avalonia.Controlz.Controls.TickPlacement;

// The classic desktop lifetime started here is what lets OnFrameworkInitializationCompleted cast
// ApplicationLifetime to IClassicDesktopStyleApplicationLifetime and set MainWindow.
AppBuilder.Configure<ExampleApp>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);

internal class ExampleApp : Application
{
    public override void Initialize()
    {
        this.Styles.Add(new SimpleTheme());
        // ControlzStyles is added after SimpleTheme, so its styles sit on top of the base theme.
        this.Styles.Add(new ControlzStyles());
    }

    public override void OnFrameworkInitializationCompleted()
    {
        var horizontal = new SliderEx { Width = 300, Maximum = 10, Value = 3, LargeChange = 2, TickFrequency = 1, TickPlacement = TickPlacement.BottomRight };
        var vertical = new SliderEx
        {
            Orientation = Orientation.Vertical, Height = 200, Maximum = 100, Value = 40, LargeChange = 10, TickFrequency = 10,
            TickPlacement = TickPlacement.Both, IsSelectionRangeEnabled = true, SelectionStart = 20, SelectionEnd = 70,
        };
        var value = new TextBlock();
        // The "0.##" format drops trailing zeros and keeps at most two decimals, so 3 shows as "3"
        // and 3.456 as "3.46".
        void Show() => value.Text = $"Horizontal: {horizontal.Value:0.##}   Vertical: {vertical.Value:0.##}";
        // PropertyChanged fires for every property, so the check limits refreshes to Value
        // changes.
        horizontal.PropertyChanged += (_, e) => { if (e.Property == SliderEx.ValueProperty) Show(); };
        vertical.PropertyChanged += (_, e) => { if (e.Property == SliderEx.ValueProperty) Show(); };
        // The first call fills the text before any slider moves, showing "Horizontal: 3
        // Vertical: 40".
        Show();

        var group = new GroupBox { Header = "Horizontal SliderEx", Content = horizontal };
        ((IClassicDesktopStyleApplicationLifetime)this.ApplicationLifetime!).MainWindow = new Window
        {
            Title = "Avalonia.Controlz example", Width = 520, Height = 320,
            Content = new StackPanel
            {
                Margin = new Thickness(20), Spacing = 20,
                Children = { new StackPanel { Orientation = Orientation.Horizontal, Spacing = 40, Children = { group, vertical } }, value },
            },
        };
        // The base call comes after MainWindow is set.
        base.OnFrameworkInitializationCompleted();
    }
}
