/*
 * Code-behind for the EM4050ViewModel view: it registers an empty ReactiveUI activation block,
 * then loads its XAML markup.
 */
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using ReactiveUI;
using USBHIDConfig.Core.ViewModels;

namespace USBHIDConfig.Avalonia.Views
{
    public partial class EM4050View : ReactiveUserControl<EM4050ViewModel>
    {
        public EM4050View()
        {
            this.WhenActivated(
                (disposables) =>
                {
                }
            );
            // Builds the control's visual content from its matching XAML.
            AvaloniaXamlLoader.Load(this);
        }
    }
}
