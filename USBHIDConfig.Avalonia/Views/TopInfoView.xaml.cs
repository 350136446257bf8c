/*
 * Code-behind whose only work is loading this user control's XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace USBHIDConfig.Avalonia.Views
{
    public class TopInfoView : UserControl
    {
        public TopInfoView()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
