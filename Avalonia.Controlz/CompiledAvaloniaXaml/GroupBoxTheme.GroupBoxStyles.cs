/*
 * Builds the Avalonia style set for the GroupBox control: one shared padding resource plus a
 * single style that matches GroupBox and supplies its colours, border, font size, spacing,
 * alignment and control template. PopulateStyles fills a caller-supplied Styles object, and
 * CreateStyles wraps it for callers that need a fresh instance. A single context object is
 * threaded through every step; its parent stack is pushed on entering each nested element and
 * popped on leaving it, so the pushes and pops must stay paired in the same nesting order.
 * Theme-dependent values are attached as dynamic resource lookups rather than fixed values.
 */
namespace CompiledAvaloniaXaml {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using global::Avalonia;
    using global::Avalonia.Media;
    using global::Avalonia.Media.Imaging;
    using global::Avalonia.Platform;
    using global::Avalonia.Styling;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Shapes;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Layout;
    using global::Avalonia.Input;
    using global::Avalonia.Interactivity;
    using global::Avalonia.Data;
    using global::Avalonia.Markup.Xaml.XamlIl.Runtime;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Avalonia.Markup.Xaml.Templates;
    using global::Avalonia.Metadata;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal partial class GroupBoxTheme {
        /// <summary>
        /// Fills an existing Styles instance in place, so it works on both a new object and one
        /// created elsewhere. Calling it twice on the same instance adds the resource key and the
        /// style a second time.
        /// </summary>
        public static void PopulateStyles(System.IServiceProvider provideValueTarget, global::Avalonia.Styling.Styles rootInstance) {
            // The context carries the service provider, the shared services and the resource URI
            // that markup extensions use to resolve lookups relative to this style file.
            XamlIlContext.Context<global::Avalonia.Styling.Styles> context = new XamlIlContext.Context<global::Avalonia.Styling.Styles>(provideValueTarget, new object[] { SharedServiceInstances.Singleton }, "avares://Avalonia.Controlz/Styles/Controls/GroupBox.xaml");
            context.RootObject = rootInstance;
            context.IntermediateRoot = rootInstance;
            global::Avalonia.Styling.Styles __root = rootInstance;
            global::Avalonia.Styling.Styles __parent0 = __root;
            context.PushParent(__parent0);
            // A uniform 4-unit thickness is stored under this key so that templates can look it up
            // by name; it is separate from the Padding setter below.
            __parent0.Resources.Add("GroupBoxHeaderThemePadding", new global::Avalonia.Thickness(4, 4, 4, 4));
            Avalonia.Styling.Style __item2 = new global::Avalonia.Styling.Style();
            Avalonia.Styling.Style __parent3 = __item2; // <Style>
            context.PushParent(__parent3);
            // OfType matches controls whose style key is exactly GroupBox, unlike Is, which also
            // matches subclasses.
            __parent3.Selector = Avalonia.Styling.Selectors.OfType(null, typeof(Avalonia.Controlz.Controls.GroupBox));
            Avalonia.Styling.Style __parent4 = __parent3; // <Style>
            Avalonia.Styling.Setter __item5 = new global::Avalonia.Styling.Setter();
            Avalonia.Styling.Setter __parent5 = __item5; // <Setter Property="Background">
            context.PushParent(__parent5);
            __parent5.Property = Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
            XamlIlContext.Context<global::Avalonia.Styling.Styles> newcontext = context;
            // ProvideTargetProperty is set just before ProvideValue so the extension knows which
            // property it is being applied to. It is cleared straight after so the next setter
            // does not see a stale target.
            context.ProvideTargetProperty = XamlIlHelpers.GetProvideTargetProperty();
            // DynamicResourceExtension resolves ThemeAccentBrush through resource lookup while the
            // control is in use, so a theme swap updates the background without rebuilding this
            // style.
            __parent5.Value = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ThemeAccentBrush").ProvideValue(newcontext);
            context.ProvideTargetProperty = null;
            context.PopParent();
            Avalonia.Styling.Setter __setter6 = __item5;
            __parent4.Setters.Add(__setter6);
            // __item3, __item0, __item1, __parent3 and __parent4 are all aliases of the one Style
            // created above, so every setter lands in the same style.
            Avalonia.Styling.Style __item3 = __item2;
            Avalonia.Styling.Setter __item7 = new global::Avalonia.Styling.Setter();
            Avalonia.Styling.Setter __parent6 = __item7; // <Setter Property="BorderBrush">
            context.PushParent(__parent6);
            __parent6.Property = Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
            XamlIlContext.Context<global::Avalonia.Styling.Styles> newcontext0 = context;
            context.ProvideTargetProperty = XamlIlHelpers.GetProvideTargetProperty();
            __parent6.Value = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ThemeAccentBrush").ProvideValue(newcontext0);
            context.ProvideTargetProperty = null;
            context.PopParent();
            Avalonia.Styling.Setter __setter7 = __item7;
            __parent3.Setters.Add(__setter7);

            // Constant values such as this 1-unit border need no context or parent push, because
            // nothing has to be resolved.
            __parent3.Setters.Add(new global::Avalonia.Styling.Setter { 
              Property = Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
              Value = new global::Avalonia.Thickness(1, 1, 1, 1)
            });
            Avalonia.Styling.Style __item0 = __item3;
            Avalonia.Styling.Setter __item8 = new global::Avalonia.Styling.Setter();
            Avalonia.Styling.Setter __parent7 = __item8; // <Setter Property="FontSize">
            context.PushParent(__parent7);
            __parent7.Property = Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty;
            XamlIlContext.Context<global::Avalonia.Styling.Styles> newcontext1 = context;
            context.ProvideTargetProperty = XamlIlHelpers.GetProvideTargetProperty();
            // Font size is taken from the FontSizeNormal resource, so it follows whatever the
            // active theme defines.
            __parent7.Value = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("FontSizeNormal").ProvideValue(newcontext1);
            context.ProvideTargetProperty = null;
            context.PopParent();
            Avalonia.Styling.Setter __setter8 = __item8;
            __parent3.Setters.Add(__setter8);
            Avalonia.Styling.Style __item1 = __item0;
            Avalonia.Styling.Setter __item9 = new global::Avalonia.Styling.Setter();
            Avalonia.Styling.Setter __parent8 = __item9; // <Setter Property="Foreground">
            context.PushParent(__parent8);
            __parent8.Property = Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
            XamlIlContext.Context<global::Avalonia.Styling.Styles> newcontext2 = context;
            context.ProvideTargetProperty = XamlIlHelpers.GetProvideTargetProperty();
            __parent8.Value = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ThemeForegroundBrush").ProvideValue(newcontext2);
            context.ProvideTargetProperty = null;
            context.PopParent();
            Avalonia.Styling.Setter __setter9 = __item9;
            __item1.Setters.Add(__setter9);

            __parent3.Setters.Add(new global::Avalonia.Styling.Setter { 
              Property = Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
              Value = new global::Avalonia.Thickness(4, 4, 4, 4)
            });

            __parent3.Setters.Add(new global::Avalonia.Styling.Setter { 
              Property = Avalonia.Layout.Layoutable.MarginProperty,
              Value = new global::Avalonia.Thickness(1, 1, 1, 1)
            });

            // Stretch lets the content fill the full width inside the padding instead of keeping
            // its own desired width.
            __parent3.Setters.Add(new global::Avalonia.Styling.Setter { 
              Property = Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
              Value = Avalonia.Layout.HorizontalAlignment.Stretch
            });
            Avalonia.Styling.Setter __item10 = new global::Avalonia.Styling.Setter();
            Avalonia.Styling.Setter __parent9 = __item10; // <Setter Property="Template">
            context.PushParent(__parent9);
            __parent9.Property = Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
            Avalonia.Markup.Xaml.Templates.ControlTemplate __item11 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
            Avalonia.Markup.Xaml.Templates.ControlTemplate __parent10 = __item11; // <ControlTemplate>
            context.PushParent(__parent10);
            // The template tree is not built here. GroupBoxTemplate.Build is wrapped in a factory
            // that keeps the current context and runs each time the template is applied, so each
            // GroupBox gets its own visual tree.
            __parent10.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV1(GroupBoxTemplate.Build, context);
            context.PopParent();
            __parent9.Value = __item11;
            context.PopParent();
            __parent3.Setters.Add(__item10);
            // The style is added to the root only after its last setter is added, and this pop
            // closes the Style element that was pushed when it was created.
            context.PopParent();
            __parent0.Add(__item2);
            // This final pop matches the root push at the start and leaves the parent stack empty.
            context.PopParent();
            // Completing the name scope finalises any names registered while the styles were
            // built.
            context.AvaloniaNameScope.Complete();
        }
        
        /// <summary>
        /// Convenience entry point that returns a newly created, fully populated Styles object
        /// without the caller having to create one.
        /// </summary>
        public static global::Avalonia.Styling.Styles CreateStyles(System.IServiceProvider provideValueTarget) {
            global::Avalonia.Styling.Styles res = new global::Avalonia.Styling.Styles();
            PopulateStyles(provideValueTarget, res);
            return res;
        }
    }
}
