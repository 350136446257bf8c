/*
 * User control whose constructor loads its XAML markup directly, so declared content exists once
 * construction returns.
 */
using global::Avalonia.Controls;
using global::Avalonia.Markup.Xaml;

namespace USBHIDConfig.Avalonia.Views
{
    public class MainView : global::Avalonia.Controls.UserControl
    {
        public MainView()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
