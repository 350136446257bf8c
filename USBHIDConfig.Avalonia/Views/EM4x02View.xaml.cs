/*
 * Avalonia user control that populates itself from its matching XAML markup when constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
 
namespace USBHIDConfig.Avalonia.Views
{
    public class EM4x02View : UserControl
    {
        public EM4x02View()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
