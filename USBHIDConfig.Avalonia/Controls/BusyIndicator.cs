/*
 * A content control with an IsBusy flag and busy content. The read-only direct property
 * IsBusyContentVisible copies IsBusy on each change, for styles to read.
 */
using Avalonia;
using Avalonia.Controls;

namespace USBHIDConfig.Avalonia.Controls
{
    /// <summary>An overlay over its content that shows BusyContent and a progress bar while IsBusy.</summary>
    public class BusyIndicator : ContentControl
    {
        public static readonly StyledProperty<bool> IsBusyProperty =
            AvaloniaProperty.Register<BusyIndicator, bool>(nameof(IsBusy));

        public static readonly StyledProperty<object> BusyContentProperty =
            AvaloniaProperty.Register<BusyIndicator, object>(nameof(BusyContent));

        /// <summary>What the style reads to show the busy content; it follows IsBusy.</summary>
        public static readonly DirectProperty<BusyIndicator, bool> IsBusyContentVisibleProperty =
            AvaloniaProperty.RegisterDirect<BusyIndicator, bool>(nameof(IsBusyContentVisible), o => o.IsBusyContentVisible);

        /// <summary>
        /// Backing field of IsBusyContentVisible. In the code shown, only OnPropertyChanged writes
        /// it, through the private setter.
        /// </summary>
        private bool m_isBusyContentVisible;

        public bool IsBusy { get => this.GetValue(IsBusyProperty); set => this.SetValue(IsBusyProperty, value); }

        public object BusyContent { get => this.GetValue(BusyContentProperty); set => this.SetValue(BusyContentProperty, value); }

        public bool IsBusyContentVisible
        {
            get => this.m_isBusyContentVisible;
            // SetAndRaise raises the change only when the value actually differs.
            private set => this.SetAndRaise(IsBusyContentVisibleProperty, ref this.m_isBusyContentVisible, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == IsBusyProperty)
            {
                // Only IsBusy changes are copied, and the copy starts false, like IsBusy.
                this.IsBusyContentVisible = this.IsBusy;
            }
        }
    }
}
