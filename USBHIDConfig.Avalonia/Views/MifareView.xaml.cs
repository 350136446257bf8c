/*
 * A user control with no logic of its own, whose content comes from its XAML markup, loaded on
 * construction.
 */
using Avalonia.Controls;
using USBHIDConfig.Core.i18n;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;

namespace USBHIDConfig.Avalonia.Views
{
    public class MifareView : UserControl
    {
        public MifareView()
        {
            // This class adds no children itself, so without this load the view would stay empty.
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
