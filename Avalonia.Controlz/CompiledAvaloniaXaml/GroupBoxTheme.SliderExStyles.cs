/*
 * Builds the style set for the SliderEx control and fills the given Styles collection with it:
 * thumb and track size resources, a thumb style, four track-button styles, and then, for each
 * orientation, a base style with its template, styles for the pointer-over, pressed and disabled
 * states, and tick-bar visibility styles. One XamlIl context keeps a stack of parent objects, and
 * every style, setter or template pushed onto it is popped again before its sibling is built. The
 * local functions share that context and the target collection with the enclosing method. Control
 * templates are stored as deferred factories, so their Build delegates run only when a control is
 * templated.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using SliderEx = Avalonia.Controlz.Controls.SliderEx;
using TickBar = Avalonia.Controlz.Controls.TickBar;
using TickPlacement = Avalonia.Controlz.Controls.TickPlacement;

namespace CompiledAvaloniaXaml
{
    internal partial class GroupBoxTheme
    {
        public static void PopulateSliderExStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The context carries the caller's service provider, the shared singleton services and
            // the resource URI of the source markup; dynamic resource lookups and deferred
            // templates below resolve through it.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { SharedServiceInstances.Singleton }, "avares://Avalonia.Controlz/Styles/Controls/SliderEx.xaml");
            // The collection is the root and the bottom of the parent stack until the final
            // PopParent near the end.
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            context.PushParent(styles);

            // The horizontal thumb is 16 high by 10 wide, and the vertical thumb swaps these to 16
            // wide by 10 high.
            styles.Resources.Add("HorizontalThumb.Height", 16d);
            styles.Resources.Add("HorizontalThumb.Width", 10d);
            styles.Resources.Add("VerticalThumb.Width", 16d);
            styles.Resources.Add("VerticalThumb.Height", 10d);

            // Thumb.Slider
            var thumbStyle = new Style { Selector = Selectors.Class(Selectors.OfType(null, typeof(Thumb)), "Slider") };
            // CreateTemplateSetter pushes neither the setter nor the template onto the parent
            // stack, unlike CreateSliderTemplateSetter used for the slider styles.
            thumbStyle.Setters.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
            thumbStyle.Setters.Add(CreateTemplateSetter(SliderThumbTemplate.Build));
            styles.Add(thumbStyle);

            // Track buttons
            AddTrackButtonStyle("HorizontalTrack", null, HorizontalTrackTemplate.Build);
            // A null foreground key skips the foreground setter, so only VerticalTrackValue gets a
            // themed foreground among these four.
            AddTrackButtonStyle("HorizontalTrackValue", null, HorizontalTrackValueTemplate.Build);
            AddTrackButtonStyle("VerticalTrack", null, VerticalTrackTemplate.Build);
            AddTrackButtonStyle("VerticalTrackValue", "ThemeBorderLowBrush", VerticalTrackValueTemplate.Build);

            // Horizontal slider
            var horizontalStyle = new Style();
            context.PushParent(horizontalStyle);
            // Matches a SliderEx that carries the :horizontal pseudo-class; every horizontal state
            // selector below is built from this same base.
            horizontalStyle.Selector = SliderSelector(":horizontal");
            AddDynamicResourceSetter(horizontalStyle, TemplatedControl.BorderBrushProperty, "ThemeBorderHighBrush");
            horizontalStyle.Setters.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(2d, 2d, 2d, 2d) });
            AddDynamicResourceSetter(horizontalStyle, TemplatedControl.ForegroundProperty, "ThemeBorderMidBrush");
            // Range defaults of 0 to 100 with Value 0 are style values, so a value set locally on
            // a control takes precedence over them.
            horizontalStyle.Setters.Add(new Setter { Property = RangeBase.MaximumProperty, Value = 100d });
            horizontalStyle.Setters.Add(new Setter { Property = RangeBase.MinimumProperty, Value = 0d });
            horizontalStyle.Setters.Add(new Setter { Property = Layoutable.MinWidthProperty, Value = 40d });
            horizontalStyle.Setters.Add(new Setter { Property = Layoutable.MinHeightProperty, Value = 20d });
            horizontalStyle.Setters.Add(new Setter { Property = RangeBase.ValueProperty, Value = 0d });
            horizontalStyle.Setters.Add(CreateSliderTemplateSetter(HorizontalSliderTemplate.Build));
            context.PopParent();
            styles.Add(horizontalStyle);

            // Matches while the pointer is over the horizontal slider; TemplatePart then reaches
            // into its template for a named part, e.g. SliderEx:horizontal:pointerover /template/
            // Thumb#HorizontalThumb.
            var horizontalPointerOver = Selectors.Class(SliderSelector(":horizontal"), ":pointerover");
            AddStateStyle(TemplatePart(horizontalPointerOver, typeof(Thumb), "HorizontalThumb"), TemplatedControl.BackgroundProperty, "ThemeControlHighlightBrush");
            AddStateStyle(TemplatePart(horizontalPointerOver, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
            AddStateStyle(TemplatePart(horizontalPointerOver, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");

            // Each pressed part becomes the owner for the three part selectors, so for example the
            // first call yields SliderEx:horizontal /template/
            // RepeatButton#PART_DecreaseButton:pressed /template/ Thumb#HorizontalThumb.
            AddHorizontalPressedStyles(Selectors.Class(TemplatePart(SliderSelector(":horizontal"), typeof(RepeatButton), "PART_DecreaseButton"), ":pressed"));
            AddHorizontalPressedStyles(Selectors.Class(TemplatePart(SliderSelector(":horizontal"), typeof(RepeatButton), "PART_IncreaseButton"), ":pressed"));
            AddHorizontalPressedStyles(Selectors.Class(TemplatePart(SliderSelector(":horizontal"), typeof(Thumb), "HorizontalThumb"), ":pressed"));

            var horizontalDisabled = Selectors.Class(SliderSelector(":horizontal"), ":disabled");
            AddStateStyle(TemplatePart(horizontalDisabled, typeof(Thumb), "HorizontalThumb"), TemplatedControl.BackgroundProperty, "ThemeBorderHighBrush");
            AddStateStyle(TemplatePart(horizontalDisabled, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeBorderHighBrush");
            AddStateStyle(TemplatePart(horizontalDisabled, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeBorderHighBrush");

            // A tick bar shows only when TickPlacement equals the given value; Both needs two
            // styles, one per bar, and any other placement matches none of them.
            AddTickVisibilityStyle(":horizontal", TickPlacement.TopLeft, "TopTick");
            AddTickVisibilityStyle(":horizontal", TickPlacement.BottomRight, "BottomTick");
            AddTickVisibilityStyle(":horizontal", TickPlacement.Both, "BottomTick");
            AddTickVisibilityStyle(":horizontal", TickPlacement.Both, "TopTick");

            // Vertical slider
            var verticalStyle = new Style();
            context.PushParent(verticalStyle);
            verticalStyle.Selector = SliderSelector(":vertical");
            verticalStyle.Setters.Add(new Setter { Property = Layoutable.MinWidthProperty, Value = 20d });
            verticalStyle.Setters.Add(new Setter { Property = Layoutable.MinHeightProperty, Value = 40d });
            verticalStyle.Setters.Add(CreateSliderTemplateSetter(VerticalSliderTemplate.Build));
            context.PopParent();
            styles.Add(verticalStyle);

            var verticalPointerOver = Selectors.Class(SliderSelector(":vertical"), ":pointerover");
            AddStateStyle(TemplatePart(verticalPointerOver, typeof(Thumb), "VerticalThumb"), TemplatedControl.BackgroundProperty, "ThemeControlHighlightBrush");
            AddStateStyle(TemplatePart(verticalPointerOver, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
            AddStateStyle(TemplatePart(verticalPointerOver, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");

            // The vertical pressed selectors start from the pointer-over selector, so they also
            // require :pointerover on the slider, unlike the horizontal ones.
            var verticalDecreasePressed = Selectors.Class(TemplatePart(verticalPointerOver, typeof(RepeatButton), "PART_DecreaseButton"), ":pressed");
            AddStateStyle(TemplatePart(verticalDecreasePressed, typeof(Thumb), "VerticalThumb"), TemplatedControl.BackgroundProperty, "ThemeBorderMidBrush");
            // With no part selector appended, this styles the pressed decrease button itself.
            AddStateStyle(verticalDecreasePressed, TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
            // DescendantPart uses a descendant step rather than a template step to reach the other
            // button below the pressed one.
            AddStateStyle(DescendantPart(verticalDecreasePressed, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");

            var verticalIncreasePressed = Selectors.Class(TemplatePart(verticalPointerOver, typeof(RepeatButton), "PART_IncreaseButton"), ":pressed");
            AddStateStyle(TemplatePart(verticalIncreasePressed, typeof(Thumb), "VerticalThumb"), TemplatedControl.BackgroundProperty, "ThemeBorderMidBrush");
            AddStateStyle(DescendantPart(verticalIncreasePressed, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
            AddStateStyle(verticalIncreasePressed, TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");

            var verticalDisabled = Selectors.Class(SliderSelector(":vertical"), ":disabled");
            // The disabled vertical thumb is matched by type alone, so any Thumb in the template
            // qualifies, not just the one named VerticalThumb.
            AddStateStyle(Selectors.OfType(Selectors.Template(verticalDisabled), typeof(Thumb)), TemplatedControl.BackgroundProperty, "ThemeBorderHighBrush");
            AddStateStyle(TemplatePart(verticalDisabled, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeBorderHighBrush");
            AddStateStyle(TemplatePart(verticalDisabled, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeBorderHighBrush");

            AddTickVisibilityStyle(":vertical", TickPlacement.TopLeft, "TopTick");
            AddTickVisibilityStyle(":vertical", TickPlacement.BottomRight, "BottomTick");
            AddTickVisibilityStyle(":vertical", TickPlacement.Both, "BottomTick");
            AddTickVisibilityStyle(":vertical", TickPlacement.Both, "TopTick");

            // Pops the collection pushed at the start, leaving the parent stack empty before the
            // name scope is completed.
            context.PopParent();
            context.AvaloniaNameScope.Complete();

            // Gives SliderEx.orientation for a pseudo-class such as ":vertical".
            Selector SliderSelector(string orientation) =>
                Selectors.Class(Selectors.OfType(null, typeof(SliderEx)), orientation);

            // Chains owner /template/ partType#partName, reaching a named part inside the owner's
            // control template.
            Selector TemplatePart(Selector owner, Type partType, string partName) =>
                Selectors.Name(Selectors.OfType(Selectors.Template(owner), partType), partName);

            // Same shape as TemplatePart, but with a descendant step instead of a template step.
            Selector DescendantPart(Selector owner, Type partType, string partName) =>
                Selectors.Name(Selectors.OfType(Selectors.Descendant(owner), partType), partName);

            // Builds one setter whose value comes from a DynamicResourceExtension, so the brush
            // follows later changes to the resource key.
            void AddDynamicResourceSetter(Style style, AvaloniaProperty property, string resourceKey)
            {
                var setter = new Setter();
                // The setter is on the parent stack during ProvideValue so the extension sees it
                // as its target object.
                context.PushParent(setter);
                setter.Property = property;
                var extension = new DynamicResourceExtension(resourceKey);
                // The target property is set only for the ProvideValue call and cleared right
                // after, so it does not leak into later extension calls on the shared context.
                context.ProvideTargetProperty = XamlIlHelpers.GetProvideTargetProperty();
                setter.Value = extension.ProvideValue(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                style.Setters.Add(setter);
            }

            // Each state style holds exactly one dynamic-resource setter and goes straight into
            // the outer collection, not nested under the base orientation style.
            void AddStateStyle(Selector selector, AvaloniaProperty property, string resourceKey)
            {
                var style = new Style();
                context.PushParent(style);
                style.Selector = selector;
                AddDynamicResourceSetter(style, property, resourceKey);
                context.PopParent();
                styles.Add(style);
            }

            // Applies the same three part colours under one pressed selector: thumb background,
            // decrease foreground and increase foreground.
            void AddHorizontalPressedStyles(Selector pressedPart)
            {
                AddStateStyle(TemplatePart(pressedPart, typeof(Thumb), "HorizontalThumb"), TemplatedControl.BackgroundProperty, "ThemeBorderMidBrush");
                AddStateStyle(TemplatePart(pressedPart, typeof(RepeatButton), "PART_DecreaseButton"), TemplatedControl.ForegroundProperty, "ThemeAccentBrush");
                AddStateStyle(TemplatePart(pressedPart, typeof(RepeatButton), "PART_IncreaseButton"), TemplatedControl.ForegroundProperty, "ThemeControlHighlightLowBrush");
            }

            // Wraps a Build delegate in a ControlTemplate whose content is a deferred factory
            // bound to the shared context.
            Setter CreateTemplateSetter(Func<IServiceProvider, object> build) =>
                new Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV1(build, context) }
                };

            // Pushes the setter and then the template so the deferred factory is created with that
            // parent chain, and pops both in reverse order before returning.
            Setter CreateSliderTemplateSetter(Func<IServiceProvider, object> build)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = TemplatedControl.TemplateProperty;
                var template = new ControlTemplate();
                context.PushParent(template);
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV1(build, context);
                context.PopParent();
                setter.Value = template;
                context.PopParent();
                return setter;
            }

            // Creates a RepeatButton style matched by class name with a transparent background, no
            // focus and the given template.
            void AddTrackButtonStyle(string className, string foregroundKey, Func<IServiceProvider, object> build)
            {
                var style = new Style();
                context.PushParent(style);
                style.Selector = Selectors.Class(Selectors.OfType(null, typeof(RepeatButton)), className);

                var background = new Setter();
                context.PushParent(background);
                background.Property = TemplatedControl.BackgroundProperty;
                // The string "Transparent" is converted through BrushConverter with the invariant
                // culture, the same path a markup attribute value takes.
                background.Value = (IBrush)new BrushConverter().ConvertFrom(context, CultureInfo.InvariantCulture, "Transparent");
                context.PopParent();
                style.Setters.Add(background);

                if (foregroundKey != null)
                {
                    AddDynamicResourceSetter(style, TemplatedControl.ForegroundProperty, foregroundKey);
                }

                // Turning off focus keeps these track buttons from receiving keyboard focus.
                style.Setters.Add(new Setter { Property = InputElement.FocusableProperty, Value = false });
                style.Setters.Add(CreateTemplateSetter(build));
                context.PopParent();
                styles.Add(style);
            }

            // Selector shape: SliderEx:orientation[TickPlacement=placement] /template/
            // TickBar#tickName, setting IsVisible to true.
            void AddTickVisibilityStyle(string orientation, TickPlacement placement, string tickName)
            {
                var style = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.PropertyEquals(SliderSelector(orientation), SliderEx.TickPlacementProperty, placement)), typeof(TickBar)), tickName)
                };
                style.Setters.Add(new Setter { Property = Visual.IsVisibleProperty, Value = true });
                styles.Add(style);
            }
        }
    }
}
