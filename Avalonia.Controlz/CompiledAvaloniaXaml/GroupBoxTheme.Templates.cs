/*
 * Builds the control trees behind the GroupBox and slider themes in code. Each nested template
 * class has a static Build that takes the provider of the style being applied and returns the root
 * control. TemplateContext makes a context for one build, and its name scope collects the named
 * parts. Named registers an element in that scope, BindTemplate ties a property to the templated
 * parent, and BindResource binds to a resource key while the context briefly reports the target.
 * Templates that name parts or read resources create a context first; the thumb and track-button
 * templates need neither.
 */
namespace CompiledAvaloniaXaml
{
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Presenters;
    using Avalonia.Controls.Primitives;
    using Avalonia.Data;
    using Avalonia.Layout;
    using Avalonia.Markup.Xaml;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Styling;

    internal partial class GroupBoxTheme
    {
        /// <summary>A template's build context, under the styles that hold the template.</summary>
        private static XamlIlContext.Context<Styles> TemplateContext(IServiceProvider provider, string uri) =>
            new(provider, new object[] { SharedServiceInstances.Singleton }, uri)
            {
                // RootObject is null when the provider is null, offers no IRootObjectProvider, or
                // has a root that is not a Styles. The static provider list always holds the one
                // shared namespace table.
                RootObject = (provider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject as Styles,
            };

        /// <summary>
        /// Sets Name and registers the element in the context's name scope, so lookups by name in
        /// that scope find it. It returns the same element so the call can be used inline.
        /// </summary>
        private static T Named<T>(XamlIlContext.Context<Styles> context, T element, string name)
            where T : StyledElement
        {
            element.Name = name;
            context.AvaloniaNameScope.Register(name, element);
            return element;
        }

        /// <summary>
        /// TemplateBinding reads source from the templated parent, so the binding takes effect only
        /// once the built tree serves as a control's template.
        /// </summary>
        private static void BindTemplate(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty source) =>
            target.Bind(property, new TemplateBinding(source).ProvideValue());

        private static void BindResource(XamlIlContext.Context<Styles> context, AvaloniaObject target, AvaloniaProperty property, string key)
        {
            // The target is pushed and the property set before ProvideValue, because the dynamic
            // resource extension asks the context for its target object and property. Both are
            // undone afterwards, so the next call starts with a balanced stack and no stale
            // property.
            context.PushParent(target);
            context.ProvideTargetProperty = property;
            target.Bind(property, new DynamicResourceExtension(key).ProvideValue(context));
            context.ProvideTargetProperty = null;
            context.PopParent();
        }

        /// <summary>GroupBox: the header, in a ContentControl named HeaderContent, above the content, in a box.</summary>
        private class GroupBoxTemplate
        {
            public static object Build(IServiceProvider provider)
            {
                var context = TemplateContext(provider, "avares://Avalonia.Controlz/Styles/Controls/GroupBox.xaml");
                // Content and ContentTemplate come from Header and HeaderTemplate, so any header
                // object shows through its own template. The padding follows the
                // GroupBoxHeaderThemePadding resource, even when that resource changes.
                var header = Named(context, new ContentControl(), "HeaderContent");
                BindTemplate(header, ContentControl.ContentProperty, HeaderedContentControl.HeaderProperty);
                BindTemplate(header, ContentControl.ContentTemplateProperty, HeaderedContentControl.HeaderTemplateProperty);
                BindResource(context, header, ContentControl.PaddingProperty, "GroupBoxHeaderThemePadding");
                // The header has its own Border so it can take the control's Background, while the
                // outer box carries only the border brush and thickness.
                var headerBox = new Border { Child = header };
                BindTemplate(headerBox, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                DockPanel.SetDock(headerBox, Dock.Top);

                var content = Named(context, new ContentPresenter(), "PART_ContentPresenter");
                BindTemplate(content, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(content, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(content, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
                BindTemplate(content, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(content, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);

                // The header is docked Top and added first. The content presenter is added last,
                // so by default it fills the rest of the DockPanel.
                var box = new Border { Child = new DockPanel { Children = { headerBox, content } } };
                BindTemplate(box, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindTemplate(box, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                return box;
            }
        }

        /// <summary>The slider's thumb: a box in its Background, BorderBrush and BorderThickness.</summary>
        private class SliderThumbTemplate
        {
            public static object Build(IServiceProvider provider)
            {
                var border = new Border();
                BindTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindTemplate(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                return border;
            }
        }

        /// <summary>A track's repeat button: a bar in its Foreground across its (clickable) Background.</summary>
        private static Control TrackButton(Orientation orientation)
        {
            // A horizontal button gets a bar 4 high, centred vertically, and a vertical button
            // gets a bar 4 wide, centred horizontally. The bar takes the button's Foreground, so
            // setting Foreground on each button colours the two sides differently.
            var bar = orientation == Orientation.Horizontal
                ? new Border { Height = 4d, VerticalAlignment = VerticalAlignment.Center }
                : new Border { Width = 4d, HorizontalAlignment = HorizontalAlignment.Center };
            BindTemplate(bar, Border.BackgroundProperty, TemplatedControl.ForegroundProperty);
            // The Grid spans the whole button and takes its Background, so the area around the
            // thin bar is painted as well.
            var area = new Grid { Children = { bar } };
            BindTemplate(area, Panel.BackgroundProperty, TemplatedControl.BackgroundProperty);
            return area;
        }

        private class HorizontalTrackTemplate
        {
            public static object Build(IServiceProvider provider) => TrackButton(Orientation.Horizontal);
        }

        /// <summary>
        /// Built the same as HorizontalTrackTemplate. The value side differs only in the Foreground
        /// given to its button.
        /// </summary>
        private class HorizontalTrackValueTemplate
        {
            public static object Build(IServiceProvider provider) => TrackButton(Orientation.Horizontal);
        }

        private class VerticalTrackTemplate
        {
            public static object Build(IServiceProvider provider) => TrackButton(Orientation.Vertical);
        }

        private class VerticalTrackValueTemplate
        {
            public static object Build(IServiceProvider provider) => TrackButton(Orientation.Vertical);
        }
    }
}
