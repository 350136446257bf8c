/*
 * User control whose constructor fills itself from its paired XAML markup at runtime.
 */
using global::Avalonia.Controls;
using global::Avalonia.Markup.Xaml;

namespace USBHIDConfig.Avalonia.Views
{
    public class Hitag2View : global::Avalonia.Controls.UserControl
    {
        public Hitag2View()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the XAML content into this existing instance.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
