/*
 * Avalonia user control for an OutputFormatViewModel that builds its visual tree from the paired
 * XAML when constructed.
 */
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using USBHIDConfig.Core.ViewModels;

namespace USBHIDConfig.Avalonia.Views
{
    public class OutputFormatView : ReactiveUserControl<OutputFormatViewModel>
    {
        public OutputFormatView()
        {
            // Controls declared in the markup exist only after this call returns.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
