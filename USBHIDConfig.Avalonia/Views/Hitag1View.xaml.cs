/*
 * Avalonia user control that builds its content by loading its matching XAML markup when
 * constructed.
 */
namespace USBHIDConfig.Avalonia.Views;

using global::Avalonia.Markup.Xaml;
using global::Avalonia.Controls;

public class Hitag1View : UserControl
{
    public Hitag1View()
    {
        this.InitializeComponent();
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
