namespace Avalonia.Controlz.Controls
{
    using Avalonia.Controls.Primitives;

    /// <summary>A header over a content, in a themed box.</summary>
    public class GroupBox : HeaderedContentControl
    {
    }
}
